// Stand-in for Xamarin.Forms on Android (Xamarin.Forms.Platform.Android, Xamarin.Forms.Maps.Android and Telerik's
// InputRenderer.Android): Forms.Init, the activity that loads the app, and the renderers, which are created for the
// elements of each shown page that have a registered renderer and handed their element, as Forms on Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Com.Telerik.Widget.Calendar;
using Telerik.XamarinForms.Input;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.StandIn;
using Android.Gms.Maps.Model;

// The Forms maps renderer of Xamarin.Forms.Maps.Android, registered as that assembly does.
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Maps.Map), typeof(Xamarin.Forms.Maps.Android.MapRenderer))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal static Context Context { get; private set; }

        /// <summary>
        /// This stub only records the activity and reads the renderer registrations. Forms.Init in
        /// Xamarin.Forms also sets up the platform services that Forms needs.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Renderers.Register();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// This stub only creates renderers for MainPage and its children. In Xamarin.Forms,
        /// LoadApplication also builds the activity's content view and shows the page in it.
        /// </summary>
        protected void LoadApplication(Application application) => Renderers.Render(application.MainPage);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    interface IRenderer
    {
        void SetElement(Element element);
        string Describe();
    }

    // Finds the [assembly: ExportRenderer] registrations and gives each element that has one its renderer, once.
    static class Renderers
    {
        static readonly Dictionary<Type, Type> registered = new Dictionary<Type, Type>();
        static readonly ConditionalWeakTable<Element, IRenderer> made = new ConditionalWeakTable<Element, IRenderer>();
        static readonly ConditionalWeakTable<Element, object> watched = new ConditionalWeakTable<Element, object>();
        static bool listening;

        internal static void Register()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var a in assembly.GetCustomAttributesData().Where(a => a.AttributeType == typeof(ExportRendererAttribute)))
                {
                    registered[(Type)a.ConstructorArguments[0].Value] = (Type)a.ConstructorArguments[1].Value;
                }
            }
            if (!listening)
            {
                listening = true;
                Host.PageShown += page => Render(page);
            }
        }

        internal static void Render(Element element)
        {
            if (element == null)
            {
                return;
            }
            For(element);
            if (watched.TryAdd(element, null))
            {
                element.ChildAdded += (s, e) => Render(e.Element);
            }
            foreach (var child in element.LogicalChildren)
            {
                Render(child);
            }
        }

        internal static IRenderer For(Element element)
        {
            if (made.TryGetValue(element, out var renderer))
            {
                return renderer;
            }
            var type = element.GetType();
            while (type != null && !registered.ContainsKey(type))
            {
                type = type.BaseType;
            }
            if (type == null)
            {
                return null;
            }
            var rendererType = registered[type];
            renderer = (IRenderer)(rendererType.GetConstructor(new[] { typeof(Context) }) != null
                ? Activator.CreateInstance(rendererType, Forms.Context)
                : Activator.CreateInstance(rendererType));
            made.Add(element, renderer);
            renderer.SetElement(element);
            return renderer;
        }
    }

    /// <summary>
    /// In Xamarin.Forms a ViewRenderer is itself an Android view group that holds Control. In this
    /// stub it is a plain object that Renderers keeps for each element.
    /// </summary>
    public abstract class ViewRenderer<TView, TNativeView> : IRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer() : this(Forms.Context) { }

        protected ViewRenderer(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) => Control = control;

        /// <summary>
        /// This is the only change hook in this stub. Xamarin.Forms also has
        /// OnElementPropertyChanged and an ElementChanged event, so the renderers here subscribe to
        /// the element's PropertyChanged themselves.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        void IRenderer.SetElement(Element element)
        {
            var old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        string IRenderer.Describe() => Control == null ? null : Describe();

        internal virtual string Describe() => null;
    }

    public class SwitchRenderer : ViewRenderer<Switch, global::Android.Widget.Switch>
    {
        public SwitchRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                SetNativeControl(new global::Android.Widget.Switch(Context) { Checked = e.NewElement.IsToggled });
                e.NewElement.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == nameof(Switch.IsToggled) && s == Element)
                    {
                        Control.Checked = Element.IsToggled;
                    }
                };
            }
        }

        internal override string Describe() => Control.TrackDrawable.ColorFilter is var c && c != null ? "  track " + c : null;
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color(Channel(self.A), Channel(self.R), Channel(self.G), Channel(self.B));

        static int Channel(double value) => (int)Math.Round(Math.Clamp(value, 0, 1) * 255);
    }

    public static class ContextExtensions
    {
        // The stand-in screen has density 1 (mdpi): one dp is one pixel.
        public static float ToPixels(this Context self, double dp) => (float)dp;
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        // Google Play services' map set-up: the phone's maps need none.
        public static void Init(Activity activity, Bundle bundle) { }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new MapView(Context));
                // As Forms does once the Google map is ready: a marker per pin, the camera on the region last asked for.
                AddMarkers(e.NewElement.Pins);
                MoveCamera(e.NewElement.LastMoveToRegion);
                ((System.Collections.Specialized.INotifyCollectionChanged)e.NewElement.Pins).CollectionChanged += (s, a) => AddMarkers(a.NewItems?.Cast<Pin>());
                e.NewElement.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == nameof(Map.VisibleRegion) && s == Element)
                    {
                        MoveCamera(Element.LastMoveToRegion);
                    }
                };
            }
        }

        void AddMarkers(IEnumerable<Pin> pins)
        {
            foreach (var pin in pins ?? Enumerable.Empty<Pin>())
            {
                Control.Map.AddMarker(new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label).SetSnippet(pin.Address));
            }
        }

        void MoveCamera(MapSpan span)
        {
            if (span != null)
            {
                var c = span.Center;
                Control.Map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(new LatLng(c.Latitude - span.LatitudeDegrees / 2, c.Longitude - span.LongitudeDegrees / 2),
                    new LatLng(c.Latitude + span.LatitudeDegrees / 2, c.Longitude + span.LongitudeDegrees / 2)), 0));
            }
        }

        internal override string Describe()
        {
            var map = Control.Map;
            var lines = map.Circles.Select(c => "  circle at " + c.Options.Center + " radius " + Math.Round(c.Options.Radius) + " m fill " + new global::Android.Graphics.Color(c.Options.FillColor))
                .Concat(map.Markers.Select(m => "  pin " + m.Title + " at " + m.Position + (string.IsNullOrEmpty(m.Snippet) ? "" : " — " + m.Snippet.Replace("\n", ", "))));
            if (map.Camera != null)
            {
                lines = lines.Append("  camera at " + map.Camera.Target + (map.Camera.Bounds == null ? " zoom " + map.Camera.Zoom : " showing " + map.Camera.Bounds.Southwest + " to " + map.Camera.Bounds.Northeast));
            }
            return lines.Any() ? string.Join("\n", lines) : null;
        }
    }
}

