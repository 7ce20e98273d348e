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

        // Stand-in: the file the device stand-in's camera or gallery hands over next; null means the user cancelled.
        public static string PhotoPath { get; set; }
    }

    partial class MediaImplementation : IMedia
    {
        static Task<MediaFile> Photo() =>
            Task.FromResult(CrossMedia.PhotoPath == null ? null : new MediaFile(CrossMedia.PhotoPath, () => File.OpenRead(CrossMedia.PhotoPath)));

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Photo();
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

        public void Dispose() { }
    }

    public partial interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
