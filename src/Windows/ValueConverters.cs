/*
 * Value converters for WPF bindings. They format a value as a string, add a numeric offset, turn a
 * TreeViewItem's depth into a negative left margin, test a value for null, and map an enum value
 * to a checked state. Each ConvertBack throws NotSupportedException, except that
 * StringFormatConverter returns null and EnumToBoolConverter writes back its parameter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MyLib.Windows
{
	[ValueConversion(typeof(object), typeof(string))]
	public class StringFormatConverter : IValueConverter
	{
		/// <summary>
		/// With a string parameter it is used as the format, with the value as argument {0};
		/// otherwise the value's own ToString is used, and null gives an empty string.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var format = parameter as string;
			if (format != null)
				return string.Format(culture, format, value);
			return value != null ? value.ToString() : string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}

	[ValueConversion(typeof(double), typeof(double))]
	[ValueConversion(typeof(float), typeof(double))]
	public class AddValueConverter : IValueConverter
	{

		#region IValueConverter メンバ

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var d = System.Convert.ToDouble(value);
			var param = System.Convert.ToDouble(parameter);

			return d + param;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	[ValueConversion(typeof(TreeViewItem), typeof(Thickness))]
	public class LeftMarginMultiplierConverter : IValueConverter
	{
		/// <summary>
		/// The indent per level, in device-independent units.
		/// </summary>
		public double Length { get; set; }

		#region IValueConverter メンバ

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var item = value as TreeViewItem;
			if (item == null)
				return new Thickness(0);

			// The left edge moves left by Length times the item's depth, e.g. Length 19 and depth
			// 2 give a left margin of -38.
			return new Thickness(-this.Length * item.GetDepth(), 0, 0, 0);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	[ValueConversion(typeof(object), typeof(bool))]
    public class ObjectToBoolConverter : IValueConverter
    {
        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-null value gives true, whatever its content.
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

	[ValueConversion(typeof(Enum), typeof(bool))]
	public class EnumToBoolConverter : IValueConverter
	{

		#region IValueConverter メンバ

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// True only when the value equals the parameter, so each RadioButton can carry its own
			// enum member as ConverterParameter; a parameter of another type, such as a string,
			// never matches.
			return object.Equals(value, parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Unchecking gives Binding.DoNothing, so only the button that becomes checked writes
			// its member back.
			if (value.Equals(true))
				return parameter;
			else
				return Binding.DoNothing;
		}

		#endregion
	}
}
