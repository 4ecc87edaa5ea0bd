/*
 * Colour-picker control whose SelectedColor dependency property holds the current colour. The
 * nested view model exposes the A, R, G and B channels, the whole colour and its text form as
 * bindable properties. Each of these properties reads SelectedColor from the owner and writes back
 * to it. Every change of SelectedColor calls NotifyAllChanged, so all of these bindings refresh
 * together. oldColor keeps an earlier colour that a click restores, and ResetOldColor replaces it
 * with the current colour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MyLib.Windows;

namespace MyLib.Windows
{
	public partial class SelectColorPanel : UserControl
	{
		public SelectColorPanel()
		{
			InitializeComponent();
			// The view model is the data context of the inner grid only; OnSelectedColorChanged
			// depends on this field being set.
			this.outerGrid.DataContext = this.viewModel = new MyViewModel(this);
		}

		/// <summary>
		/// Two-way by default, so a binding on SelectedColor receives each edit; the callback
		/// refreshes the view model.
		/// </summary>
		public static readonly DependencyProperty SelectedColorProperty =
			DependencyProperty.Register(
				"SelectedColor",
				typeof(Color),
				typeof(SelectColorPanel),
				new FrameworkPropertyMetadata(
					Colors.Black,
					FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(sender, e) => (sender as SelectColorPanel).OnSelectedColorChanged(e)));

		public Color SelectedColor
		{
			get { return (Color)this.GetValue(SelectedColorProperty); }
			set { this.SetValue(SelectedColorProperty, value); }
		}

		public static readonly DependencyProperty AllowEditAlphaProperty =
			DependencyProperty.Register(
				"AllowEditAlpha",
				typeof(bool),
				typeof(SelectColorPanel),
				new FrameworkPropertyMetadata(true));

		public bool AllowEditAlpha
		{
			get { return (bool)this.GetValue(AllowEditAlphaProperty); }
			set { this.SetValue(AllowEditAlphaProperty, value); }
		}

		/// <summary>
		/// A plain field, not a dependency property, so the OldColorString binding refreshes only
		/// through NotifyAllChanged.
		/// </summary>
		Color oldColor = Colors.Black;
		private MyViewModel viewModel;

		void OnSelectedColorChanged(DependencyPropertyChangedEventArgs e)
		{
			this.viewModel.NotifyAllChanged();
		}

		private void InternalSetColor(Color c)
		{
			// Uses the same SetValue as the public setter, so an actual change reaches
			// OnSelectedColorChanged and any two-way binding.
			this.SetValue(SelectedColorProperty, c);
		}

		public void ResetOldColor()
		{
			this.oldColor = this.SelectedColor;
			this.viewModel.NotifyAllChanged();
		}

		private void oldColor_Click(object sender, MouseButtonEventArgs e)
		{
			this.SelectedColor = this.oldColor;
			this.viewModel.NotifyAllChanged();
		}

		public class MyViewModel : ViewModelBase
		{
			SelectColorPanel owner;

			public MyViewModel(SelectColorPanel owner)
			{
				this.owner = owner;
				this.RecentColors = new System.Collections.ObjectModel.ObservableCollection<Color>();
			}

			public void NotifyAllChanged()
			{
				this.OnPropertyChanged("R");
				this.OnPropertyChanged("G");
				this.OnPropertyChanged("B");
				this.OnPropertyChanged("A");
				this.OnPropertyChanged("Rgb");
				this.OnPropertyChanged("ColorString");
				this.OnPropertyChanged("OldColorString");
			}

			/// <summary>
			/// Each channel setter rebuilds the colour from the current one with one byte replaced,
			/// e.g. #FF102030 with R set to 0x80 becomes #FF802030.
			/// </summary>
			public byte R
			{
				get { return this.owner.SelectedColor.R; }
				set
				{
					var c = this.owner.SelectedColor;
					this.owner.InternalSetColor(Color.FromArgb(c.A, value, c.G, c.B));
				}
			}

			public byte G
			{
				get { return this.owner.SelectedColor.G; }
				set
				{
					var c = this.owner.SelectedColor;
					this.owner.InternalSetColor(Color.FromArgb(c.A, c.R, value, c.B));
				}
			}

			public byte B
			{
				get { return this.owner.SelectedColor.B; }
				set
				{
					var c = this.owner.SelectedColor;
					this.owner.InternalSetColor(Color.FromArgb(c.A, c.R, c.G, value));
				}
			}

			public byte A
			{
				get { return this.owner.SelectedColor.A; }
				set
				{
					var c = this.owner.SelectedColor;
					this.owner.InternalSetColor(Color.FromArgb(value, c.R, c.G, c.B));
				}
			}

			public Color Rgb
			{
				get { return this.owner.SelectedColor; }
				set
				{
					var c = this.owner.SelectedColor;
					// Only the RGB part of the incoming colour is used; the current alpha is kept.
					this.owner.InternalSetColor(Color.FromArgb(c.A, value.R, value.G, value.B));
				}
			}

			public string ColorString
			{
				get
				{
					var c = this.owner.SelectedColor;
					// Color.ToString produces the "#AARRGGBB" text form of the colour.
					var argb = Color.FromArgb(c.A, c.R, c.G, c.B);
					return argb.ToString();
				}
				set
				{
					// Accepts anything ColorConverter can parse, such as a colour name or a hex
					// string; a string it cannot parse makes the conversion throw.
					this.owner.InternalSetColor((Color)ColorConverter.ConvertFromString(value));
				}
			}

			public string OldColorString
			{
				get { return this.owner.oldColor.ToString(); }
			}

			/// <summary>
			/// Created empty in the constructor; only this class can replace the collection.
			/// </summary>
			public System.Collections.ObjectModel.ObservableCollection<Color> RecentColors
			{
				get;
				private set;
			}
		}
    }
}
