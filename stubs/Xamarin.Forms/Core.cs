// Stand-in for Xamarin.Forms core: BindableProperty, BindableObject (values, bindings, styles), Element tree and name scopes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal BindingPropertyChangedDelegate Changed;
        internal CoerceValueDelegate Coerce;
        internal PropertyInfo Clr;   // set for the stand-in property of a plain CLR property (bound or styled, not bindable)

        BindableProperty(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode)
        {
            // Nothing checks the arguments for null: a null returnType fails with
            // NullReferenceException below, where Forms throws ArgumentNullException for a null
            // name, return type or declaring type.
            PropertyName = name;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            // A default value of another type is converted when ValueConverter manages it and
            // otherwise kept as given, where Forms's Create throws ArgumentException for a default
            // that does not match the return type.
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue) && ValueConverter.TryConvert(defaultValue, returnType, out var d))
                defaultValue = d;
            DefaultValue = defaultValue;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null, CoerceValueDelegate coerceValue = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode)
            {
                Changed = propertyChanged, Coerce = coerceValue
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
            => Create(propertyName, returnType, declaringType, defaultValue);

        public override string ToString() => DeclaringType?.Name + "." + PropertyName;

        static readonly Dictionary<(Type, string), BindableProperty> found = new Dictionary<(Type, string), BindableProperty>();

        // The bindable property `name` of `type` (its static XxxProperty field), else a stand-in for its public CLR property.
        internal static BindableProperty Find(Type type, string name, bool allowClr = true)
        {
            lock (found)
            {
                if (found.TryGetValue((type, name), out var bp))
                    return bp != null && (bp.Clr == null || allowClr) ? bp : null;
                var field = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                if (field == null)
                    for (var t = type.BaseType; t != null && field == null; t = t.BaseType)
                        field = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                bp = field?.GetValue(null) as BindableProperty;
                if (bp == null)
                {
                    var prop = ClrProperty(type, name);
                    if (prop != null)
                        bp = new BindableProperty(name, prop.PropertyType, prop.DeclaringType, null, BindingMode.OneWay) { Clr = prop };
                }
                found[(type, name)] = bp;
                return bp != null && (bp.Clr == null || allowClr) ? bp : null;
            }
        }

        // Most derived public instance property named `name` (copes with `new` re-declarations).
        internal static PropertyInfo ClrProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
                if (p != null)
                    return p;
            }
            if (type.IsInterface)
                foreach (var i in type.GetInterfaces())
                    if (i.GetProperty(name) is PropertyInfo p)
                        return p;
            return null;
        }
    }

    // Shorthand used by the stand-in's own classes: BP.Make<Owner, T>("Name", default, mode, (owner, old, new) => ...).
    static class BP
    {
        internal static BindableProperty Make<TOwner, T>(string name, T defaultValue = default, BindingMode mode = BindingMode.OneWay,
            Action<TOwner, T, T> changed = null, Func<TOwner, T, T> coerce = null) where TOwner : BindableObject
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, mode,
                propertyChanged: changed == null ? null : (b, o, n) => changed((TOwner)b, o is T ot ? ot : default, n is T nt ? nt : default),
                coerceValue: coerce == null ? null : (b, v) => coerce((TOwner)b, v is T vt ? vt : default));
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null);

        internal enum Origin { Local, Binding, Style }

        sealed class Slot
        {
            public object Value;
            public bool HasValue;
            public bool Local;
            public BindingExpression Binding;
        }

        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        bool contextIsExplicit;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (property.Clr != null)
                return property.Clr.GetValue(this);
            if (slots.TryGetValue(property, out var slot) && slot.HasValue)
                return slot.Value;
            return property.DefaultValue;
        }

        // A value set from code replaces a OneWay binding of the property, as in Forms.
        public void SetValue(BindableProperty property, object value)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Binding?.Mode == BindingMode.OneWay)
                RemoveBinding(property);
            SetValueCore(property, value, Origin.Local);
        }

        internal void SetValueCore(BindableProperty property, object value, Origin origin)
        {
            if (property == BindingContextProperty && origin == Origin.Local)
                contextIsExplicit = true;
            if (!ValueConverter.TryConvert(value, property.ReturnType, out var converted))
            {
                if (origin == Origin.Binding)
                    return;
                throw new ArgumentException($"Value of type {value?.GetType().Name} does not fit {property}");
            }
            value = converted;
            if (property.Clr != null)
            {
                if (property.Clr.CanWrite && !Equals(property.Clr.GetValue(this), value))
                    property.Clr.SetValue(this, value);
                return;
            }
            if (property.Coerce != null)
                value = property.Coerce(this, value);
            slots.TryGetValue(property, out var slot);
            if (origin == Origin.Style && slot != null && slot.Local)
                return;
            var old = GetValue(property);
            slot ??= slots[property] = new Slot();
            if (origin != Origin.Style)
                slot.Local = true;
            if (slot.HasValue && Equals(old, value))
                return;
            var changed = !Equals(old, value);
            slot.Value = value;
            slot.HasValue = true;
            if (changed)
                Notify(property, old, value);
            if (origin != Origin.Binding)
                slot.Binding?.TargetChanged();
        }

        void Notify(BindableProperty property, object old, object value)
        {
            // Only PropertyChanged is raised here, where Forms also raises PropertyChanging before
            // a value changes; this stub has no PropertyChanging at all.
            if (property == BindingContextProperty)
            {
                ApplyBindings();
                OnBindingContextChanged();
            }
            OnPropertyChanged(property.PropertyName);
            property.Changed?.Invoke(this, old, value);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null)
                throw new ArgumentNullException(nameof(targetProperty));
            RemoveBinding(targetProperty);
            if (!slots.TryGetValue(targetProperty, out var slot))
                slot = slots[targetProperty] = new Slot();
            // No null check for the binding, where Forms throws ArgumentNullException; the cast
            // also makes any BindingBase other than Binding throw InvalidCastException, though
            // Forms accepts other kinds.
            slot.Binding = new BindingExpression(this, targetProperty, (Binding)binding);
            slot.Binding.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Detach();
                slot.Binding = null;
            }
        }

        internal BindingBase GetBinding(BindableProperty property) => slots.TryGetValue(property, out var s) ? s.Binding?.Binding : null;

        protected void ApplyBindings()
        {
            foreach (var slot in slots.Values.Where(s => s.Binding != null).ToList())
                slot.Binding.Apply();
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable.contextIsExplicit)
                return;
            bindable.SetValueCore(BindingContextProperty, value, Origin.Binding);
        }

        protected virtual void OnBindingContextChanged() { }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;
        public string Name { get; }
    }

    public abstract class Element : BindableObject
    {
        static readonly IReadOnlyList<Element> none = Array.Empty<Element>();
        Element parent;
        internal readonly List<Element> Kids = new List<Element>();
        internal Dictionary<string, object> NameScope;   // set on XAML roots and on each template instance
        internal Style ImplicitStyle;

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value)
                    return;
                parent?.Kids.Remove(this);
                parent = value;
                value?.Kids.Add(this);
                OnParentSet();
                OnPropertyChanged();
            }
        }

        public virtual IReadOnlyList<Element> LogicalChildren => none;

        public event EventHandler<ElementEventArgs> ChildAdded;

        /// <summary>
        /// This override does the binding-context and style work that the Forms Parent setter does
        /// itself, so a subclass override that skips base loses both here. A null parent also
        /// leaves the inherited BindingContext in place, where Forms resets it to null.
        /// </summary>
        protected virtual void OnParentSet()
        {
            if (parent != null)
                SetInheritedBindingContext(this, parent.BindingContext);
            StyleEngine.ApplyDeep(this);
        }

        protected virtual void OnChildAdded(Element child) => ChildAdded?.Invoke(this, new ElementEventArgs(child));

        // Adopts `child` (Parent = this), releasing `old`.
        internal void Adopt(Element old, Element child)
        {
            if (old != null && old.parent == this)
                old.Parent = null;
            if (child != null)
            {
                child.Parent = this;
                OnChildAdded(child);
            }
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var kid in Kids.ToList())
                SetInheritedBindingContext(kid, BindingContext);
            base.OnBindingContextChanged();
        }

        internal IEnumerable<Element> Ancestors()
        {
            for (var e = parent; e != null; e = e.parent)
                yield return e;
        }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) => Element = element;
        public Element Element { get; }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            // Unlike Forms, which looks only in the nearest name scope and casts the result
            // (throwing InvalidCastException on a mismatch), this climbs past scopes that lack the
            // name and gives default for an object of another type.
            for (var e = element; e != null; e = e.Parent)
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out var found))
                    return found is T t ? t : default;
            return default;
        }
    }

    // A collection whose items become children of its owner (Layout.Children, GestureRecognizers, ToolbarItems, Pins ...).
    public class ElementCollection<T> : ObservableCollection<T>
    {
        readonly Element owner;

        public ElementCollection(Element owner) => this.owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Adopt(null, item as Element);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            owner.Adopt(old as Element, item as Element);
        }

        protected override void RemoveItem(int index)
        {
            var old = this[index];
            base.RemoveItem(index);
            owner.Adopt(old as Element, null);
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            foreach (var o in old)
                owner.Adopt(o as Element, null);
        }
    }

    [ContentProperty(nameof(Setters))]
    public class Style
    {
        public Style(Type targetType) => TargetType = targetType;
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void ApplyTo(BindableObject target)
        {
            foreach (var s in Setters)
                if (s.Property != null)
                {
                    if (s.Value is BindingBase b)
                        target.SetBinding(s.Property, b);
                    else
                        target.SetValueCore(s.Property, s.Value, BindableObject.Origin.Style);
                }
        }
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
        internal bool TryFind(string key, out object value) => TryGetValue(key, out value);
    }

    // Implicit styles: a Style keyed by the element type's full name in the Resources of an ancestor or of the Application.
    static class StyleEngine
    {
        internal static void ApplyDeep(Element e)
        {
            Apply(e);
            foreach (var kid in e.Kids.ToList())
                ApplyDeep(kid);
        }

        static void Apply(Element e)
        {
            if (!(e is NavigableElement))
                return;
            var style = Find(e);
            // Values set by a replaced style are not taken back here, where Forms unapplies the
            // old implicit style before applying the new one.
            if (style != null && style != e.ImplicitStyle)
            {
                e.ImplicitStyle = style;
                style.ApplyTo(e);
            }
        }

        static Style Find(Element e)
        {
            var type = e.GetType();
            foreach (var owner in new[] { e }.Concat(e.Ancestors()))
                if (Lookup(Resources(owner), type) is Style s)
                    return s;
            return Lookup(Application.Current?.ResourcesIfAny, type);
        }

        internal static ResourceDictionary Resources(object owner) => owner switch
        {
            VisualElement v => v.ResourcesIfAny,
            Application a => a.ResourcesIfAny,
            ResourceDictionary r => r,
            _ => null
        };

        static Style Lookup(ResourceDictionary rd, Type type)
        {
            if (rd == null)
                return null;
            return rd.TryFind(type.FullName, out var v) ? v as Style : null;
        }
    }
}
