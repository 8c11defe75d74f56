// Stands in for the Android head's IBarcodeService: ZXing.Net draws the code, SkiaSharp encodes it as a PNG.
using System.IO;
using System.Runtime.InteropServices;
using BriraLio.Domain.Services;
using SkiaSharp;
using Xamarin.Essentials;
using ZXing;
using ZXing.Common;

namespace BriraLio.Host
{
    /// <summary>
    /// Renders bar and QR codes to PNG images.
    /// </summary>
    public sealed class BarcodeService : IBarcodeService
    {
        /// <summary>
        /// A PNG of the code, positioned at its start. One-dimensional codes may come out wider
        /// than asked when the text needs it.
        /// </summary>
        public Stream ConvertImageStream(string text, BarcodeFormat format, int width, int height, int margin)
        {
            var writer = new BarcodeWriterPixelData
            {
                Format = format,
                Options = new EncodingOptions { Width = width, Height = height, Margin = margin }
            };
            var pixels = writer.Write(text);
            using (var bitmap = new SKBitmap(new SKImageInfo(pixels.Width, pixels.Height, SKColorType.Bgra8888, SKAlphaType.Premul)))
            {
                Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
                using (var image = SKImage.FromBitmap(bitmap))
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return new MemoryStream(data.ToArray());
                }
            }
        }

        /// <summary>
        /// Writes the PNG to the app data folder under filename and returns its path.
        /// </summary>
        public string SaveImage(string text, string filename, BarcodeFormat format, int width, int height, int margin)
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, filename);
            using (var image = ConvertImageStream(text, format, width, height, margin))
            using (var file = File.Create(path))
            {
                image.CopyTo(file);
            }
            return path;
        }
    }
}
