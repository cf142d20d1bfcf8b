// Stand-in for Mapsui (namespaces Mapsui.Tiling, Mapsui.Tiling.Layers, Mapsui.Widgets, Mapsui.Widgets.Zoom):
// tile layers and widgets as values only (no tiles are fetched, nothing is drawn).
using BruTile;
using Mapsui.Layers;

namespace Mapsui.Tiling.Layers
{
    public class TileLayer : BaseLayer
    {
        public TileLayer(ITileSource tileSource) { }
    }
}

namespace Mapsui.Tiling
{
    public static class OpenStreetMap
    {
        public static Mapsui.Tiling.Layers.TileLayer CreateTileLayer() => new(null) { Name = "OpenStreetMap" };
    }
}

namespace Mapsui.Widgets
{
    public interface IWidget { }

    public abstract class Widget : IWidget
    {
        public double MarginX { get; set; } = 2;
        public double MarginY { get; set; } = 2;
    }
}

namespace Mapsui.Widgets.Zoom
{
    public class ZoomInOutWidget : Mapsui.Widgets.Widget { }
}
