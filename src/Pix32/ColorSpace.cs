/*
 * Converts colours between RGB, HSL, HSV and CMYK, and computes a weighted grayscale intensity.
 * All components are floats in 0–1, and hue is a fraction of a full turn, so 0.5 means 180
 * degrees. The methods keep no state and can be called in any order. HslToRgb computes each
 * channel with HueToColorValue, offsetting the hue by +1/3 for red, 0 for green and -1/3 for blue.
 */
using System;
using System.Linq;

namespace MyLib.Pix32
{
	internal static class ColorSpace
	{
		/// <summary>
		/// RGB値からHSL値に変換を行います。
		/// 引数はそれぞれ0-1までの数値を指定します。
		/// 出力する値は0-1までの数値となります。
		/// </summary>
		public static void RgbToHsl(
			float r,
			float g,
			float b,
			out float h,
			out float s,
			out float l)
		{
			float maxColorValue = Math.Max(Math.Max(r, g), b);
			float minColorValue = Math.Min(Math.Min(r, g), b);
			l = (maxColorValue + minColorValue) / 2;
			// A gray has no hue or saturation; this branch also keeps the divisions by delta below
			// from dividing by zero.
			if (maxColorValue == minColorValue)
			{
				h = 0;
				s = 0;
			}
			else
			{
				float delta = maxColorValue - minColorValue;
				// Saturation is measured against the lighter or the darker half, e.g. r=1, g=0.5,
				// b=0 gives l=0.5, delta=1, s=1/(2-1-0)=1.
				if (l < 0.5f)
					s = delta / (maxColorValue + minColorValue);
				else
					s = delta / (2 - maxColorValue - minColorValue);

				// The sector comes from the largest channel; for r=1, g=0.5, b=0 red is max,
				// h=(0.5-0)/1=0.5, then 0.5/6≈0.083, which is 30 degrees.
				if (r == maxColorValue)
					h = (g - b) / delta;
				else if (g == maxColorValue)
					h = 2 + (b - r) / delta;
				else
					h = 4 + (r - g) / delta;

				h = h / 6;
				// With red largest and blue above green the hue is negative, so it is wrapped into
				// 0–1.
				if (h < 0)
					h = h + 1;
			}
		}

		/// <summary>
		/// 色相値を色がとりうる色の値に変換します
		/// </summary>
		private static float HueToColorValue(float h, float m1, float m2)
		{
			// Wraps h into [0, 1) so the ±1/3 offsets from HslToRgb can go below 0 or above 1.
			h -= (float)Math.Floor(h);
			float ret;

			// The channel rises from m1 to m2 over the first sixth, stays at m2 until one half,
			// falls back until two thirds, then stays at m1.
			if (6 * h < 1)
				ret = m1 + (m2 - m1) * h * 6;
			else if (2 * h < 1)
				ret = m2;
			else if (3 * h < 2)
				ret = m1 + (m2 - m1) * (2f / 3 - h) * 6;
			else
				ret = m1;

			return ret;
		}

		public static void HslToRgb(
			float h,
			float s,
			float l,
			out float r,
			out float g,
			out float b)
		{
			if (s == 0)
			{
				r = g = b = l;
				return;
			}
			else
			{
				float u2;
				// u2 is the largest channel and u1 the smallest; e.g. l=0.25, s=1 gives u2=0.5,
				// u1=0.
				if (l <= 0.5)
					u2 = l * (1 + s);
				else
					u2 = l + s - l * s;

				float u1 = 2 * l - u2;
				r = HueToColorValue(h + 1f / 3, u1, u2);
				g = HueToColorValue(h, u1, u2);
				b = HueToColorValue(h - 1f / 3, u1, u2);
			}
		}

		public static void RgbToHsv(
			float r,
			float g,
			float b,
			out float h,
			out float s,
			out float v)
		{
			float minColorValue = Math.Min(r, Math.Min(g, b));
			v = Math.Max(r, Math.Max(g, b));
			float delta = v - minColorValue;

			// Black (v=0) gets zero saturation, which avoids dividing by zero.
			if (v == 0)
				s = 0;
			else
				s = delta / v;

			if (s == 0)
			{
				h = 0;
				return;
			}
			else
			{
				if (r == v)
					h = (g - b) / delta;
				else if (g == v)
					h = 2 + (b - r) / delta;
				else
					h = 4 + (r - g) / delta;

				h = h / 6;
				if (h < 0)
					h = h + 1;
			}
		}

		/// <summary>
		/// HSV値から、RGB値に変換を行います。
		/// 引数はそれぞれ0-1までの数値を指定します。
		/// 出力する値は0-1までの数値となります。
		/// </summary>
		public static void HsvToRgb(
			float h,
			float s,
			float v,
			out float r,
			out float g,
			out float b)
		{
			if (s == 0)
			{
				r = g = b = v;
				return;
			}

			// Wrapping makes h=1 act as 0, so (int)(h*6) picks one of six sectors 0–5, and the
			// default case handles sector 5.
			h -= (float)Math.Floor(h);

			h *= 6;
			// f is the position within the sector; t1 is the lowest channel, t2 falls and t3 rises
			// as f goes from 0 to 1.
			float f = h - (int)h;
			float t1 = v * (1 - s);
			float t2 = v * (1 - s * f);
			float t3 = v * (1 - s * (1 - f));
			switch ((int)h)
			{
				case 0:
					r = v;
					g = t3;
					b = t1;
					break;
				case 1:
					r = t2;
					g = v;
					b = t1;
					break;
				case 2:
					r = t1;
					g = v;
					b = t3;
					break;
				case 3:
					r = t1;
					g = t2;
					b = v;
					break;
				case 4:
					r = t3;
					g = t1;
					b = v;
					break;
				default:
					r = v;
					g = t1;
					b = t2;
					break;
			}
		}

		public static void RgbToCmyk(
			float r,
			float g,
			float b,
			out float c,
			out float m,
			out float y,
			out float k)
		{
			c = 1 - r;
			m = 1 - g;
			y = 1 - b;
			// The key is the smallest complement; e.g. r=1, g=0.5, b=0 gives c=0, m=0.5, y=1, k=0,
			// which leaves them unchanged.
			k = Math.Min(c, Math.Min(m, y));
			// k=1 is pure black, where dividing by 1-k would divide by zero, so the inks are set
			// to 0.
			if (k < 1)
			{
				c = (c - k) / (1 - k);
				m = (m - k) / (1 - k);
				y = (y - k) / (1 - k);
			}
			else
				c = m = y = 0;
		}

		public static void CmykToRgb(
			float c,
			float m,
			float y,
			float k,
			out float r,
			out float g,
			out float b)
		{
			float temp;
			// This equals (1-c)(1-k); a negative result, which needs inputs outside 0–1, is
			// clamped to 0.
			temp = 1 - (c * (1 - k) + k);
			if (temp >= 0)
				r = temp;
			else
				r = 0;
			temp = 1 - (m * (1 - k) + k);
			if (temp >= 0)
				g = temp;
			else
				g = 0;
			temp = 1 - (y * (1 - k) + k);
			if (temp >= 0)
				b = temp;
			else
				b = 0;
		}

		/// <summary>
		/// グレイスケール画像として輝度を求める
		/// </summary>
		public static float GetIntensity(
			float r,
			float g,
			float b)
		{
			// The weights sum to 1, so white gives 1 and black gives 0.
			return r * 0.3f + g * 0.59f + b * 0.11f;
		}
	}
}
