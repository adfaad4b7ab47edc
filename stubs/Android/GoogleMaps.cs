// Stand-in for Google Play services Maps (Android.Gms.Maps): a map that keeps the circles added to it and its camera.
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps.Model
{
    public class LatLng
    {
        public LatLng(double lat, double lng) { Latitude = lat; Longitude = lng; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => Latitude.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
    }

    public class CircleOptions
    {
        public LatLng Center { get; private set; }
        public double Radius { get; private set; }
        public int FillColor { get; private set; }
        public int StrokeColor { get; private set; }
        public float StrokeWidth { get; private set; }
        public CircleOptions InvokeCenter(LatLng center) { Center = center; return this; }
        public CircleOptions InvokeRadius(double radius) { Radius = radius; return this; }
        public CircleOptions InvokeFillColor(int color) { FillColor = color; return this; }
        public CircleOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
        public CircleOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
    }

    public class Circle
    {
        internal Circle(CircleOptions options) { Options = options; }
        public CircleOptions Options { get; }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class CameraUpdate
    {
        internal CameraUpdate(LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }

    public class GoogleMap
    {
        public List<Circle> Circles { get; } = new List<Circle>();
        public CameraUpdate Camera { get; private set; }

        public Circle AddCircle(CircleOptions options)
        {
            var circle = new Circle(options);
            Circles.Add(circle);
            return circle;
        }

        public void MoveCamera(CameraUpdate update) => Camera = update;
    }

    public class MapView : Android.Views.View
    {
        public MapView(Android.Content.Context context) : base(context) { }

        public GoogleMap Map { get; } = new GoogleMap();

        // The map is ready at once here (no tiles to load); the callback gets the one map of this view.
        public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(Map);
    }
}
