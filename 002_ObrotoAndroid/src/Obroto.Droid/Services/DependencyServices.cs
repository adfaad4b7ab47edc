/*
 * Reads files as bytes, lists a folder's entries, gives a path's file name and length, and opens
 * the phone dialler with a number filled in. A missing path gives an empty list, 0 or null rather
 * than an exception, except in GetDataAsByte.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Obroto.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Obroto.Droid.Services.DependencyServices))]
namespace Obroto.Droid.Services
{
    /// <summary>
    /// File bytes, the phone dialler and folder browsing.
    /// </summary>
    public class DependencyServices : IDependencyServices
    {
        public byte[] GetDataAsByte(string filePath)
        {
            // There is no existence check here, so a missing file throws, unlike in
            // GetFileContent.
            return File.ReadAllBytes(filePath);
        }

        public void PhoneDialer(string phoneNumber)
        {
            // ActionDial only fills in the number; the user still places the call.
            MainApplication.CurrentContextActivity.StartActivity(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + phoneNumber)));
        }

        public List<FileSystemInfo> GetFolders(string directory)
        {
            return Directory.Exists(directory) ? new DirectoryInfo(directory).GetFileSystemInfos().ToList() : new List<FileSystemInfo>();
        }

        public string GetFilename(string directory)
        {
            return Path.GetFileName(directory);
        }

        public long GetFileLength(string directory)
        {
            return File.Exists(directory) ? new FileInfo(directory).Length : 0;
        }

        public byte[] GetFileContent(string directory)
        {
            return File.Exists(directory) ? File.ReadAllBytes(directory) : null;
        }
    }
}
