// Stand-in for Xamarin.Forms value types, enums, image/web sources, commands, event args and OnPlatform (stored, not drawn).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        readonly bool isDefault;

        public Color(double r, double g, double b, double a = 1)
        {
            R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a);
            isDefault = false;
        }

        public Color(double value) : this(value, value, value) { }

        Color(bool isDefault) : this(-1, -1, -1, -1) => this.isDefault = isDefault;

        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault => isDefault;

        public static Color Default => new Color(true);

        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        public static Color FromHex(string hex)
        {
            var h = (hex ?? "").Trim().TrimStart('#');
            if (h.Length == 3 || h.Length == 4)
                h = string.Concat(h.Select(c => new string(c, 2)));
            if (h.Length == 6)
                h = "FF" + h;
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v))
                return Default;
            return FromRgba((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255, (int)(v >> 24) & 255);
        }

        internal static Color Parse(string s)
        {
            s = s.Trim();
            if (s.StartsWith("#"))
                return FromHex(s);
            var f = typeof(Color).GetField(s.StartsWith("Color.") ? s.Substring(6) : s,
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            if (f != null)
                return (Color)f.GetValue(null);
            if (s.Equals("Default", StringComparison.OrdinalIgnoreCase))
                return Default;
            throw new FormatException("Unknown color " + s);
        }

        public string ToHex() => isDefault ? "Default" :
            $"#{(int)Math.Round(A * 255):X2}{(int)Math.Round(R * 255):X2}{(int)Math.Round(G * 255):X2}{(int)Math.Round(B * 255):X2}";

        public override string ToString() => ToHex();
        public bool Equals(Color o) => isDefault == o.isDefault && R == o.R && G == o.G && B == o.B && A == o.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(isDefault, R, G, B, A);
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);

        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color Black = FromHex("#000000");
        public static readonly Color White = FromHex("#FFFFFF");
        public static readonly Color Red = FromHex("#FF0000");
        public static readonly Color Green = FromHex("#008000");
        public static readonly Color Orange = FromHex("#FFA500");
        public static readonly Color Gray = FromHex("#808080");
        public static readonly Color LightGray = FromHex("#D3D3D3");
        public static readonly Color DarkGray = FromHex("#A9A9A9");
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
    }

    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);

        internal static Thickness Parse(string s)
        {
            var n = s.Split(',').Select(x => double.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
            return n.Length switch
            {
                1 => new Thickness(n[0]),
                2 => new Thickness(n[0], n[1]),
                4 => new Thickness(n[0], n[1], n[2], n[3]),
                _ => throw new FormatException("Thickness " + s)
            };
        }

        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Left, Top, Right, Bottom);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public bool Equals(LayoutOptions o) => Alignment == o.Alignment && Expands == o.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions l && Equals(l);
        public override int GetHashCode() => HashCode.Combine(Alignment, Expands);
        public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsStar => GridUnitType == GridUnitType.Star;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);

        internal static GridLength Parse(string s)
        {
            s = s.Trim();
            if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase))
                return Auto;
            if (s.EndsWith("*"))
                return new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }

        public override string ToString() => IsAuto ? "Auto" : IsStar ? Value + "*" : Value.ToString(CultureInfo.InvariantCulture);
    }

    public enum StackOrientation { Vertical, Horizontal }
    [Flags] public enum FontAttributes { None = 0, Bold = 1 }
    public enum TextAlignment { Start, Center, End }
    public enum NamedSize { Default, Medium, Large }
    public enum Aspect { AspectFit, AspectFill }
    public enum ListViewCachingStrategy { RecycleElement = 1 }
    public enum SeparatorVisibility { Default, None }
    public enum ToolbarItemOrder { Default }

    public class Keyboard
    {
        readonly string name;
        Keyboard(string name) => this.name = name;
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public override string ToString() => name;
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };

        public static implicit operator ImageSource(string source)
        {
            if (source == null)
                return null;
            return Uri.TryCreate(source, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https")
                ? FromUri(uri) : FromFile(source);
        }

        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public static implicit operator FileImageSource(string file) => file == null ? null : new FileImageSource { File = file };
        public static implicit operator string(FileImageSource file) => file?.File;
        public override string ToString() => "File: " + File;
    }

    public class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public override string ToString() => "Uri: " + Uri;
    }

    public class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }
        public override string ToString() => "Stream";
    }

    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(string url) => url == null ? null : new UrlWebViewSource { Url = url };
        public static implicit operator WebViewSource(Uri url) => url == null ? null : new UrlWebViewSource { Url = url.AbsoluteUri };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
        public override string ToString() => Url;
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
        public override string ToString() => Html;
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;

        public Command(Action<object> execute) => this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }

        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Always true, and CanExecuteChanged is never raised, unlike Xamarin.Forms Command, which
        /// can take a canExecute function and raises the event from ChangeCanExecute.
        /// </summary>
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute(parameter);
    }

    public class OnPlatform<T>
    {
        public T iOS { get; set; }
        public T Android { get; set; }

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            if (onPlatform == null)
                return default;
            // Any platform other than Android or iOS gives default(T); this stub has no Default or
            // WinPhone value to fall back to as Xamarin.Forms OnPlatform has.
            return Device.RuntimePlatform == Device.Android ? onPlatform.Android : Device.RuntimePlatform == Device.iOS ? onPlatform.iOS : default;
        }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) => SelectedItem = selectedItem;
        public object SelectedItem { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object item) => Item = item;
        public object Item { get; }
    }

    /// <summary>
    /// Carries no data here, unlike Xamarin.Forms, where the arguments hold OldTextValue and
    /// NewTextValue.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no data here, unlike Xamarin.Forms, where the arguments hold the element and its
    /// IsFocused state.
    /// </summary>
    public class FocusEventArgs : EventArgs
    {
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value) => Value = value;
        public bool Value { get; }
    }
}
