// Stand-in for the Xam.Plugin.Media package (not served here): camera and gallery whose pictures the Host chooses.
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    /// <summary>
    /// Gives the one media service of the device.
    /// </summary>
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    /// <summary>
    /// Camera and gallery both hand out the picture the Host named last, once.
    /// </summary>
    public sealed class MediaImplementation : IMedia
    {
        private readonly object sync = new object();

        private string nextPhotoPath;

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// Host hook: the file the next camera or gallery call returns; null makes it cancelled.
        /// </summary>
        public string NextPhotoPath
        {
            get
            {
                lock (sync)
                {
                    return nextPhotoPath;
                }
            }
            set
            {
                lock (sync)
                {
                    nextPhotoPath = value;
                }
            }
        }

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(TakeNext());
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(TakeNext());
        }

        private MediaFile TakeNext()
        {
            lock (sync)
            {
                string path = nextPhotoPath;
                nextPhotoPath = null;
                return path == null ? null : new MediaFile(path);
            }
        }
    }
}
