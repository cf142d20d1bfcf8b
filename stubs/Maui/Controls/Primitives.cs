// Stand-in for .NET MAUI: the value types and enums the app and its XAML use (Thickness,
// GridLength, LayoutOptions, text/keyboard/layout enums, brushes, image and web sources) — written for this project.
using System.Globalization;

namespace Microsoft.Maui.Primitives
{
    public enum LayoutAlignment { Start, Center, End, Fill }
}

namespace Microsoft.Maui.Layouts
{
    /// <summary>
    /// Only three of MAUI's values; XProportional, YProportional, WidthProportional,
    /// HeightProportional and SizeProportional are missing here.
    /// </summary>
    [Flags]
    public enum AbsoluteLayoutFlags { None = 0, PositionProportional = 3, All = -1 }
}

namespace Microsoft.Maui
{
    public struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public static implicit operator Thickness(double uniformSize) => new(uniformSize);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static readonly GridLength Auto = new(1, GridUnitType.Auto);
        public static readonly GridLength Star = new(1, GridUnitType.Star);

        /// <summary>"*", "2*", "Auto", "100".</summary>
        public static GridLength Parse(string s)
        {
            s = s.Trim();
            if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return Auto;
            if (s.EndsWith('*'))
            {
                var n = s.TrimEnd('*').Trim();
                return new GridLength(n.Length == 0 ? 1 : double.Parse(n, CultureInfo.InvariantCulture), GridUnitType.Star);
            }
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// These enums lack some MAUI values: TextAlignment has no End or Justify, TextTransform no
    /// Default or Lowercase, Aspect no Fill, ScrollOrientation no Both or Neither, and
    /// FlyoutBehavior no Locked.
    /// </summary>
    public enum TextAlignment { Start, Center }
    public enum TextTransform { None = 0, Uppercase = 3 }
    public enum Aspect { AspectFit, AspectFill }
    public enum ScrollOrientation { Vertical, Horizontal }
    public enum FlyoutBehavior { Disabled, Flyout }

    /// <summary>The on-screen keyboard an Entry asks for.</summary>
    public class Keyboard
    {
        Keyboard() { }
        /// <summary>
        /// Only Default and Numeric; MAUI also has Text, Email, Telephone, Url, Chat and Plain.
        /// </summary>
        public static Keyboard Default { get; } = new();
        public static Keyboard Numeric { get; } = new();
    }
}

namespace Microsoft.Maui.Controls
{
    using Microsoft.Maui.Graphics;
    using Microsoft.Maui.Primitives;

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        /// <summary>
        /// There is no StartAndExpand here, unlike MAUI.
        /// </summary>
        public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions CenterAndExpand = new(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new(LayoutAlignment.Fill, true);
    }

    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum NamedSize { Micro = 1, Small, Medium, Large }
    public enum StackOrientation { Vertical, Horizontal }
    public enum SelectionMode { None, Single, Multiple }
    public enum FlyoutDisplayOptions { AsSingleItem, AsMultipleItems }

    public abstract class Brush : Element
    {
        /// <summary>The XAML loader turns a colour resource set as a Background into a brush with this.</summary>
        public static implicit operator Brush(Color color) => new SolidColorBrush(color);
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public sealed class GradientStop : Element
    {
        public Color Color { get; set; }
        public float Offset { get; set; }
    }

    [ContentProperty(nameof(GradientStops))]
    public abstract class GradientBrush : Brush
    {
        public IList<GradientStop> GradientStops { get; set; } = new List<GradientStop>();
    }

    public sealed class LinearGradientBrush : GradientBrush
    {
        /// <summary>
        /// There is no StartPoint here, though MAUI's LinearGradientBrush has one.
        /// </summary>
        public Point EndPoint { get; set; } = new(1, 1);
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        /// <summary>
        /// An absolute URI whose scheme doesn't start with http becomes a file source here, while
        /// MAUI makes any absolute non-file URI a URI source.
        /// </summary>
        public static implicit operator ImageSource(string source) =>
            Uri.TryCreate(source, UriKind.Absolute, out var u) && u.Scheme.StartsWith("http") ? FromUri(u) : FromFile(source);
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
    }

    public abstract class WebViewSource : BindableObject { }

    public sealed class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
    }
}
