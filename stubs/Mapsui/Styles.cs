// Stand-in for Mapsui (namespace Mapsui.Styles): the style values CalleTia sets; nothing is drawn.
using System.Globalization;

namespace Mapsui.Styles
{
    public interface IStyle { }

    public class Style : IStyle
    {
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
        /// <summary>
        /// Only y is kept here: x and isRelative are dropped, while Mapsui's Offset keeps X, Y and
        /// IsRelative.
        /// </summary>
        public Offset(double x, double y, bool isRelative = false) { Y = y; }
        public double Y { get; set; }
    }

    public class Brush
    {
        public Color Color { get; set; }
    }

    public class Color
    {
        Color() { }

        /// <summary>Parses "#RRGGBB" (the value is not kept: nothing is drawn).</summary>
        public static Color FromString(string color)
        {
            if (color == null || color.Length != 7 || color[0] != '#'
                || !int.TryParse(color.AsSpan(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _))
                throw new FormatException($"Not a colour of the form #RRGGBB: '{color}'");
            return new Color();
        }
    }
}
