/*
 * Keeps in CurrentContextActivity the activity most recently created, started or resumed, which
 * the services use to open the chat, the dialler and the like. It registers itself for activity
 * lifecycle callbacks in OnCreate. Until the first activity is created the property is null.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Obroto.Droid
{
    /// <summary>
    /// The Android application: keeps the activity in front (CurrentContextActivity) for the renderers and services.
    /// </summary>
    [Application]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        public static Activity CurrentContextActivity { get; private set; }

        /// <summary>
        /// Xamarin.Android needs this (IntPtr, JniHandleOwnership) constructor to create the
        /// managed [Application] class for its Java counterpart.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CurrentContextActivity = activity;
        }

        public void OnActivityStarted(Activity activity)
        {
            CurrentContextActivity = activity;
        }

        public void OnActivityResumed(Activity activity)
        {
            CurrentContextActivity = activity;
        }

        /// <summary>
        /// The property keeps its last activity through pause, stop and destroy.
        /// </summary>
        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }
    }
}
