// Stand-in for Mapsui (namespace Mapsui.Styles): the style values CalleTia sets; nothing is drawn.
using System.Globalization;

namespace Mapsui.Styles
{
    public interface IStyle
    {
        double MinVisible { get; set; }
        double MaxVisible { get; set; }
        float Opacity { get; set; }
    }

    public class Style : IStyle
    {
        public double MinVisible { get; set; } = 0;
        public double MaxVisible { get; set; } = double.MaxValue;
        public float Opacity { get; set; } = 1f;
    }

    public class VectorStyle : Style
    {
        public Brush Fill { get; set; }
    }

    public class SymbolStyle : VectorStyle
    {
        public Offset SymbolOffset { get; set; } = new();
        public double SymbolScale { get; set; } = 1;
    }

    public class LabelStyle : Style
    {
        public string Text { get; set; }
        public Offset Offset { get; set; } = new();
        public double CornerRounding { get; set; }
    }

    public class Offset
    {
        public Offset() { }
        public Offset(double x, double y, bool isRelative = false) { X = x; Y = y; IsRelative = isRelative; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool IsRelative { get; set; }
    }

    public class Brush
    {
        public Color Color { get; set; }
    }

    public class Color
    {
        public Color(int r, int g, int b, int a = 255) { R = r; G = g; B = b; A = a; }
        public int R { get; }
        public int G { get; }
        public int B { get; }
        public int A { get; }

        /// <summary>Parses "#RRGGBB".</summary>
        public static Color FromString(string color)
        {
            if (color == null || color.Length != 7 || color[0] != '#'
                || !int.TryParse(color.AsSpan(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb))
                throw new FormatException($"Not a colour of the form #RRGGBB: '{color}'");
            return new Color((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        public override string ToString() => $"#{R:X2}{G:X2}{B:X2}";
    }
}
