/*
 * Renders text as a ZXing barcode of a given format, size and margin, either to a stream or saved
 * under a file name, which returns a string.
 */
using System.IO;
using ZXing;

namespace BriraLio.Domain.Services
{
    public interface IBarcodeService
    {
        Stream ConvertImageStream(string text, BarcodeFormat format, int width, int height, int margin);
        string SaveImage(string text, string filename, BarcodeFormat format, int width, int height, int margin);
    }
}
