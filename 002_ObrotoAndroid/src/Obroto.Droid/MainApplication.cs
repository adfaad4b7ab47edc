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
    }
}
