/*
 * Attached ClearFocusOnEnterPressed property. When it is true on a UIElement, pressing Return
 * there or in a child clears the logical focus in that element's focus scope and gives keyboard
 * focus to the containing window. Setting the property back to false detaches the key handler.
 */
#region Using Directives

using System.Windows;
using System.Windows.Input;

#endregion // Using Directives

namespace MyLib.Windows
{
    /// <summary>
    /// Extra UIElement values.
    /// </summary>
    public static class InputBindingBehavior
    {
        public static readonly DependencyProperty ClearFocusOnEnterPressedProperty =
            DependencyProperty.RegisterAttached(
            "ClearFocusOnEnterPressed",
            typeof(bool),
            typeof(InputBindingBehavior),
            new PropertyMetadata(false, OnClearFocusOnEnterPressedPropertyChanged));

        public static void SetClearFocusOnEnterPressed(DependencyObject dp, bool value)
        {
            dp.SetValue(ClearFocusOnEnterPressedProperty, value);
        }

        public static bool GetClearFocusOnEnterPressed(DependencyObject dp)
        {
            return (bool)dp.GetValue(ClearFocusOnEnterPressedProperty);
        }

        static void OnClearFocusOnEnterPressedPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not UIElements have no PreviewKeyDown, so the value is stored but
            // has no effect.
            var element = dp as UIElement;
            if (element == null)
            {
                return;
            }

            // The handler is removed for an old true value before it is added for a new one, which
            // keeps at most one subscription per element when the value changes.
            if (e.OldValue != null && (bool)e.OldValue)
            {
                element.PreviewKeyDown -= new KeyEventHandler(HandlePreviewKeyDown);
            }

            if (e.NewValue != null && (bool)e.NewValue)
            {
                element.PreviewKeyDown += new KeyEventHandler(HandlePreviewKeyDown);
            }
        }

        static void HandlePreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return acts. The event is not marked handled, so other handlers still receive
            // the key.
            if (e.Key == Key.Return)
            {
                // e.Source is the element that raised the key event, such as a focused child,
                // rather than the element carrying the property.
                var element = e.Source as UIElement;
                if (element != null)
                {
                    FocusManager.SetFocusedElement(FocusManager.GetFocusScope(element), null);
                    Keyboard.Focus(Window.GetWindow(element));
                }
            }
        }
    }
}
