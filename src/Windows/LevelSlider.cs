/*
 * A horizontal level control: a bar inside a container grows with Value between Minimum and
 * Maximum, and a text part shows the number. Value is coerced into that range. Any change of
 * Value, of the range or of the container size redraws through ValueToDisplay. Dragging with the
 * left button maps the pointer's x fraction of the container back to Value through
 * SetNormalizedPos. With Exponential set, the bar shows the square root of the linear fraction,
 * which gives finer control near Minimum.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MyLib.Windows
{
    [TemplatePart(Name = "PART_ValueContainer")]
    [TemplatePart(Name = "PART_ValueBar")]
    [TemplatePart(Name = "PART_Text", Type = typeof(TextBlock))]
    public class LevelSlider : Control
    {
        static LevelSlider()
        {
            // Value defaults to 50 within the default range 0..100, binds two-way by default and
            // is clamped by OnCoerceValue before OnValueChanged runs.
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(LevelSlider),
               new FrameworkPropertyMetadata(50.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, OnCoerceValue));
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(LevelSlider),
               new PropertyMetadata(0.0, OnPropertyChanged));
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(LevelSlider),
               new PropertyMetadata(100.0, OnPropertyChanged));

            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LevelSlider), new FrameworkPropertyMetadata(typeof(LevelSlider)));
        }

        public static readonly DependencyProperty ValueProperty;

        public static readonly DependencyProperty MinimumProperty;

        public static readonly DependencyProperty MaximumProperty;

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// StringFormat and Exponential are plain properties, so changing them does not redraw
        /// until the next change of Value, range or size.
        /// </summary>
        public string StringFormat { get; set; }

        public bool Exponential { get; set; }


        static object OnCoerceValue(DependencyObject d, object baseValue)
        {
            var ctrl = d as LevelSlider;
            // Clamps into [Minimum, Maximum]: with Maximum 100, an assigned 120 becomes 100.
            return MathX.Clamp((double)baseValue, ctrl.Minimum, ctrl.Maximum);
        }

        static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as LevelSlider;
            ctrl.ValueToDisplay();
        }

        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as LevelSlider;
            // Lowering Maximum below Value, or raising Minimum above it, runs coercion again; that
            // changes Value and redraws through OnValueChanged. Otherwise Value stays the same,
            // but its fraction of the range moved, so only the display is refreshed.
            if (e.Property == LevelSlider.MaximumProperty)
            {
                if (ctrl.Value > ctrl.Maximum)
                {
                    ctrl.CoerceValue(ValueProperty);
                }
                else
                {
                    ctrl.ValueToDisplay();
                }
            }
            else if (e.Property == LevelSlider.MinimumProperty)
            {
                if (ctrl.Value < ctrl.Minimum)
                {
                    ctrl.CoerceValue(ValueProperty);
                }
                else
                {
                    ctrl.ValueToDisplay();
                }
            }
        }


        FrameworkElement containerPart;
        FrameworkElement valueBarPart;
        TextBlock textPart;

        /// <summary>
        /// The template must supply PART_ValueContainer, since handlers are attached to it straight
        /// away; ValueToDisplay also uses the bar and text parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            containerPart = (FrameworkElement)GetTemplateChild("PART_ValueContainer");
            valueBarPart = (FrameworkElement)GetTemplateChild("PART_ValueBar");
            textPart = (TextBlock)GetTemplateChild("PART_Text");

            // Capture on a left press keeps MouseMove coming while the pointer is dragged past the
            // edges; SetNormalizedPos saturates the fraction. Every mouse event on the container
            // is marked handled.
            containerPart.MouseDown += (sender, e) =>
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    containerPart.CaptureMouse();
                    OnMouseDown(sender, e);
                }
                e.Handled = true;
            };
            containerPart.MouseMove += (sender, e) =>
            {
                // Any move with the left button held sets Value, so the bar follows the pointer
                // during a drag.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    OnMouseDown(sender, e);
                }
                e.Handled = true;
            };
            containerPart.MouseUp += (sender, e) =>
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    containerPart.ReleaseMouseCapture();
                }
                e.Handled = true;
            };

            containerPart.SizeChanged += (sender, e) =>
            {
                ValueToDisplay();
            };
        }

        void OnMouseDown(object sender, MouseEventArgs e)
        {
            var pt = e.GetPosition(containerPart);
            // The fraction of the container width, for example x 75 in a 300-wide container gives
            // 0.25.
            SetNormalizedPos(pt.X / containerPart.ActualWidth);
        }

        void ValueToDisplay()
        {
            // Before the template is applied the parts are null and nothing is drawn; the
            // container's SizeChanged draws once layout runs.
            if (valueBarPart == null)
            {
                return;
            }

            valueBarPart.Width = containerPart.ActualWidth * GetNormalizedPos();
            var fmt = StringFormat;
            if (string.IsNullOrEmpty(fmt))
            {
                // With the default format, a Value of 50 shows as "50.00".
                fmt = "F2";
            }
            textPart.Text = Value.ToString(fmt);
        }

        double GetNormalizedPos()
        {
            var min = Minimum;
            double r = (Value - min) / (Maximum - min);
            // When Maximum equals Minimum, Value is coerced to Minimum, so 0/0 gives NaN and the
            // bar is drawn empty.
            if (double.IsNaN(r))
            {
                return 0;
            }
            if (Exponential)
            {
                // In range 0..100, a Value of 25 gives r = 0.25, then 0.5, so the bar fills half
                // the width.
                r = Math.Sqrt(r);
            }
            return MathX.Saturate(r);
        }

        void SetNormalizedPos(double p)
        {
            p = MathX.Saturate(p);
            if (Exponential)
            {
                // This is the counterpart of the Math.Sqrt in GetNormalizedPos, so
                // pointer-to-value follows the same curve as value-to-bar.
                p = MathX.Sqr(p);
            }

            var min = Minimum;
            Value = min + (Maximum - min) * p;
        }
    }
}
