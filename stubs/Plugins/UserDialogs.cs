// Stand-in for Acr.UserDialogs and the Splat bitmaps it shows: loading indicators and toasts become host lines.
using System;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Splat
{
    public interface IBitmap : IDisposable
    {
    }

    public interface IBitmapLoader
    {
        Task<IBitmap> LoadFromResource(string source, float? desiredWidth, float? desiredHeight);
    }

    // A bitmap resource: only its name is kept (nothing is drawn).
    public class ResourceBitmap : IBitmap
    {
        public ResourceBitmap(string source) => Source = source;
        public string Source { get; }
        public void Dispose() { }
    }

    public static class BitmapLoader
    {
        public static IBitmapLoader Current { get; set; } = new ResourceBitmapLoader();

        class ResourceBitmapLoader : IBitmapLoader
        {
            public Task<IBitmap> LoadFromResource(string source, float? desiredWidth, float? desiredHeight)
            {
                if (string.IsNullOrEmpty(source))
                    throw new ArgumentNullException(nameof(source));
                return Task.FromResult<IBitmap>(new ResourceBitmap(source));
            }
        }
    }
}

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
        IDisposable ShowImage(Splat.IBitmap image, string message, int timeoutMillis = 2000);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }

    public class UserDialogsImpl : IUserDialogs
    {
        public bool IsLoading { get; private set; }

        public void ShowLoading(string title = null)
        {
            IsLoading = true;
            Host.Log("loading: " + title);
        }

        public void HideLoading()
        {
            if (!IsLoading)
                return;
            IsLoading = false;
            Host.Log("loading done");
        }

        /// <summary>
        /// The timeoutMillis argument is ignored and disposing the returned toast does nothing,
        /// whereas Acr.UserDialogs shows the image toast for that time and disposing the result
        /// dismisses it.
        /// </summary>
        public IDisposable ShowImage(Splat.IBitmap image, string message, int timeoutMillis = 2000)
        {
            Host.Log("toast: " + message + (image is Splat.ResourceBitmap bitmap ? " [" + bitmap.Source + "]" : ""));
            return new Toast();
        }

        sealed class Toast : IDisposable
        {
            public void Dispose() { }
        }
    }
}
