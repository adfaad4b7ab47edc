/*
 * Draws up to five translucent red circles on a Google map that backs a Forms CustomMap. When a
 * new element is attached, the renderer copies its five circle definitions into fields and asks
 * the native map view for its GoogleMap asynchronously. OnMapReady then adds every non-null circle
 * and moves the camera to it at zoom 10. The camera jumps for each circle in turn, so it ends on
 * the last non-null one, checked in field order circle through circle4. The fields must be filled
 * before GetMapAsync, because OnMapReady reads them.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Maps;
using Android.Graphics;
using Com.Telerik.Widget.Calendar;
using Android.Runtime;
using Android.Graphics.Drawables;
using Obroto.ExtensionMethods;
using Xamarin.Forms;
[assembly: ExportRenderer(typeof(CustomMap), typeof(Obroto.Droid.ExtensionMethods.CustomMapRenderer))]

namespace Obroto.Droid.ExtensionMethods
{
    public class CustomMapRenderer : MapRenderer, IOnMapReadyCallback
    {
        GoogleMap map;
        /// <summary>
        /// The numbering is shifted by one: circle1 through circle4 hold the element's Circle2
        /// through Circle5.
        /// </summary>
        CustomCircle circle;
        CustomCircle circle1;
        CustomCircle circle2;
        CustomCircle circle3;
        CustomCircle circle4;

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            // Nothing happens on detach, when NewElement is null; no map is requested and the
            // fields keep their old values.
            if (e.NewElement != null)
            {
                var formsMap = (CustomMap)e.NewElement;
                circle = formsMap.Circle;
                circle1 = formsMap.Circle2;
                circle2 = formsMap.Circle3;
                circle3 = formsMap.Circle4;
                circle4 = formsMap.Circle5;
                // Passing this registers the renderer as the callback, so OnMapReady runs once the
                // GoogleMap is available.
                Control.GetMapAsync(this);
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // One zoom level is shared by every camera move below.
            float ZOOM = 10f;
            map = googleMap;

            if (circle != null)
            {
                CircleOptions circleOptions = new CircleOptions();
                circleOptions.InvokeCenter(new LatLng(circle.Position.Latitude, circle.Position.Longitude));
                circleOptions.InvokeRadius(circle.Radius);
                // 0x66FF0000 is an ARGB int: alpha 0x66 (102 of 255, about 40% opaque) over pure
                // red, so the map stays visible beneath the circle.
                circleOptions.InvokeFillColor(0x66FF0000);
                circleOptions.InvokeStrokeColor(0x66FF0000);
                // With a zero stroke width no outline is drawn, so the stroke color has no visible
                // effect.
                circleOptions.InvokeStrokeWidth(0);
                map.AddCircle(circleOptions);
                // MoveCamera jumps without animation; a later non-null circle replaces this
                // position.
                CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(new LatLng(circle.Position.Latitude, circle.Position.Longitude), ZOOM);
                map.MoveCamera(cameraUpdate);
            }

            if (circle1 != null)
            {
                CircleOptions circleOptions1 = new CircleOptions();
                circleOptions1.InvokeCenter(new LatLng(circle1.Position.Latitude, circle1.Position.Longitude));
                circleOptions1.InvokeRadius(circle1.Radius);
                circleOptions1.InvokeFillColor(0x66FF0000);
                circleOptions1.InvokeStrokeColor(0x66FF0000);
                circleOptions1.InvokeStrokeWidth(0);
                map.AddCircle(circleOptions1);
                CameraUpdate cameraUpdate1 = CameraUpdateFactory.NewLatLngZoom(new LatLng(circle1.Position.Latitude, circle1.Position.Longitude), ZOOM);
                map.MoveCamera(cameraUpdate1);
            }

            if (circle2 != null)
            {
                CircleOptions circleOptions2 = new CircleOptions();
                circleOptions2.InvokeCenter(new LatLng(circle2.Position.Latitude, circle2.Position.Longitude));
                circleOptions2.InvokeRadius(circle2.Radius);
                circleOptions2.InvokeFillColor(0x66FF0000);
                circleOptions2.InvokeStrokeColor(0x66FF0000);
                circleOptions2.InvokeStrokeWidth(0);
                map.AddCircle(circleOptions2);
                CameraUpdate cameraUpdate2 = CameraUpdateFactory.NewLatLngZoom(new LatLng(circle2.Position.Latitude, circle2.Position.Longitude), ZOOM);
                map.MoveCamera(cameraUpdate2);
            }

            if (circle3 != null)
            {
                CircleOptions circleOptions3 = new CircleOptions();
                circleOptions3.InvokeCenter(new LatLng(circle3.Position.Latitude, circle3.Position.Longitude));
                circleOptions3.InvokeRadius(circle3.Radius);
                circleOptions3.InvokeFillColor(0x66FF0000);
                circleOptions3.InvokeStrokeColor(0x66FF0000);
                circleOptions3.InvokeStrokeWidth(0);
                map.AddCircle(circleOptions3);
                CameraUpdate cameraUpdate3 = CameraUpdateFactory.NewLatLngZoom(new LatLng(circle3.Position.Latitude, circle3.Position.Longitude), ZOOM);
                map.MoveCamera(cameraUpdate3);
            }

            if (circle4 != null)
            {
                CircleOptions circleOptions4 = new CircleOptions();
                circleOptions4.InvokeCenter(new LatLng(circle4.Position.Latitude, circle4.Position.Longitude));
                circleOptions4.InvokeRadius(circle4.Radius);
                circleOptions4.InvokeFillColor(0x66FF0000);
                circleOptions4.InvokeStrokeColor(0x66FF0000);
                circleOptions4.InvokeStrokeWidth(0);
                map.AddCircle(circleOptions4);
                CameraUpdate cameraUpdate4 = CameraUpdateFactory.NewLatLngZoom(new LatLng(circle4.Position.Latitude, circle4.Position.Longitude), ZOOM);
                map.MoveCamera(cameraUpdate4);
            }
        }
    }
}
