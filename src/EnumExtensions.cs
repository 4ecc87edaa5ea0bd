using System;
using System.ComponentModel;

namespace MyLib
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The text of the member's DescriptionAttribute, else the member's name.
		/// </summary>
		public static string GetDescription(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			if (field != null)
			{
				var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
				if (attribute != null)
					return attribute.Description;
			}
			return value.ToString();
		}
	}
}
