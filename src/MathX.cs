using System;

namespace MyLib
{
	public static class MathX
	{
		/// <summary>
		/// Clamps to 0..255 and rounds to the nearest whole number.
		/// </summary>
		public static byte ClampToByte(float value)
		{
			return (byte)Math.Round(Clamp(value, 0, 255));
		}

		public static double Saturate(double value)
		{
			return Clamp(value, 0, 1);
		}

		public static double Clamp(double value, double min, double max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static double Sqr(double value)
		{
			return value * value;
		}
	}
}
