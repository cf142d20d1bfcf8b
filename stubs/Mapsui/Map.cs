// Stand-in for Mapsui (namespace Mapsui): the map, its navigator, points, features and map info,
// only the members CalleTia calls. Written from the app's calls; nothing is drawn.
using System.Collections;
using Mapsui.Layers;
using Mapsui.Styles;
using Mapsui.Widgets;

namespace Mapsui
{
    /// <summary>A point in map ("world") coordinates.</summary>
    public class MPoint
    {
        public MPoint() { }
        public MPoint(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public override string ToString() => FormattableString.Invariant($"({X}, {Y})");
    }

    /// <summary>A feature: geometry plus named fields (feature["Label"]) and its own styles.</summary>
    public interface IFeature
    {
        object this[string key] { get; set; }
        IEnumerable<string> Fields { get; }
        ICollection<IStyle> Styles { get; }
    }

    /// <summary>The map: its layers, widgets, home action and the zoom levels.</summary>
    public class Map
    {
        /// <summary>Resolutions (metres per pixel) of the web-mercator zoom levels 0..19.</summary>
        static readonly IReadOnlyList<double> WebMercatorResolutions =
            Enumerable.Range(0, 20).Select(z => 2 * Math.PI * 6378137.0 / 256.0 / Math.Pow(2, z)).ToArray();

        public LayerCollection Layers { get; } = new();
        public List<IWidget> Widgets { get; } = new();
        public Navigator Navigator { get; } = new();
        /// <summary>Called with the navigator when the map is first shown (MapControl.Map is set).</summary>
        public Action<Navigator> Home { get; set; } = n => { };
        public IReadOnlyList<double> Resolutions => WebMercatorResolutions;
        public bool RotationLock { get; set; }
    }

    /// <summary>The map's layers, in drawing order.</summary>
    public class LayerCollection : IEnumerable<ILayer>
    {
        readonly List<ILayer> layers = new();
        public int Count => layers.Count;
        public void Add(params ILayer[] layer) => layers.AddRange(layer);
        public IEnumerator<ILayer> GetEnumerator() => layers.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Where the map looks: centre and resolution.</summary>
    public class Navigator
    {
        public Viewport Viewport { get; private set; }
        public void NavigateTo(MPoint center, double resolution) =>
            Viewport = new Viewport { CenterX = center.X, CenterY = center.Y, Resolution = resolution };
    }

    public record struct Viewport
    {
        public double CenterX { get; init; }
        public double CenterY { get; init; }
        public double Resolution { get; init; }
    }

    /// <summary>What was hit by a tap: the feature and its layer.</summary>
    public class MapInfo
    {
        public IFeature Feature { get; set; }
        public ILayer Layer { get; set; }
        public MPoint WorldPosition { get; set; }
    }
}
