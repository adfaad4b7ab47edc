// Stand-in for Plugin.Media: picking a photo asks the phone, which answers with the path the person typed (`photo PATH`).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Forms.StandIn;

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync();
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();

        class MediaImplementation : IMedia
        {
            public bool IsPickPhotoSupported => true;

            // null when the person cancels (or no phone is there to ask).
            public async Task<MediaFile> PickPhotoAsync()
            {
                var pick = Host.PickFile;
                var path = pick == null ? null : await pick("photo");
                if (string.IsNullOrEmpty(path))
                    return null;
                path = Path.GetFullPath(path);
                if (!File.Exists(path))
                    throw new FileNotFoundException("Could not find file '" + path + "'.", path);
                return new MediaFile(path);
            }
        }
    }
}
