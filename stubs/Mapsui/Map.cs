// Stand-in for Mapsui (namespace Mapsui): the map, its navigator, points, features and map info,
// only the members CalleTia calls. Written from the app's calls; nothing is drawn.
using System.Collections;
using Mapsui.Layers;
using Mapsui.Widgets;

namespace Mapsui
{
    /// <summary>A point in map ("world") coordinates.</summary>
    public class MPoint
    {
        public MPoint(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>A feature: geometry plus named fields (feature["Label"]).</summary>
    public interface IFeature
    {
        object this[string key] { get; set; }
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
        public void Add(params ILayer[] layer) => layers.AddRange(layer);
        public IEnumerator<ILayer> GetEnumerator() => layers.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Where the map looks (nothing is drawn, so going there changes nothing).</summary>
    public class Navigator
    {
        public void NavigateTo(MPoint center, double resolution) { }
    }

    /// <summary>What was hit by a tap: the feature.</summary>
    public class MapInfo
    {
        public IFeature Feature { get; set; }
    }
}
