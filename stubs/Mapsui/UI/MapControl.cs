// Stand-in for Mapsui.UI.Maui (namespaces Mapsui.UI, Mapsui.UI.Maui): the map control and map view.
// Nothing is drawn: the console screen lists the control's map features (IScreenItemsView) and taps them.
using System.Globalization;
using Mapsui.Layers;
using Mapsui.Projections;

namespace Mapsui.UI
{
    public class MapInfoEventArgs : EventArgs
    {
        public MapInfo MapInfo { get; set; }
    }
}

namespace Mapsui.UI.Maui
{
    /// <summary>Shows a map. For the screen: one item per feature of each enabled map-info layer.</summary>
    public class MapControl : Microsoft.Maui.Controls.View, Microsoft.Maui.Controls.IScreenItemsView
    {
        Map map;

        public Map Map
        {
            get => map;
            set
            {
                map = value;
                map?.Home?.Invoke(map.Navigator);
            }
        }

        /// <summary>Raised when a feature of a map-info layer is tapped.</summary>
        public event EventHandler<Mapsui.UI.MapInfoEventArgs> Info;

        /// <summary>Each listed feature with its layer, in layer order then feature order.</summary>
        List<(Layer Layer, IFeature Feature)> InfoFeatures()
        {
            var list = new List<(Layer, IFeature)>();
            if (map == null) return list;
            foreach (var layer in map.Layers.OfType<Layer>())
            {
                if (!layer.Enabled || !layer.IsMapInfoLayer || layer.DataSource == null) continue;
                // Only point features are listed, while Mapsui can also report taps on lines and
                // polygons.
                foreach (var feature in layer.DataSource.GetFeatures())
                    if (feature is PointFeature) list.Add((layer, feature));
            }
            return list;
        }

        /// <summary>"&lt;Label&gt; (&lt;lon&gt;, &lt;lat&gt;)": the feature's "Label" field (else the layer's name)
        /// and its WGS84 position, 6 decimals, invariant culture.</summary>
        public IReadOnlyList<string> GetScreenItems() =>
            InfoFeatures().Select(i => Describe(i.Layer, (PointFeature)i.Feature)).ToList();

        public void TapScreenItem(int index)
        {
            var items = InfoFeatures();
            if (index < 0 || index >= items.Count) throw new ArgumentOutOfRangeException(nameof(index));
            // Only Feature is set here; Mapsui's tap info also carries the layer and the world
            // position.
            Info?.Invoke(this, new Mapsui.UI.MapInfoEventArgs { MapInfo = new MapInfo { Feature = items[index].Feature } });
        }

        static string Describe(Layer layer, PointFeature feature)
        {
            var label = feature["Label"]?.ToString();
            if (string.IsNullOrEmpty(label)) label = layer.Name;
            double lon = feature.Point.X, lat = feature.Point.Y;
            if (string.Equals(layer.DataSource.CRS, "EPSG:3857", StringComparison.OrdinalIgnoreCase))
                (lon, lat) = SphericalMercator.ToLonLat(lon, lat);
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1:F6}, {2:F6})", label, lon, lat);
        }
    }

    /// <summary>Holds a MapControl as its Content (the app sets Content = mapControl).</summary>
    public class MapView : Microsoft.Maui.Controls.ContentView
    {
    }
}
