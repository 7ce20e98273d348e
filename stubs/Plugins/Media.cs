// Stand-in for Plugin.Media: the photo taken or picked is a file the device stand-in supplies.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static partial class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();

        // Stand-in: the picture in the device stand-in's camera and gallery; null means the user cancelled.
        public static string PhotoPath { get; set; }
    }

    partial class MediaImplementation : IMedia
    {
        // A copy of the picture in the phone's pictures folder, as the plug-in hands over a file of its own: a photo taken is
        // stored under the directory and name the options give, numbered when that name is taken.
        static Task<MediaFile> Photo(string directory = "", string name = null)
        {
            if (CrossMedia.PhotoPath == null)
                return Task.FromResult<MediaFile>(null);
            name = name ?? "IMG_" + Guid.NewGuid().ToString("N").Substring(0, 8) + Path.GetExtension(CrossMedia.PhotoPath);
            var folder = Plugins.DeviceFolder.Of(Path.Combine("Pictures", directory));
            var path = Path.Combine(folder, name);
            for (var i = 1; File.Exists(path); i++)
                path = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
            File.Copy(CrossMedia.PhotoPath, path);
            return Task.FromResult(new MediaFile(path, () => File.OpenRead(path)));
        }

        /// <summary>
        /// Rotation, compression and the other options are ignored here; the plug-in applies them.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Photo(options.Directory ?? "", options.Name);
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Photo();
    }
}

namespace Plugin.Media.Abstractions
{
    public partial class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
    }

    public partial class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool RotateImage { get; set; } = true;
        public int CompressionQuality { get; set; } = 100;
    }

    public sealed partial class MediaFile : IDisposable
    {
        readonly Func<Stream> streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            this.streamGetter = streamGetter;
        }

        public string Path { get; }

        public Stream GetStream() => streamGetter();

        /// <summary>
        /// Empty: a disposed file still gives streams here, whereas the plug-in's GetStream then
        /// throws ObjectDisposedException.
        /// </summary>
        public void Dispose() { }
    }

    public partial interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
