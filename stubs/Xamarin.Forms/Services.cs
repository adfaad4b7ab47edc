// Stand-in for Xamarin.Forms services: Device, DependencyService, MessagingCenter, export attributes, platform configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string WinPhone = "WinPhone";
        public const string UWP = "UWP";

        public static string RuntimePlatform => Host.Platform;
        public static TargetPlatform OS => Enum.TryParse<TargetPlatform>(Host.Platform, out var p) ? p : TargetPlatform.Other;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

        public static void BeginInvokeOnMainThread(Action action)
        {
            var context = Host.MainContext;
            if (context == null)
                action();
            else
                context.Post(_ => action(), null);
        }

        // Calls `callback` every `interval` on the main context while it returns true.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public static void OpenUri(Uri uri) => Host.Log("opened: " + uri);

        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes = false) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            _ => 14
        };

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

        public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null)
        {
            var action = RuntimePlatform == Device.Android ? Android : RuntimePlatform == Device.iOS ? iOS : WinPhone;
            (action ?? Default)?.Invoke();
        }

        public static T OnPlatform<T>(T iOS, T Android, T WinPhone) => RuntimePlatform == Device.Android ? Android : RuntimePlatform == Device.iOS ? iOS : WinPhone;
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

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

        public static void Register<T>() where T : class => Add(typeof(T), typeof(T));
        public static void Register<T, TImpl>() where T : class where TImpl : class, T => Add(typeof(T), typeof(TImpl));

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (registered)
                instances[typeof(T)] = instance;
        }

        static void Add(Type service, Type impl)
        {
            lock (registered)
            {
                registered.Insert(0, (service, impl));
                instances.Remove(service);
            }
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (registered)
            {
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && instances.TryGetValue(typeof(T), out var found))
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
                if (fetchTarget == DependencyFetchTarget.GlobalInstance)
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
        sealed class Subscription
        {
            public WeakReference Subscriber;
            public string Message;
            public Type Sender, Args;
            public object Source;
            public Action<object, object> Callback;
        }

        static readonly List<Subscription> subscriptions = new List<Subscription>();

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));

        public static void Send<TSender>(TSender sender, string message) where TSender : class => Send(sender, message, typeof(TSender), null, null);
        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class => Send(sender, message, typeof(TSender), typeof(TArgs), args);

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class => Remove(subscriber, message, typeof(TSender), null);
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class => Remove(subscriber, message, typeof(TSender), typeof(TArgs));

        static void Add(object subscriber, string message, Type sender, Type args, object source, Action<object, object> callback)
        {
            lock (subscriptions)
                subscriptions.Add(new Subscription { Subscriber = new WeakReference(subscriber), Message = message, Sender = sender, Args = args, Source = source, Callback = callback });
        }

        static void Send(object sender, string message, Type senderType, Type argsType, object args)
        {
            List<Subscription> targets;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.Subscriber.IsAlive);
                targets = subscriptions.Where(s => s.Message == message && s.Sender.IsAssignableFrom(senderType) && s.Args == argsType
                                                   && (s.Source == null || s.Source == sender)).ToList();
            }
            foreach (var s in targets)
                s.Callback(sender, args);
        }

        static void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Subscriber.Target == subscriber && s.Message == message && s.Sender == sender && s.Args == args);
        }
    }

    // [assembly: ExportRenderer(typeof(Element), typeof(Renderer))]: stored; the Android stand-in reads them.
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
        public Type Handler { get; }
        public Type Target { get; }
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

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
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
