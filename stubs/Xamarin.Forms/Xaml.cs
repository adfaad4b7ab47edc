// Stand-in for Xamarin.Forms.Xaml: the runtime XAML loader (types by xmlns, conversions, markup extensions, templates, events, names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Builds an object tree onto an existing view from XAML text embedded in its assembly, found
    /// by its x:Class value, and wraps any failure in XamlParseException. The XML is parsed with
    /// XDocument and walked element by element: element names resolve to types through their xmlns,
    /// objects are created, and attributes become bindable properties, CLR properties or event
    /// handlers. Child elements become content or property values, and DataTemplates build their
    /// content only when invoked. Markup extensions in attribute text are parsed into a small tree,
    /// then evaluated against x:Name scopes (a template's scope chains to its page's) and resources
    /// found on the enclosing objects or the application. This enum defines only Compile, while
    /// Xamarin.Forms also defines Skip.
    /// </summary>
    public enum XamlCompilationOptions { Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The options argument is discarded in this stub, whereas the Xamarin.Forms attribute
        /// keeps it in its XamlCompilationOptions property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    public class XamlParseException : Exception
    {
        /// <summary>
        /// Only a message and an inner exception are kept here; the Xamarin.Forms exception also
        /// carries the XML line information of the failing node, which this stub never records.
        /// </summary>
        public XamlParseException(string message, Exception inner = null) : base(message, inner) { }
    }

    public static class Extensions
    {
        static readonly Dictionary<Assembly, Dictionary<string, string>> sources = new Dictionary<Assembly, Dictionary<string, string>>();

        // Builds the XAML whose x:Class is callingType (an embedded .xaml resource of its assembly) onto `view`.
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var xaml = Find(callingType) ?? throw new XamlParseException("No embedded XAML with x:Class=\"" + callingType.FullName + "\"");
            XamlLoader.Load(view, xaml);
            return view;
        }

        static string Find(Type type)
        {
            var asm = type.Assembly;
            lock (sources)
            {
                if (!sources.TryGetValue(asm, out var byClass))
                {
                    byClass = sources[asm] = new Dictionary<string, string>();
                    foreach (var name in asm.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        using var stream = asm.GetManifestResourceStream(name);
                        using var reader = new System.IO.StreamReader(stream, Encoding.UTF8);
                        var text = reader.ReadToEnd();
                        var m = Regex.Match(text, @"\bx:Class\s*=\s*""([^""]+)""");
                        if (m.Success)
                            byClass[m.Groups[1].Value.Trim()] = text;
                    }
                    XamlLoader.LoadReferences(asm);
                }
                return byClass.TryGetValue(type.FullName, out var xaml) ? xaml : null;
            }
        }
    }

    sealed class XamlLoader
    {
        const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";

        readonly object root;                         // the x:Class object; event handlers are its methods
        readonly Dictionary<string, object> scope;    // x:Name -> object (the page's, or one template instance's)
        readonly XamlLoader outer;                    // for a template: the loader of the page it belongs to
        readonly List<object> parents;                // objects being built, outermost first

        XamlLoader(object root, XamlLoader outer, List<object> parents)
        {
            this.root = root;
            this.outer = outer;
            this.parents = parents;
            scope = new Dictionary<string, object>();
        }

        internal static void Load(object view, string xaml)
        {
            var doc = XDocument.Parse(xaml);
            var loader = new XamlLoader(view, null, new List<object>());
            if (view is Element e)
                e.NameScope = loader.scope;
            try
            {
                loader.Build(doc.Root, view);
            }
            catch (Exception ex) when (!(ex is XamlParseException))
            {
                throw new XamlParseException($"{view.GetType().FullName}: {ex.Message}", ex);
            }
        }

        #region types

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly HashSet<string> loadedRefs = new HashSet<string>();

        internal static void LoadReferences(Assembly asm)
        {
            foreach (var name in asm.GetReferencedAssemblies())
            {
                if (name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || name.Name == "netstandard" || name.Name == "mscorlib")
                    continue;
                lock (loadedRefs)
                    if (!loadedRefs.Add(name.Name))
                        continue;
                try
                {
                    LoadReferences(Assembly.Load(name));
                }
                catch (Exception)
                {
                }
            }
        }

        static Type Lookup(string clrNamespace, string assembly, string name)
        {
            var key = clrNamespace + "|" + name;
            lock (types)
            {
                if (types.TryGetValue(key, out var t))
                    return t;
                var full = clrNamespace + "." + name;
                var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
                foreach (var asm in all.OrderBy(a => a.GetName().Name == assembly ? 0 : 1))
                    if ((t = asm.GetType(full)) != null)
                        break;
                if (t != null)
                    types[key] = t;
                return t;
            }
        }

        /// <summary>
        /// Only x:String and x:Double resolve here; other x: primitives that Xamarin.Forms accepts,
        /// such as x:Int32, x:Boolean or x:Object, give null and end in a "not found"
        /// XamlParseException.
        /// </summary>
        static Type XType(string name) => name switch { "String" => typeof(string), "Double" => typeof(double), _ => null };

        static Type ResolveType(XNamespace ns, string name, XElement context, string typeArguments = null)
        {
            Type[] args = null;
            if (!string.IsNullOrEmpty(typeArguments))
            {
                args = typeArguments.Split(',').Select(a => ResolveTypeName(a.Trim(), context)).ToArray();
                name += "`" + args.Length;
            }
            Type t = null;
            var uri = ns.NamespaceName;
            if (uri == X)
                t = XType(name);
            else if (uri == Forms || uri.Length == 0)
                t = Lookup("Xamarin.Forms", "Xamarin.Forms", name) ?? Lookup("Xamarin.Forms.Xaml", "Xamarin.Forms", name);
            else if (uri.StartsWith("clr-namespace:"))
            {
                var parts = uri.Substring(uri.IndexOf(':') + 1).Split(';').Select(p => p.Trim()).ToArray();
                var asm = parts.Skip(1).FirstOrDefault(p => p.StartsWith("assembly="))?.Substring(9);
                t = Lookup(parts[0], asm, name);
            }
            if (t == null)
                throw new XamlParseException($"Type {name} not found in xmlns {uri}");
            return args == null ? t : t.MakeGenericType(args);
        }

        // "prefix:Name" / "Name" (default xmlns), nested types with '+'.
        static Type ResolveTypeName(string qualified, XElement context)
        {
            int colon = qualified.IndexOf(':');
            var ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(qualified.Substring(0, colon))
                     ?? throw new XamlParseException("Unknown xmlns prefix in " + qualified);
            return ResolveType(ns, qualified.Substring(colon + 1), context);
        }

        #endregion

        #region building

        object Build(XElement el, object existing = null)
        {
            var typeArgs = (string)el.Attribute(XName.Get("TypeArguments", X));
            var type = existing?.GetType() ?? ResolveType(el.Name.Namespace, el.Name.LocalName, el, typeArgs);
            if (existing == null && typeof(DataTemplate).IsAssignableFrom(type))
                return Register(el, MakeTemplate(el));

            var consumed = new HashSet<string>();
            var obj = existing ?? Create(type, el, consumed);
            Register(el, obj);
            parents.Add(obj);
            try
            {
                var attributes = el.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != X
                                                            && !consumed.Contains(a.Name.LocalName)).ToList();
                if (obj is Setter)
                    attributes = attributes.OrderBy(a => a.Name.LocalName == "Property" ? 0 : 1).ToList();
                foreach (var a in attributes)
                    SetAttribute(obj, a, el);
                foreach (var node in el.Nodes())
                {
                    if (node is XElement child)
                    {
                        if (child.Name.Namespace == X && child.Name.LocalName == "Arguments")
                            continue;
                        if (child.Name.LocalName.Contains('.'))
                            SetPropertyElement(obj, child);
                        else
                            AddContent(obj, Build(child), child);
                    }
                    else if (node is XText text && !string.IsNullOrWhiteSpace(text.Value))
                        AddContent(obj, text.Value.Trim(), el);
                }
            }
            finally
            {
                parents.RemoveAt(parents.Count - 1);
            }
            return obj;
        }

        object Register(XElement el, object obj)
        {
            var name = (string)el.Attribute(XName.Get("Name", X));
            if (name != null)
            {
                scope[name] = obj;
            }
            return obj;
        }

        object Create(Type type, XElement el, HashSet<string> consumed)
        {
            // Only x:Arguments is read; an x:FactoryMethod attribute, which Xamarin.Forms honours,
            // is skipped along with the other x: attributes, so the plain constructor is used
            // instead.
            var argsEl = el.Element(XName.Get("Arguments", X));
            if (argsEl != null)
            {
                var args = argsEl.Elements().Select(e => Build(e)).ToArray();
                foreach (var ctor in type.GetConstructors().Where(c => c.GetParameters().Length == args.Length))
                {
                    var ps = ctor.GetParameters();
                    var converted = new object[args.Length];
                    bool ok = true;
                    for (int i = 0; i < args.Length && ok; i++)
                        ok = ValueConverter.TryConvert(args[i], ps[i].ParameterType, out converted[i]);
                    if (ok)
                        return ctor.Invoke(converted);
                }
                throw new XamlParseException($"No constructor of {type.Name} takes the x:Arguments given");
            }
            if (type.GetConstructor(Type.EmptyTypes) != null || type.IsValueType)
                return Activator.CreateInstance(type);
            // No default constructor (e.g. Style(Type targetType)): match constructor parameters to attributes by name.
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var ps = ctor.GetParameters();
                var attrs = ps.Select(p => el.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None
                                                                             && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                if (attrs.Any(a => a == null))
                    continue;
                var values = ps.Select((p, i) => p.ParameterType == typeof(Type) ? ResolveTypeName(attrs[i].Value.Trim(), el) : Convert(attrs[i].Value, p.ParameterType, el)).ToArray();
                foreach (var a in attrs)
                    consumed.Add(a.Name.LocalName);
                return ctor.Invoke(values);
            }
            throw new XamlParseException("Cannot create " + type.FullName);
        }

        DataTemplate MakeTemplate(XElement el)
        {
            var content = el.Elements().FirstOrDefault(e => !e.Name.LocalName.Contains('.'));
            if (content == null)
                return new DataTemplate();
            var snapshot = parents.ToList();
            var page = this;
            return new DataTemplate(() =>
            {
                var loader = new XamlLoader(root, page, snapshot);
                var obj = loader.Build(content);
                if (obj is Element e)
                    e.NameScope = loader.scope;
                return obj;
            });
        }

        void SetAttribute(object obj, XAttribute a, XElement el)
        {
            var name = a.Name.LocalName;
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = ResolveType(a.Name.Namespace == XNamespace.None ? el.GetDefaultNamespace() : a.Name.Namespace, name.Substring(0, dot), el);
                var bp = BindableProperty.Find(owner, name.Substring(dot + 1), false)
                         ?? throw new XamlParseException($"No attached property {name}");
                SetBindable((BindableObject)obj, bp, a.Value, el);
                return;
            }
            var ev = obj.GetType().GetEvent(name);
            if (ev != null)
            {
                WireEvent(obj, ev, a.Value.Trim());
                return;
            }
            SetMember(obj, name, a.Value, el);
        }

        void SetBindable(BindableObject obj, BindableProperty bp, object value, XElement el)
        {
            if (value is string s && IsMarkup(s))
                value = Evaluate(s, el, bp.ReturnType);
            if (value is BindingBase b)
                obj.SetBinding(bp, b);
            else if (value != Missing)
                obj.SetValue(bp, Convert(value, bp.ReturnType, el));
        }

        void SetMember(object obj, string name, object value, XElement el)
        {
            var type = obj.GetType();
            if (obj is Setter setter)
            {
                if (name == "Property")
                {
                    // Only an enclosing Style supplies the target type, so a Setter inside a
                    // Trigger or a visual state throws here, while Xamarin.Forms accepts Setters
                    // there.
                    var style = parents.OfType<Style>().LastOrDefault() ?? throw new XamlParseException("Setter outside a Style");
                    var pname = value.ToString().Trim();
                    int dot = pname.IndexOf('.');
                    setter.Property = dot > 0
                        ? BindableProperty.Find(ResolveTypeName(pname.Substring(0, dot), el), pname.Substring(dot + 1))
                        : BindableProperty.Find(style.TargetType, pname);
                    if (setter.Property == null)
                        throw new XamlParseException($"{style.TargetType.Name} has no property {pname}");
                    return;
                }
                if (name == "Value" && setter.Property != null)
                {
                    var v = value is string vs && IsMarkup(vs) ? Evaluate(vs, el, setter.Property.ReturnType) : value;
                    if (v != Missing)
                        setter.Value = v is BindingBase ? v : Convert(v, setter.Property.ReturnType, el);
                    return;
                }
            }
            if (obj is BindableObject bo && BindableProperty.Find(type, name) is BindableProperty bp
                && (bp.Clr == null || bp.Clr.CanWrite || value is string s0 && IsMarkup(s0)))
            {
                SetBindable(bo, bp, value, el);
                return;
            }
            var prop = BindableProperty.ClrProperty(type, name) ?? throw new XamlParseException($"{type.Name} has no property {name}");
            if (value is string s && IsMarkup(s))
                value = Evaluate(s, el, prop.PropertyType);
            if (value == Missing)
                return;
            if (prop.CanWrite)
                prop.SetValue(obj, Convert(value, prop.PropertyType, el));
            else if (prop.GetValue(obj) is IList list)
                list.Add(value);
            else
                throw new XamlParseException($"{type.Name}.{name} is read-only");
        }

        static object Convert(object value, Type to, XElement el)
        {
            if (value is string s)
                return ValueConverter.FromString(s, to);
            if (ValueConverter.TryConvert(value, to, out var result))
                return result;
            throw new XamlParseException($"Cannot convert {value?.GetType().Name} to {to.Name} ({el.Name.LocalName})");
        }

        void SetPropertyElement(object obj, XElement pe)
        {
            var name = pe.Name.LocalName.Substring(pe.Name.LocalName.LastIndexOf('.') + 1);
            var values = pe.Elements().Select(e => Build(e)).ToList();
            if (values.Count == 0 && !string.IsNullOrWhiteSpace(pe.Value))
                values.Add(pe.Value.Trim());
            var prop = BindableProperty.ClrProperty(obj.GetType(), name) ?? throw new XamlParseException($"{obj.GetType().Name} has no property {name}");
            if (values.Count == 1 && (prop.PropertyType.IsInstanceOfType(values[0]) || !(prop.GetValue(obj) is IEnumerable) || values[0] is string)
                && (prop.CanWrite || BindableProperty.Find(obj.GetType(), name, false) != null))
            {
                SetMember(obj, name, values[0], pe);
                return;
            }
            var current = prop.GetValue(obj);
            foreach (var v in values)
            {
                if (current is ResourceDictionary rd)
                    AddResource(rd, v, pe.Elements().ElementAt(values.IndexOf(v)));
                else
                    AddToCollection(current, v);
            }
        }

        static void AddToCollection(object collection, object value)
        {
            if (collection is IList list)
                list.Add(value);
            else
                throw new XamlParseException("Cannot add to " + collection?.GetType().Name);
        }

        static void AddResource(ResourceDictionary rd, object value, XElement el)
        {
            var key = (string)el.Attribute(XName.Get("Key", X));
            if (key == null && value is Style style)
                key = style.TargetType.FullName;
            if (key == null)
                throw new XamlParseException("Resource without x:Key: " + el.Name.LocalName);
            rd[key] = value;
        }

        void AddContent(object obj, object value, XElement el)
        {
            if (obj is ResourceDictionary rd)
            {
                AddResource(rd, value, el);
                return;
            }
            var cp = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            if (cp != null)
            {
                var prop = BindableProperty.ClrProperty(obj.GetType(), cp.Name);
                var current = prop?.GetValue(obj);
                if (prop != null && !prop.CanWrite && current is IEnumerable && !(current is string))
                    AddToCollection(current, value);
                else
                    SetMember(obj, cp.Name, value, el);
                return;
            }
            throw new XamlParseException($"{obj.GetType().Name} takes no content ({el.Name.LocalName})");
        }

        #endregion

        #region events

        void WireEvent(object obj, EventInfo ev, string handlerName)
        {
            var target = root;
            MethodInfo method = null;
            for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == handlerName && m.GetParameters().Length == 2);
            if (method == null)
                throw new XamlParseException($"No method {handlerName} on {target.GetType().Name} for event {ev.Name}");
            var invoke = ev.EventHandlerType.GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var args = method.GetParameters().Select((p, i) => (Expression)Expression.Convert(ps[i], p.ParameterType)).ToArray();
            Expression call = Expression.Call(method.IsStatic ? null : Expression.Constant(target), method, args);
            if (typeof(Task).IsAssignableFrom(method.ReturnType))
                call = Expression.Call(typeof(XamlLoader).GetMethod(nameof(Observe), BindingFlags.Static | BindingFlags.NonPublic), call);
            ev.AddEventHandler(obj, Expression.Lambda(ev.EventHandlerType, call, ps).Compile());
        }

        // A handler that returns Task runs like an async void one: the main context sees it start and end, and its exceptions.
        static async void Observe(Task task) => await task;

        #endregion

        #region markup extensions

        static readonly object Missing = new object();

        static bool IsMarkup(string s) => s.TrimStart().StartsWith("{") && !s.TrimStart().StartsWith("{}");

        sealed class Markup
        {
            public string Name;
            public readonly List<object> Positional = new List<object>();
            public readonly Dictionary<string, object> Named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        object Evaluate(string text, XElement el, Type targetType)
        {
            int i = 0;
            return Evaluate(Parse(text.Trim(), ref i), el, targetType);
        }

        static Markup Parse(string s, ref int i)
        {
            i++; // '{'
            var m = new Markup();
            int start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}')
                i++;
            m.Name = s.Substring(start, i - start);
            while (i < s.Length)
            {
                while (i < s.Length && char.IsWhiteSpace(s[i]))
                    i++;
                if (i >= s.Length)
                    break;
                if (s[i] == '}')
                {
                    i++;
                    break;
                }
                if (s[i] == ',')
                {
                    i++;
                    continue;
                }
                string key = null;
                object value;
                if (s[i] == '{')
                    value = Parse(s, ref i);
                else
                {
                    var token = Token(s, ref i, true);
                    while (i < s.Length && char.IsWhiteSpace(s[i]))
                        i++;
                    if (i < s.Length && s[i] == '=')
                    {
                        i++;
                        key = token;
                        while (i < s.Length && char.IsWhiteSpace(s[i]))
                            i++;
                        value = i < s.Length && s[i] == '{' ? Parse(s, ref i) : Token(s, ref i, false);
                    }
                    else
                        value = token;
                }
                if (key == null)
                    m.Positional.Add(value);
                else
                    m.Named[key] = value;
            }
            return m;
        }

        // A value up to ',' or '}' ( or '=' for a key); 'quoted' text is taken as is.
        static string Token(string s, ref int i, bool stopAtEquals)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\'' || c == '"')
                {
                    int end = s.IndexOf(c, i + 1);
                    if (end < 0)
                        end = s.Length;
                    sb.Append(s, i + 1, end - i - 1);
                    quoted = true;
                    i = Math.Min(end + 1, s.Length);
                    continue;
                }
                if (c == '\\' && i + 1 < s.Length)
                {
                    sb.Append(s[i + 1]);
                    i += 2;
                    continue;
                }
                if (c == '{')
                    depth++;
                else if (c == '}' && depth > 0)
                    depth--;
                else if (depth == 0 && (c == ',' || c == '}' || (stopAtEquals && c == '=')))
                    break;
                sb.Append(c);
                i++;
            }
            return quoted ? sb.ToString() : sb.ToString().Trim();
        }

        object Evaluate(object value, XElement el, Type targetType) => value is Markup m ? Evaluate(m, el, targetType) : value;

        object Evaluate(Markup m, XElement el, Type targetType)
        {
            var name = m.Name.Substring(m.Name.IndexOf(':') + 1);
            string Arg(string key) => (m.Named.TryGetValue(key, out var v) ? v : m.Positional.FirstOrDefault()) as string;
            switch (name)
            {
                case "Binding":
                {
                    var b = new Binding { Path = Arg("Path") ?? "." };
                    // Only Path, Mode, Converter, StringFormat and Source are applied; other
                    // Binding options that Xamarin.Forms supports, such as ConverterParameter,
                    // FallbackValue or TargetNullValue, are ignored without an error.
                    foreach (var kv in m.Named)
                        switch (kv.Key.ToLowerInvariant())
                        {
                            case "mode": b.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), (string)kv.Value, true); break;
                            case "converter": b.Converter = Evaluate(kv.Value, el, typeof(IValueConverter)) as IValueConverter; break;
                            case "stringformat": b.StringFormat = (string)kv.Value; break;
                            case "source":
                                b.Source = kv.Value is Markup sm && sm.Name.EndsWith("Reference")
                                    ? new ReferenceSource(Referrer((string)(sm.Named.TryGetValue("Name", out var n) ? n : sm.Positional.FirstOrDefault())))
                                    : Evaluate(kv.Value, el, typeof(object));
                                break;
                        }
                    return b;
                }
                case "StaticResource":
                    return FindResource(Arg("Key"));
                case "Static":
                {
                    var member = Arg("Member");
                    int dot = member.LastIndexOf('.');
                    var type = ResolveTypeName(member.Substring(0, dot), el);
                    var mname = member.Substring(dot + 1);
                    var f = type.GetField(mname, BindingFlags.Public | BindingFlags.Static);
                    if (f != null)
                        return f.GetValue(null);
                    var p = type.GetProperty(mname, BindingFlags.Public | BindingFlags.Static);
                    return p != null ? p.GetValue(null) : throw new XamlParseException("No static member " + member);
                }
                case "Reference":
                    return Referrer(Arg("Name"))();
                // Any other extension, including DynamicResource, TemplateBinding, x:Type, x:Null,
                // OnPlatform and custom IMarkupExtension types that Xamarin.Forms resolves, throws
                // in this stub.
                default:
                    throw new XamlParseException("Unknown markup extension " + m.Name);
            }
        }

        Func<object> Referrer(string name) => () =>
        {
            for (var l = this; l != null; l = l.outer)
                if (l.scope.TryGetValue(name, out var found))
                    return found;
            return null;
        };

        object FindResource(string key)
        {
            for (var l = this; l != null; l = l.outer)
                for (int i = l.parents.Count - 1; i >= 0; i--)
                    if (StyleEngine.Resources(l.parents[i]) is ResourceDictionary rd && rd.TryFind(key, out var v))
                        return v;
            if (Application.Current?.ResourcesIfAny is ResourceDictionary app && app.TryFind(key, out var av))
                return av;
            // A missing key is only logged, and Missing leaves the target property unset.
            // Xamarin.Forms instead throws a XamlParseException for a StaticResource it cannot
            // find.
            System.Diagnostics.Debug.WriteLine("XAML: StaticResource not found: " + key);
            return Missing;
        }

        #endregion
    }
}
