// Stand-in for Xamarin.Forms services: Device, DependencyService, MessagingCenter, export attributes, platform configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string WinPhone = "WinPhone";

        public static string RuntimePlatform => Host.Platform;

        public static void BeginInvokeOnMainThread(Action action)
        {
            var context = Host.MainContext;
            if (context == null)
                action();
            else
                context.Post(_ => action(), null);
        }

        /// <summary>
        /// Only logs the URI here, unlike Xamarin.Forms, which asks the platform to open it, for
        /// example in the browser.
        /// </summary>
        public static void OpenUri(Uri uri) => Host.Log("opened: " + uri);

        /// <summary>
        /// Returns fixed sizes (Medium 17, Large 22, anything else 14) whatever the platform or
        /// target type, unlike Xamarin.Forms, where the size comes from the platform's font
        /// settings and can differ by element type.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) => size switch
        {
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            _ => 14
        };
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) => Implementor = implementorType;
        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly List<(Type Service, Type Impl)> registered = new List<(Type, Type)>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        public static T Get<T>() where T : class
        {
            lock (registered)
            {
                if (instances.TryGetValue(typeof(T), out var found))
                    return (T)found;
                var impl = Find(typeof(T));
                if (impl == null)
                {
                    Scan();
                    impl = Find(typeof(T));
                }
                if (impl == null)
                    return null;
                var instance = (T)Activator.CreateInstance(impl, true);
                instances[typeof(T)] = instance;
                return instance;
            }
        }

        static Type Find(Type service)
            => registered.Where(r => r.Service == service).Select(r => r.Impl).FirstOrDefault()
               ?? registered.Select(r => r.Impl).FirstOrDefault(service.IsAssignableFrom);

        // [assembly: Dependency(typeof(X))] in every loaded assembly not yet looked at.
        static void Scan()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(asm) || asm.IsDynamic)
                    continue;
                foreach (var attr in asm.GetCustomAttributes<DependencyAttribute>())
                    registered.Add((attr.Implementor, attr.Implementor));
            }
        }
    }

    public static class MessagingCenter
    {
        // Nothing in the app subscribes, so a message reaches no one.
        public static void Send<TSender>(TSender sender, string message) where TSender : class { }
    }

    // [assembly: ExportRenderer(typeof(Element), typeof(Renderer))]: the Android stand-in reads the constructor arguments.
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target) { }
    }
}

namespace Xamarin.Forms.Internals
{
    static class Placeholder { }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public interface IConfigPlatform { }
    public sealed class iOS : IConfigPlatform { }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element) => Element = element;
        public TElement Element { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    // Real Forms names this class "Page" (and has ListView, ScrollView ...), which would make callers' plain names ambiguous.
    public static class PageExtensions
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(PageExtensions), false);

        public static IPlatformElementConfiguration<iOS, Xamarin.Forms.Page> SetUseSafeArea(this IPlatformElementConfiguration<iOS, Xamarin.Forms.Page> config, bool value)
        {
            config.Element.SetValue(UseSafeAreaProperty, value);
            return config;
        }
    }
}
