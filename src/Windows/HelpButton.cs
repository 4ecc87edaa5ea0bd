using System.Windows;
using System.Windows.Controls;

namespace MyLib.Windows
{
    // use like this: <my:HelpButton Foreground="Blue" Content="Help" Margin="4,0" />
    public class HelpButton : ContentControl
    {
        /// <summary>
        /// Without this override the control takes the ContentControl style and gets none of its
        /// own template.
        /// </summary>
        static HelpButton()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HelpButton), new FrameworkPropertyMetadata(typeof(HelpButton)));
        }
    }
}
