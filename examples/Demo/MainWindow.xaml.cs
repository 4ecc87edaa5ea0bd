/*
 * Wires the demo window: OK shows the selected colour in an info box through the command, and the
 * cancel handler closes the window.
 */
using System.Windows;
using MyLib.Windows;

namespace Demo
{
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			InitializeComponent();
			this.okCancelBar.OkButtonCommand = new RelayCommand(parameter =>
				new MessageBoxView(this).InfoBox("Colour: {0}", this.colorPanel.SelectedColor));
		}

		void okCancelBar_CancelButtonClick(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
