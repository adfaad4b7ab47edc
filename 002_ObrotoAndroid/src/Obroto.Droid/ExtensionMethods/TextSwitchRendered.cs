/*
 * Renders a TextSwitch as a native Android switch and tints its track with the element's
 * SwitchOnColor or SwitchOffColor. The color is chosen from the switch's checked state when the
 * element is first attached. Nothing in this class reapplies the tint afterwards.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Obroto.ExtensionMethods;
[assembly: ExportRenderer(typeof(TextSwitch), typeof(Obroto.Droid.ExtensionMethods.TextSwitchRendered))]
namespace Obroto.Droid.ExtensionMethods
{
    public class TextSwitchRendered : SwitchRenderer
    {
        Obroto.ExtensionMethods.TextSwitch view;

        public TextSwitchRendered(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            // Returns early when an old element is being replaced or the element is being
            // detached, so the tint is applied only on a fresh attach.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }
            view = (Obroto.ExtensionMethods.TextSwitch)Element;

            // The tint step runs only on Jelly Bean or later.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.JellyBean)
            {

                if (Control != null)
                {
                    if (Control.Checked)
                    {
                        // SrcAtop keeps the track drawable's shape and alpha but replaces its
                        // pixels with the given color.
                        Control.TrackDrawable.SetColorFilter(view.SwitchOnColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                    }
                    else
                    {
                        Control.TrackDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                    }

                }
            }
        }

    }


}
