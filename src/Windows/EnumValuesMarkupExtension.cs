/*
 * Builds a list of Item objects, one for each value of an enum type, to use as a XAML value such
 * as a ComboBox ItemsSource. ProvideValue checks that EnumType is set. GetItemList then walks
 * Enum.GetValues and pairs each value with the text from GetDescription. Item.ToString returns
 * that text, so a plain item template shows it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace MyLib.Windows
{
    // use like this:
    // <ComboBox  ItemsSource="{Windows:EnumValuesMarkup {x:Type windows:Position}}" >
    public class EnumValuesMarkupExtension : MarkupExtension
    {
        public EnumValuesMarkupExtension()
        {
        }

        public EnumValuesMarkupExtension(Type enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>
        /// Maps EnumType to the one-argument constructor, so the positional form {EnumValuesMarkup
        /// {x:Type ...}} sets it.
        /// </summary>
        [ConstructorArgument("enumType")]
        public Type EnumType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (EnumType == null)
            {
                throw new ArgumentException("The enum type is not set");
            }
            return GetItemList(EnumType);
        }

        static List<Item> GetItemList(Type enumType)
        {
            // A non-enum type throws when XAML asks for the value, not when EnumType is assigned.
            if (!enumType.IsEnum)
            {
                throw new InvalidOperationException();
            }
            var ret = new List<Item>();

            foreach (Enum value in Enum.GetValues(enumType))
            {
                ret.Add(new Item(value, value.GetDescription()));
            }
            return ret;
        }

        public class Item
        {

            public Item(Enum value, string name)
            {
                this.Value = value;
                this.Name = name;
            }

            public Enum Value { get; private set; }

            public string Name { get; private set; }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
