// Stand-in for the SkiaSharp.Views.Forms package (not served here): an image source holding an SKBitmap.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// An image source whose picture is an SKBitmap.
    /// </summary>
    public sealed class SKBitmapImageSource : ImageSource
    {
        public static readonly BindableProperty BitmapProperty =
            BindableProperty.Create(nameof(Bitmap), typeof(SKBitmap), typeof(SKBitmapImageSource), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SKBitmapImageSource)bindable).OnSourceChanged());

        public SKBitmap Bitmap
        {
            get => (SKBitmap)GetValue(BitmapProperty);
            set => SetValue(BitmapProperty, value);
        }

        public override bool IsEmpty => Bitmap == null;

        public static implicit operator SKBitmapImageSource(SKBitmap bitmap)
        {
            return new SKBitmapImageSource { Bitmap = bitmap };
        }
    }
}
