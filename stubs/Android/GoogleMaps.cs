// Stand-in for Google Play services Maps (Android.Gms.Maps): a map that keeps the circles and markers added to it and its camera.
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps.Model
{
    public class LatLng
    {
        /// <summary>
        /// Stores latitude and longitude exactly as given, unlike the real LatLng, which clamps
        /// latitude to -90..90 and wraps longitude into -180..180.
        /// </summary>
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
        public CircleOptions InvokeCenter(LatLng center) { Center = center; return this; }
        public CircleOptions InvokeRadius(double radius) { Radius = radius; return this; }
        public CircleOptions InvokeFillColor(int color) { FillColor = color; return this; }
        /// <summary>
        /// The stroke colour and width are dropped here, while the real CircleOptions keeps them
        /// for drawing the outline.
        /// </summary>
        public CircleOptions InvokeStrokeColor(int color) => this;
        public CircleOptions InvokeStrokeWidth(float width) => this;
    }

    public class MarkerOptions
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
    }

    public class LatLngBounds
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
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
        internal CameraUpdate(LatLngBounds bounds) : this(bounds.Center, 0) { Bounds = bounds; }
        public LatLng Target { get; }
        public float Zoom { get; }
        public LatLngBounds Bounds { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
        /// <summary>
        /// Padding is ignored and the zoom is left at 0, whereas the real factory picks the zoom
        /// that fits the bounds inside the padded view.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(bounds);
    }

    public class GoogleMap
    {
        public List<Circle> Circles { get; } = new List<Circle>();
        public List<MarkerOptions> Markers { get; } = new List<MarkerOptions>();
        public CameraUpdate Camera { get; private set; }

        public Circle AddCircle(CircleOptions options)
        {
            var circle = new Circle(options);
            Circles.Add(circle);
            return circle;
        }

        public void MoveCamera(CameraUpdate update) => Camera = update;

        public MarkerOptions AddMarker(MarkerOptions options)
        {
            Markers.Add(options);
            return options;
        }
    }

    public class MapView : Android.Views.View
    {
        public MapView(Android.Content.Context context) : base(context) { }

        public GoogleMap Map { get; } = new GoogleMap();

        // The map is ready at once here (no tiles to load); the callback gets the one map of this view.
        public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(Map);
    }
}
