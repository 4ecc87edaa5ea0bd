/*
 * Attached properties that fill UI text from resources looked up under a "loc_" prefix. Setting
 * Key writes the found resource into a header, the content or a TextBlock's text. Setting Items
 * writes a resource into each listed dependency property. Both act only when the attached value is
 * assigned. A missing resource leaves the element unchanged, and later resource changes are not
 * picked up. LocItem and LocItemCollection carry the property and key pairs for Items.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

#endregion // Using Directives

namespace MyLib.Windows
{
    /// <summary>
    /// Attached properties that apply localized resources to elements.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public static class LocBehavior
    {
        /// <summary>
        /// Key Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.RegisterAttached("Key", typeof(string), typeof(LocBehavior),
                new PropertyMetadata(null, OnKeyChanged));

        public static void SetKey(DependencyObject d, string value)
        {
            d.SetValue(KeyProperty, value);
        }
        public static string GetKey(DependencyObject d)
        {
            return (string)d.GetValue(KeyProperty);
        }

        /// <summary>
        /// Handles changes to the Key property.
        /// </summary>
        static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // For example, Key "Save" looks up the resource "loc_Save".
            var value = GetResource(d, e.NewValue);
            if (value == null)
            {
                return;
            }

            // HeaderedContentControl derives from ContentControl, so it is tested first; otherwise
            // its content would be replaced instead of its header.
            var hcc = d as HeaderedContentControl;
            if (hcc != null)
            {
                hcc.Header = value;
                return;
            }

            var cc = d as ContentControl;
            if (cc != null)
            {
                cc.Content = value;
                return;
            }

            var tb = d as TextBlock;
            if (tb != null)
            {
                // Text takes a string, so the resource is converted with ToString.
                tb.Text = value.ToString();
                return;
            }
        }

        static object GetResource(DependencyObject d, object key)
        {
            // TryFindResource walks the element's resource chain, then application resources,
            // using the same loc_ prefix as LocalizationResourceDictionary. Other elements find none.
            var fe = d as FrameworkElement;
            return fe != null ? fe.TryFindResource("loc_" + key) : null;
        }

        /// <summary>
        /// Items Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.RegisterAttached("Items", typeof(LocItemCollection), typeof(LocBehavior),
                new PropertyMetadata(null, OnItemsChanged));

        public static void SetItems(DependencyObject d, LocItemCollection value)
        {
            d.SetValue(ItemsProperty, value);
        }
        public static LocItemCollection GetItems(DependencyObject d)
        {
            return (LocItemCollection)d.GetValue(ItemsProperty);
        }

        /// <summary>
        /// The collection is read only when it is assigned; items added to it later are not
        /// applied.
        /// </summary>
        static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var items = e.NewValue as LocItemCollection;
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                if (item.Property == null)
                {
                    // Items before the faulty one have already been written when this throws.
                    throw new ArgumentException("Property must be set");
                }

                object value = GetResource(d, item.Key);
                if (value != null)
                {
                    // The resource object is written as it is, so its type must suit the target
                    // property.
                    d.SetValue(item.Property, value);
                }
            }
        }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public class LocItem
    {
        public DependencyProperty Property { get; set; }

        public string Key { get; set; }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public class LocItemCollection : Collection<LocItem>
    {
    }
}
