// Stand-in for the Sharpnado.Shades package (not served here): one shadow's description.
using Xamarin.Forms;

namespace Sharpnado.Shades
{
    /// <summary>
    /// One shadow: where it falls, its colour and its opacity.
    /// </summary>
    public class Shade : BindableObject
    {
        /// <summary>
        /// Unlike the Sharpnado.Shades Shade, which also has a BlurRadius property, this stub has
        /// none, so no blur can be set.
        /// </summary>
        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shade), Point.Zero);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Shade), Color.Black);

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(Shade), 1.0);

        [TypeConverter(typeof(PointTypeConverter))]
        public Point Offset
        {
            get => (Point)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }
    }
}
