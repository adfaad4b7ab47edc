// Stand-in for Xamarin.Forms bindings: Binding, modes, dotted paths followed through PropertyChanged, converters, value conversion.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// There is no OneTime member, unlike Xamarin.Forms, where OneTime reads the source once and
    /// ignores later changes.
    /// </summary>
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
    }

    /// <summary>
    /// There is no ConverterParameter, FallbackValue or TargetNullValue here, unlike the
    /// Xamarin.Forms binding classes, so Apply and TargetChanged always hand the converter null as
    /// its parameter.
    /// </summary>
    public sealed class Binding : BindingBase
    {
        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object Source { get; set; }
    }

    // A binding Source given as {x:Reference name}, found when the binding is applied (the element may be declared later).
    sealed class ReferenceSource
    {
        readonly Func<object> find;
        public ReferenceSource(Func<object> find) => this.find = find;
        public object Resolve() => find();
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path)
            => self.SetBinding(targetProperty, new Binding(path));
    }

    // One applied binding: follows Path from the source (Binding.Source or the target's BindingContext), level by level.
    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        internal readonly Binding Binding;
        readonly string[] parts;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object leaf;
        bool writing, applying, detached;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            Binding = binding;
            var path = (binding.Path ?? "").Trim();
            parts = path.Length == 0 || path == "." ? Array.Empty<string>() : path.Split('.').Select(p => p.Trim()).ToArray();
            if (property.Clr != null && target is INotifyPropertyChanged npc)
                npc.PropertyChanged += TargetPropertyChanged;
        }

        internal BindingMode Mode => Binding.Mode == BindingMode.Default ? property.DefaultBindingMode : Binding.Mode;

        void TargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == property.PropertyName)
                TargetChanged();
        }

        public void Detach()
        {
            detached = true;
            Unsubscribe();
            if (property.Clr != null && target is INotifyPropertyChanged npc)
                npc.PropertyChanged -= TargetPropertyChanged;
        }

        void Unsubscribe()
        {
            foreach (var (o, h) in subscriptions)
                o.PropertyChanged -= h;
            subscriptions.Clear();
        }

        object Source => Binding.Source is ReferenceSource r ? r.Resolve() : Binding.Source ?? target.BindingContext;

        public void Apply()
        {
            if (detached || writing)
                return;
            Unsubscribe();
            leaf = null;
            var obj = Source;
            if (obj == null && Binding.Source == null)
                return;
            var mode = Mode;
            for (int i = 0; i < parts.Length && obj != null; i++)
            {
                if (i == parts.Length - 1)
                    leaf = obj;
                if (obj is INotifyPropertyChanged npc)
                {
                    var name = parts[i];
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || name.StartsWith(e.PropertyName + "["))
                            Apply();
                    };
                    npc.PropertyChanged += h;
                    subscriptions.Add((npc, h));
                }
                obj = ReadMember(obj, parts[i]);
            }
            if (mode == BindingMode.OneWayToSource)
            {
                TargetChanged();
                return;
            }
            object value = obj;
            if (Binding.Converter != null)
                value = Binding.Converter.Convert(value, property.ReturnType, null, CultureInfo.CurrentUICulture);
            if (Binding.StringFormat != null && value != null)
                value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
            if (value == null && property.ReturnType.IsValueType && Nullable.GetUnderlyingType(property.ReturnType) == null)
                value = property.DefaultValue;
            applying = true;
            try
            {
                target.SetValueCore(property, value, BindableObject.Origin.Binding);
            }
            finally
            {
                applying = false;
            }
        }

        // The target changed (set by the person or code): write back for TwoWay / OneWayToSource.
        public void TargetChanged()
        {
            var mode = Mode;
            if (detached || writing || applying || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource))
                return;
            if (parts.Length == 0 || leaf == null)
                return;
            var name = parts[parts.Length - 1];
            var prop = BindableProperty.ClrProperty(leaf.GetType(), name);
            if (prop == null || !prop.CanWrite)
                return;
            object value = target.GetValue(property);
            if (Binding.Converter != null)
                value = Binding.Converter.ConvertBack(value, prop.PropertyType, null, CultureInfo.CurrentUICulture);
            if (!ValueConverter.TryConvert(value, prop.PropertyType, out var converted))
                return;
            writing = true;
            try
            {
                prop.SetValue(leaf, converted);
            }
            finally
            {
                writing = false;
            }
        }

        internal static object ReadMember(object obj, string name)
        {
            int bracket = name.IndexOf('[');
            if (bracket >= 0)
            {
                var index = name.Substring(bracket + 1).TrimEnd(']');
                if (bracket > 0)
                    obj = ReadMember(obj, name.Substring(0, bracket));
                // Only an IList with an integer index and an IDictionary with the text key are
                // handled, and any other indexed object gives null, whereas Xamarin.Forms calls
                // the type's own indexer.
                if (obj is IList list && int.TryParse(index, out var i))
                    return i >= 0 && i < list.Count ? list[i] : null;
                if (obj is IDictionary dict)
                    return dict.Contains(index) ? dict[index] : null;
                return null;
            }
            var p = BindableProperty.ClrProperty(obj.GetType(), name);
            if (p != null && p.CanRead)
                return p.GetValue(obj);
            // Public instance fields are read as a fallback, unlike Xamarin.Forms, whose bindings
            // resolve only properties.
            var f = obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            return f?.GetValue(obj);
        }
    }

    // Conversions used by bindings, styles and the XAML loader.
    static class ValueConverter
    {
        public static bool TryConvert(object value, Type to, out object result)
        {
            result = value;
            if (to == typeof(object) || to.IsInstanceOfType(value))
                return true;
            if (value == null)
            {
                result = to.IsValueType && Nullable.GetUnderlyingType(to) == null ? Activator.CreateInstance(to) : null;
                return true;
            }
            var under = Nullable.GetUnderlyingType(to);
            if (under != null)
                return TryConvert(value, under, out result);
            try
            {
                if (to == typeof(string))
                {
                    result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
                    return true;
                }
                if (Implicit(value.GetType(), to) is MethodInfo op)
                {
                    result = op.Invoke(null, new[] { value });
                    return true;
                }
                if (value is string s)
                {
                    result = FromString(s, to);
                    return true;
                }
                if (to == typeof(bool) && value is IConvertible && !(value is string))
                {
                    result = System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
                    return true;
                }
                if (to.IsEnum && value is IConvertible)
                {
                    result = Enum.ToObject(to, value);
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to))
                {
                    result = System.Convert.ChangeType(value, to, CultureInfo.CurrentCulture);
                    return true;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
            }
            result = null;
            return false;
        }

        static readonly Dictionary<(Type, Type), MethodInfo> implicits = new Dictionary<(Type, Type), MethodInfo>();

        static MethodInfo Implicit(Type from, Type to)
        {
            lock (implicits)
            {
                if (implicits.TryGetValue((from, to), out var m))
                    return m;
                m = new[] { from, to }.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .FirstOrDefault(x => x.Name == "op_Implicit" && x.ReturnType == to && x.GetParameters()[0].ParameterType.IsAssignableFrom(from));
                if (m == null && from.BaseType != null && from.BaseType != typeof(object))
                    m = Implicit(from.BaseType, to);
                return implicits[(from, to)] = m;
            }
        }

        public static object FromString(string s, Type to)
        {
            var under = Nullable.GetUnderlyingType(to);
            if (under != null)
                return string.IsNullOrEmpty(s) ? null : FromString(s, under);
            var t = s.Trim();
            if (to == typeof(string) || to == typeof(object))
                return s;
            if (to == typeof(bool))
                return bool.Parse(t);
            if (to.IsEnum)
                return Enum.Parse(to, t.Replace("|", ","), true);
            if (to == typeof(double) && Enum.TryParse<NamedSize>(t, true, out var named) && !double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                return Device.GetNamedSize(named, typeof(Label));
            if (to == typeof(Color))
                return Color.Parse(t);
            if (to == typeof(Thickness))
                return Thickness.Parse(t);
            if (to == typeof(GridLength))
                return GridLength.Parse(t);
            if (to == typeof(DateTime))
                return DateTime.Parse(t, CultureInfo.InvariantCulture);
            if (to.IsAssignableFrom(typeof(List<string>)))
                return t.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (Implicit(typeof(string), to) is MethodInfo op)
                return op.Invoke(null, new object[] { s });
            var member = to.GetField(t, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null)
                ?? to.GetProperty(t, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null);
            if (member != null && to.IsInstanceOfType(member))
                return member;
            if (typeof(IConvertible).IsAssignableFrom(to))
                return System.Convert.ChangeType(t, to, CultureInfo.InvariantCulture);
            throw new FormatException($"Cannot convert \"{s}\" to {to.Name}");
        }
    }
}
