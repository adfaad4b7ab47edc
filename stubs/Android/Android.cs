// Stand-in for the Android (Mono.Android) members the head calls: application and activity lifecycle, context services,
// intents, colours and the few views the renderers touch.
using System;
using System.Collections.Generic;
using Android.OS;
using Xamarin.Forms.StandIn;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer }

    public static class ResourceIdManager
    {
        // The ids of Resource.designer.cs are final here (no library resources to renumber).
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { JellyBean = 16, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always P (28) in this stub, unlike Android, where it gives the device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }

    public class NetworkInfo
    {
        /// <summary>
        /// Always true here, and ActiveNetworkInfo is never null, unlike Android, where a missing
        /// network gives null or false.
        /// </summary>
        public bool IsConnected => true;
    }

    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";
        static readonly Android.Net.ConnectivityManager connectivity = new Android.Net.ConnectivityManager();

        /// <summary>
        /// Any other service name gives null in this stub, whereas Android returns the matching
        /// system service.
        /// </summary>
        public object GetSystemService(string name) => name == ConnectivityService ? connectivity : null;

        // The phone's own apps answer the intents: the dialler shows the number it was given.
        public virtual void StartActivity(Intent intent)
        {
            // Other intents are ignored here, whereas Android would start the matching activity.
            if (intent.Action == Intent.ActionDial)
            {
                Host.Log("dialled: " + intent.Data.ToString().Replace("tel:", ""));
            }
        }
    }

    public class Intent
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public string Action { get; }
        public Android.Net.Uri Data { get; }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.Runtime;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        internal static readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public Application(IntPtr javaReference, JniHandleOwnership transfer) { Context = this; }

        public static Context Context { get; private set; }

        public virtual void OnCreate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : Context
    {
        // What Android does to start an activity: the lifecycle callbacks hear of it, its OnCreate runs, then it is started and resumed.
        internal void PerformCreate(Bundle savedInstanceState)
        {
            foreach (var callback in Application.Callbacks)
            {
                callback.OnActivityCreated(this, savedInstanceState);
            }
            OnCreate(savedInstanceState);
            foreach (var callback in Application.Callbacks)
            {
                callback.OnActivityStarted(this);
                callback.OnActivityResumed(this);
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(255, r, g, b) { }
        public Color(int a, int r, int g, int b) : this(a << 24 | r << 16 | g << 8 | b) { }
        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Transparent => new Color(0);
        public static Color DarkGray => new Color(169, 169, 169);
        public static explicit operator int(Color c) => c.argb;
        public override string ToString() => "#" + argb.ToString("X8");
    }

    public class Canvas { }

    public class Paint
    {
        public Color Color { get; set; }
    }

    public class PorterDuff
    {
        public enum Mode { SrcAtop }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public Android.Graphics.Color? ColorFilter { get; private set; }
        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) => ColorFilter = color;
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Android.Content.Context context) { }
        /// <summary>
        /// Does nothing in this stub, unlike Android, which sets the view's background.
        /// </summary>
        public virtual void SetBackgroundColor(Android.Graphics.Color color) { }
    }
}

namespace Android.Widget
{
    public class Switch : Android.Views.View
    {
        public Switch(Android.Content.Context context) : base(context) { }
        public bool Checked { get; set; }
        public Android.Graphics.Drawables.Drawable TrackDrawable { get; } = new Android.Graphics.Drawables.Drawable();
    }
}
