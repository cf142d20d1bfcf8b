// Stand-in for Mapsui (namespaces Mapsui.Tiling, Mapsui.Tiling.Layers, Mapsui.Widgets, Mapsui.Widgets.Zoom):
// tile layers and widgets as values only (no tiles are fetched, nothing is drawn).
using BruTile;
using BruTile.Predefined;
using BruTile.Web;
using Mapsui.Layers;

namespace Mapsui.Tiling.Layers
{
    public class TileLayer : BaseLayer
    {
        public TileLayer(ITileSource tileSource)
        {
            TileSource = tileSource;
            Name = tileSource?.Name ?? "";
        }
        public ITileSource TileSource { get; }
    }
}

namespace Mapsui.Tiling
{
    public static class OpenStreetMap
    {
        public static Mapsui.Tiling.Layers.TileLayer CreateTileLayer(string userAgent = null) =>
            new(new TileSource(new HttpTileProvider(new BasicRequest("https://tile.openstreetmap.org/{z}/{x}/{y}.png")),
                new TileSchema { Name = "GlobalSphericalMercator", Srs = "EPSG:3857", Format = "png" })
            { Name = "OpenStreetMap" });
    }
}

namespace Mapsui.Widgets
{
    public interface IWidget
    {
        double MarginX { get; set; }
        double MarginY { get; set; }
    }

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
