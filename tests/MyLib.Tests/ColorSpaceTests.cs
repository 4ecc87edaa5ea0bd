/*
 * Checks the ColorSpace conversions, with channels as floats in 0..1 and hue as a fraction of a
 * full turn. It pins fixed values for orange, checks HSV and HSL round trips for one colour in
 * each hue sector, covers the achromatic cases, and checks the intensity weights. Floats are
 * compared to four decimal places.
 */
using MyLib.Pix32;
using Xunit;

namespace MyLib.Tests
{
	public class ColorSpaceTests
	{
		[Fact]
		public void OrangeConvertsToHsvHslAndCmykAndBack()
		{
			float h, s, v, l, c, m, y, k, r, g, b;
			ColorSpace.RgbToHsv(1, 0.5f, 0, out h, out s, out v);
			// Orange sits at 30 degrees, so the expected hue is 30/360 ≈ 0.0833, not 30.
			Assert.Equal(30f / 360, h, 4);
			Assert.Equal(1f, s, 4);
			Assert.Equal(1f, v, 4);

			ColorSpace.RgbToHsl(1, 0.5f, 0, out h, out s, out l);
			Assert.Equal(30f / 360, h, 4);
			Assert.Equal(1f, s, 4);
			Assert.Equal(0.5f, l, 4);

			// The expected values match K = 1 − largest channel = 0.5 and ink = (1 − channel −
			// K)/(1 − K); for example, magenta is (1 − 0.25 − 0.5)/0.5 = 0.5.
			ColorSpace.RgbToCmyk(0.5f, 0.25f, 0, out c, out m, out y, out k);
			Assert.Equal(new[] { 0f, 0.5f, 1f, 0.5f }, new[] { c, m, y, k });
			ColorSpace.CmykToRgb(c, m, y, k, out r, out g, out b);
			Assert.Equal(new[] { 0.5f, 0.25f, 0f }, new[] { r, g, b });
		}

		[Fact]
		public void EveryHueSectorSurvivesTheRoundTrip()
		{
			// Each colour lies in a different 60-degree sector, in order from red to yellow,
			// yellow to green, and on round to magenta to red, so every sector is checked.
			var colors = new[]
			{
				new[] { 1f, 0.25f, 0f }, new[] { 0.25f, 1f, 0f }, new[] { 0f, 1f, 0.25f },
				new[] { 0f, 0.25f, 1f }, new[] { 0.25f, 0f, 1f }, new[] { 1f, 0f, 0.25f },
			};
			foreach (var color in colors)
			{
				float h, s, v, r, g, b;
				ColorSpace.RgbToHsv(color[0], color[1], color[2], out h, out s, out v);
				ColorSpace.HsvToRgb(h, s, v, out r, out g, out b);
				AssertColor(color, r, g, b);

				// The v variable is reused here to hold lightness.
				ColorSpace.RgbToHsl(color[0], color[1], color[2], out h, out s, out v);
				ColorSpace.HslToRgb(h, s, v, out r, out g, out b);
				AssertColor(color, r, g, b);
			}
		}

		[Fact]
		public void GreyAndBlackHaveNoHueOrSaturation()
		{
			float h, s, v, c, m, y, k, r, g, b;
			ColorSpace.RgbToHsl(0.5f, 0.5f, 0.5f, out h, out s, out v);
			Assert.Equal(new[] { 0f, 0f, 0.5f }, new[] { h, s, v });
			ColorSpace.HslToRgb(h, s, v, out r, out g, out b);
			AssertColor(new[] { 0.5f, 0.5f, 0.5f }, r, g, b);

			ColorSpace.RgbToHsv(0, 0, 0, out h, out s, out v);
			Assert.Equal(new[] { 0f, 0f, 0f }, new[] { h, s, v });
			// With zero saturation the hue of 0.7 must not matter: every channel is expected to
			// equal the value, 0.25.
			ColorSpace.HsvToRgb(0.7f, 0, 0.25f, out r, out g, out b);
			AssertColor(new[] { 0.25f, 0.25f, 0.25f }, r, g, b);

			// For black, K is 1, so 1 − K is zero, and the inks are expected at 0.
			ColorSpace.RgbToCmyk(0, 0, 0, out c, out m, out y, out k);
			Assert.Equal(new[] { 0f, 0f, 0f, 1f }, new[] { c, m, y, k });
		}

		[Fact]
		public void IntensityWeighsTheChannels()
		{
			Assert.Equal(1f, ColorSpace.GetIntensity(1, 1, 1), 4);
			// Pure green yields 0.59, the green weight; white yielding 1 means the three weights
			// add up to 1.
			Assert.Equal(0.59f, ColorSpace.GetIntensity(0, 1, 0), 4);
		}

		static void AssertColor(float[] expected, float r, float g, float b)
		{
			Assert.Equal(expected[0], r, 4);
			Assert.Equal(expected[1], g, 4);
			Assert.Equal(expected[2], b, 4);
		}
	}
}
