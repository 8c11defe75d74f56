// Stand-in for the Xam.Plugin.Media package (not served here): the media contract, options and file.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// How a picture is to be scaled; the stand-in keeps pictures as they are.
    /// </summary>
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    /// <summary>
    /// Options for picking a picture from the gallery.
    /// </summary>
    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;

        public int? MaxWidthHeight { get; set; }

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    /// <summary>
    /// Options for taking a picture; Directory and Name say where the real camera would store it.
    /// </summary>
    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// A picture file.
    /// </summary>
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public string Path { get; }

        /// <summary>
        /// Opens the file for reading.
        /// </summary>
        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        /// <summary>
        /// Opens the file for reading; pictures here need no rotation.
        /// </summary>
        public Stream GetStreamWithImageRotatedForExternalStorage()
        {
            return File.OpenRead(Path);
        }

        /// <summary>
        /// Nothing is held open between calls, so there is nothing to free.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Camera and gallery access.
    /// </summary>
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        /// <summary>
        /// Null when the user cancels.
        /// </summary>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        /// <summary>
        /// Null when the user cancels.
        /// </summary>
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
