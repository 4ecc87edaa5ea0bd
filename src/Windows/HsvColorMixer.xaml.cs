/*
 * Lets the user pick a color with a saturation/value square and a vertical hue bar, kept in step
 * with the SelectedColor dependency property. The float fields colorHue, colorSat and colorValue
 * hold the working HSV state. Mouse drags on either canvas update those fields, and SetHsv
 * converts them to RGB and writes SelectedColor while isSettingHsv is set. A change to
 * SelectedColor from outside goes the other way: OnSelectedColorChanged derives HSV again, redraws
 * the square and moves both selectors. The SelectedColorChanged event is raised in both cases.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MyLib.Windows
{
    /// <summary>
    /// Interaction logic for HsvColorMixer.xaml
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class HsvColorMixer : UserControl
    {
        /// <summary>
        /// The default is black, and the property binds two-way by default, so a binding receives
        /// the colors the user picks without setting Mode.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
           "SelectedColor",
           typeof(Color),
           typeof(HsvColorMixer),
           new FrameworkPropertyMetadata(
               Colors.Black,
               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
               OnSelectedColorChanged));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event EventHandler SelectedColorChanged;

        static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mixer = d as HsvColorMixer;
            // When SetHsv made the change, the flag is set and the HSV fields stay as the user
            // chose them instead of being derived again from the byte-rounded color.
            if (!mixer.isSettingHsv)
            {
                var color = (Color)e.NewValue;
                // Each channel is scaled to a 0..1 float (R=255 gives 1.0), and the results are
                // written straight into the working HSV fields.
                MyLib.Pix32.ColorSpace.RgbToHsv(color.R / 255F, color.G / 255F, color.B / 255F,
                    out mixer.colorHue, out mixer.colorSat, out mixer.colorValue);
                mixer.UpdateSVImage(color);
                mixer.UpdateSVSelectorPosition();
                mixer.UpdateHueSelectorPosition();
            }

            var ev = mixer.SelectedColorChanged;
            if (ev != null)
            {
                ev(mixer, EventArgs.Empty);
            }
        }

        public static readonly DependencyProperty HueBarWidthProperty = DependencyProperty.Register(
           "HueBarWidth",
           typeof(double),
           typeof(HsvColorMixer),
           new FrameworkPropertyMetadata(
               20.0,
               OnHueBarWidthChanged));

        public double HueBarWidth
        {
            get { return (double)GetValue(HueBarWidthProperty); }
            set { SetValue(HueBarWidthProperty, value); }
        }

        static void OnHueBarWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mixer = d as HsvColorMixer;
            // Only the hue canvas width follows this property; its height still comes from layout.
            mixer.hueCanvas.Width = (double)e.NewValue;
        }


        /// <summary>
        /// A 100x100 buffer that is rewritten in place, so svImage keeps the same source.
        /// </summary>
        WriteableBitmap svBitmap;
        /// <summary>
        /// Hue uses the same 0..1 scale that the hue bar maps from its height.
        /// </summary>
        float colorHue;
        float colorSat;
        float colorValue;
        /// <summary>
        /// True only while SetHsv assigns SelectedColor; it tells OnSelectedColorChanged to skip
        /// the RGB-to-HSV step.
        /// </summary>
        bool isSettingHsv;

        public HsvColorMixer()
        {
            InitializeComponent();

            hueImage.Source = GetHueBitmap();
            svBitmap = new WriteableBitmap(100, 100, 96, 96, PixelFormats.Bgr32, null);
            svImage.Source = svBitmap;
            UpdateSVImage(SelectedColor);

            // The hue selector is not placed here; before layout ActualHeight is 0, and the
            // SizeChanged handlers place both selectors once the canvases have a size.
            UpdateSVSelectorPosition();
        }


        #region SV

        /// <summary>
        /// Fills the square for the current colorHue. Saturation rises left to right as x/99, and
        /// value falls top to bottom as 1 - y/99, so the top-right pixel has full saturation and
        /// value and the bottom row has value 0. The color argument is not read.
        /// </summary>
        void UpdateSVImage(Color color)
        {
            var w = svBitmap.PixelWidth;
            var h = svBitmap.PixelHeight;
            var pixels = new int[w * h];

            for (int y = 0; y < h; y++)
            {
                float v = 1 - (float)y / (h - 1);
                for (int x = 0; x < w; x++)
                {
                    float s = (float)x / (w - 1);

                    float r, g, b;
                    MyLib.Pix32.ColorSpace.HsvToRgb(colorHue, s, v, out r, out g, out b);
                    pixels[y * w + x] = Bgra(MathX.ClampToByte(r * 255), MathX.ClampToByte(g * 255), MathX.ClampToByte(b * 255));
                }
            }
            // Stride is w*4 = 400 bytes, one Bgr32 int per pixel.
            svBitmap.WritePixels(new Int32Rect(0, 0, w, h), pixels, w * 4, 0);
        }

        void UpdateSVSelectorPosition()
        {
            // Centres the selector on the HSV point: with a 200-wide canvas, saturation 0.5 and a
            // 10-wide selector, left = 100 - 5 = 95.
            Canvas.SetLeft(svSelector, svCanvas.ActualWidth * colorSat - svSelector.Width * 0.5);
            Canvas.SetTop(svSelector, svCanvas.ActualHeight * (1 - colorValue) - svSelector.Height * 0.5);
        }

        void UpdateColorFromSVPosition(Point point)
        {
            // The ratio of click position to canvas size is passed to Saturate, for example x 150
            // on a 200-wide canvas gives 0.75; y is inverted so the top edge means value 1.
            colorSat = (float)MathX.Saturate(point.X / svCanvas.ActualWidth);
            colorValue = (float)MathX.Saturate(1 - (point.Y / svCanvas.ActualHeight));
            SetHsv(false);
        }

        /// <summary>
        /// hueChanged is true only from the hue bar; the square's pixels depend only on hue, so
        /// only then is it redrawn.
        /// </summary>
        void SetHsv(bool hueChanged)
        {
            float r, g, b;
            MyLib.Pix32.ColorSpace.HsvToRgb(colorHue, colorSat, colorValue, out r, out g, out b);

            // The flag brackets the assignment, because the assignment runs OnSelectedColorChanged
            // synchronously.
            isSettingHsv = true;
            SelectedColor = Color.FromRgb(MathX.ClampToByte(r * 255), MathX.ClampToByte(g * 255), MathX.ClampToByte(b * 255));
            isSettingHsv = false;

            if (hueChanged)
            {
                UpdateSVImage(SelectedColor);
            }
            UpdateSVSelectorPosition();
            UpdateHueSelectorPosition();
        }

        #endregion


        #region Hue

        static ImageSource GetHueBitmap()
        {
            // One pixel per row over 360 rows, with hue i/359, so the first row is hue 0 and the
            // last row is hue 1; the image stretches this 1-pixel-wide strip to the bar.
            var pixels = new int[360];
            for (int i = 0; i < pixels.Length; i++)
            {
                float r, g, b;
                MyLib.Pix32.ColorSpace.HsvToRgb((float)i / (pixels.Length - 1), 1, 1, out r, out g, out b);
                pixels[i] = Bgra(MathX.ClampToByte(r * 255), MathX.ClampToByte(g * 255), MathX.ClampToByte(b * 255));
            }
            return BitmapSource.Create(1, pixels.Length, 96, 96, PixelFormats.Bgr32, null, pixels, 4);
        }

        static int Bgra(byte r, byte g, byte b)
        {
            // Packs a Bgr32 pixel as an int: blue in the low byte, then green, then red, with 0xff
            // on top. For example r=255, g=128, b=0 gives 0xFFFF8000.
            return unchecked((int)0xff000000U | (r << 16) | (g << 8) | b);
        }

        #endregion


        #region Mouse events

        void svCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSVSelectorPosition();
        }

        void svCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps MouseMove coming while the pointer is dragged outside the
            // canvas.
            UpdateColorFromSVPosition(e.GetPosition(svCanvas));
            svCanvas.Focus();
            svCanvas.CaptureMouse();
            e.Handled = true;
        }

        void svCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // A move only acts while the button is held and this canvas holds capture, so a press
            // that began elsewhere does nothing.
            if (e.LeftButton == MouseButtonState.Pressed && svCanvas.IsMouseCaptured)
            {
                UpdateColorFromSVPosition(e.GetPosition(svCanvas));
                e.Handled = true;
            }
        }

        void svCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (svCanvas.IsMouseCaptured)
            {
                svCanvas.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        void UpdateHueSelectorPosition()
        {
            // Hue 0 sits at the top edge and 1 at the bottom; the selector's top edge is placed
            // there, not its centre.
            Canvas.SetTop(hueSelector, hueCanvas.ActualHeight * colorHue);
        }

        void hueCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateHueSelectorPosition();
        }

        void UpdateColorFromHuePosition(Point point)
        {
            var hue = (float)MathX.Saturate(point.Y / hueCanvas.ActualHeight);
            // An unchanged hue is skipped, so mouse moves within one row do not redraw the
            // 10,000-pixel square.
            if (hue != colorHue)
            {
                colorHue = hue;
                SetHsv(true);
            }
        }

        void hueCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpdateColorFromHuePosition(e.GetPosition(hueCanvas));
            hueCanvas.Focus();
            hueCanvas.CaptureMouse();
            e.Handled = true;
        }

        void hueCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && hueCanvas.IsMouseCaptured)
            {
                UpdateColorFromHuePosition(e.GetPosition(hueCanvas));
                e.Handled = true;
            }
        }

        void hueCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (hueCanvas.IsMouseCaptured)
            {
                hueCanvas.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        #endregion
    }
}
