// Stand-in for the Sharpnado.Shades package (not served here): the {sh:SingleShade} markup extension.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sharpnado.Shades
{
    /// <summary>
    /// Gives a list of one shade, written inline in XAML.
    /// </summary>
    public class SingleShadeExtension : IMarkupExtension<IEnumerable<Shade>>
    {
        [TypeConverter(typeof(PointTypeConverter))]
        public Point Offset { get; set; }

        public Color Color { get; set; } = Color.Black;

        public double Opacity { get; set; } = 1.0;

        public IEnumerable<Shade> ProvideValue(IServiceProvider serviceProvider)
        {
            return new[] { new Shade { Offset = Offset, Color = Color, Opacity = Opacity } };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