namespace Telerik.XamarinForms.InputRenderer.Android
{
    public class CalendarRenderer : ViewRenderer<RadCalendar, RadCalendarView>
    {
        // The native calendar shows the view mode that the Forms calendar was last given.
        CalendarViewMode? viewMode;

        protected override void OnElementChanged(ElementChangedEventArgs<RadCalendar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
            {
                return;
            }
            SetNativeControl(new RadCalendarView(Context));
            e.NewElement.PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == nameof(RadCalendar.ViewMode) && s == Element)
                {
                    TrySetViewMode(Element.ViewMode, false);
                }
            };
            TrySetViewMode(e.NewElement.ViewMode, false);
        }

        public virtual bool TrySetViewMode(CalendarViewMode view, bool isAnimated)
        {
            viewMode = view;
            return Control != null;
        }

        internal override string Describe()
        {
            var a = Control.Adapter;
            var day = Control.DayView.DayEventsViewStyle;
            string C(int argb) => new global::Android.Graphics.Color(argb).ToString();
            return "  calendar " + viewMode + " view: dates " + C(a.DateCellBackgroundColor) + " text " + C(a.DateTextColor) + "/" + C(a.DisabledDateTextColor)
                + " size " + a.DateTextSize + "; today " + C(a.TodayCellBackgroundColor) + " border " + C(a.TodayCellBorderColor)
                + "; selected " + C(a.SelectedCellBackgroundColor) + " text " + C(a.SelectedCellTextColor) + "; day names " + C(a.DayNameBackgroundColor)
                + (a.CapitalizeDayNames ? " capitalised" : "") + "; grid lines " + (Control.ShowGridLines ? "on" : "off") + ", title " + (Control.ShowTitle ? "on" : "off")
                + "; day view " + TimeSpan.FromMilliseconds(day.StartTime).ToString(@"hh\:mm") + "-" + TimeSpan.FromMilliseconds(day.EndTime).ToString(@"hh\:mm")
                + "\n  shows " + Element.DisplayDate.ToString("MM/dd/yyyy") + ", selected " + Element.SelectedDate?.ToString("MM/dd/yyyy") + "; appointments "
                + string.Join(", ", (Element.AppointmentsSource?.OfType<IAppointment>() ?? Enumerable.Empty<IAppointment>())
                    .GroupBy(x => x.StartDate.Date).OrderBy(g => g.Key).Select(g => g.Key.ToString("MM/dd") + " (" + g.Count() + ")"));
        }
    }
}

namespace Android.StandIn
{
    // What the phone (the host) calls on the Android side.
    public static class AndroidHost
    {
        // Starts the app as Android does: the [Application] class and its OnCreate, then the main launcher activity's OnCreate.
        public static Activity Launch(Assembly head)
        {
            Application.Callbacks.Clear();
            var types = head.GetTypes();
            var application = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute)));
            if (application != null)
            {
                ((Application)Activator.CreateInstance(application, IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)).OnCreate();
            }
            var activity = (Activity)Activator.CreateInstance(types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            activity.PerformCreate(null);
            return activity;
        }

        // Lines showing what the element's renderer produced (map circles, calendar colours, switch track colour), or null.
        // An element that got no renderer yet (added to the shown page in a way that raised no ChildAdded) gets it here.
        public static string Describe(Xamarin.Forms.Element element) => Renderers.For(element)?.Describe();
    }
}
