/*
 * A WPF bar with OK and Cancel buttons whose captions and commands are dependency properties, so a
 * host can set them, style them or bind to them. Captions default to "OK" and "Cancel". The
 * private click handlers re-raise each click as the matching public event, with the bar itself as
 * sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MyLib.Windows
{
    public partial class OkCancelBar : UserControl
    {
        /// <summary>
        /// Typed as object, so a caption can be any content, not just text.
        /// </summary>
        public static readonly DependencyProperty OkButtonContentProperty =
            DependencyProperty.Register("OkButtonContent", typeof(object), typeof(OkCancelBar), new PropertyMetadata("OK"));

        public static readonly DependencyProperty CancelButtonContentProperty =
            DependencyProperty.Register("CancelButtonContent", typeof(object), typeof(OkCancelBar), new PropertyMetadata("Cancel"));

        /// <summary>
        /// Registered without metadata, so the command stays null until a host sets or binds it.
        /// </summary>
        public static readonly DependencyProperty OkButtonCommandProperty =
            DependencyProperty.Register("OkButtonCommand", typeof(ICommand), typeof(OkCancelBar));

        public static readonly DependencyProperty CancelButtonCommandProperty =
            DependencyProperty.Register("CancelButtonCommand", typeof(ICommand), typeof(OkCancelBar));

        public OkCancelBar()
        {
            InitializeComponent();
        }

        public object OkButtonContent { get { return GetValue(OkButtonContentProperty); } set { SetValue(OkButtonContentProperty, value); } }
        public object CancelButtonContent { get { return GetValue(CancelButtonContentProperty); } set { SetValue(CancelButtonContentProperty, value); } }

        public ICommand OkButtonCommand { get { return GetValue(OkButtonCommandProperty) as ICommand; } set { SetValue(OkButtonCommandProperty, value); } }
        public ICommand CancelButtonCommand { get { return GetValue(CancelButtonCommandProperty) as ICommand; } set { SetValue(CancelButtonCommandProperty, value); } }

        public event RoutedEventHandler OkButtonClick;
        public event RoutedEventHandler CancelButtonClick;

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Copying the delegate before the null check means a subscriber removed between the
            // check and the call cannot cause a null invocation.
            RoutedEventHandler buttonClick = OkButtonClick;
            if (buttonClick != null)
                buttonClick(this, e);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the OK handler: subscribers receive the bar as sender rather than
            // the inner button.
            RoutedEventHandler buttonClick = CancelButtonClick;
            if (buttonClick != null)
                buttonClick(this, e);
        }
    }
}
