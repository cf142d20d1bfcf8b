// Stand-in for BruTile (namespaces BruTile, BruTile.Web, BruTile.Wmsc, BruTile.Predefined, BruTile.Cache,
// BruTile.MbTiles): the tile-source types the app builds; their arguments are not kept, no tile is requested
// and no file is opened.
using SQLite;

namespace BruTile
{
    public interface ITileSchema { }

    public class TileSchema : ITileSchema
    {
        public string Srs { get; set; } = "";
        public string Format { get; set; } = "";
    }

    public interface ITileProvider { }

    public interface ITileSource { }

    public class TileSource : ITileSource
    {
        public TileSource(ITileProvider tileProvider, ITileSchema tileSchema) { }
        public string Name { get; set; } = "";
    }
}

namespace BruTile.Cache
{
    /// <summary>A tile cache kept between runs (the app only declares one, never set).</summary>
    public interface IPersistentCache<T> { }
}

namespace BruTile.Web
{
    /// <summary>Builds the address of a tile.</summary>
    public interface IRequest { }

    public class HttpTileProvider : ITileProvider
    {
        public HttpTileProvider(IRequest request, BruTile.Cache.IPersistentCache<byte[]> persistentCache = null) { }
    }
}

namespace BruTile.Wmsc
{
    /// <summary>A WMS-C tile request: the service address, its schema, layers and styles.</summary>
    public class WmscRequest : BruTile.Web.IRequest
    {
        public WmscRequest(Uri baseUrl, ITileSchema schema, IEnumerable<string> layers, IEnumerable<string> styles) { }
    }
}

namespace BruTile.Predefined
{
    /// <summary>The Dutch national tile schema (RD New, EPSG:28992).</summary>
    public class WkstNederlandSchema : TileSchema { }
}

namespace BruTile.MbTiles
{
    /// <summary>Tiles from an MBTiles (SQLite) file. The file is not opened here.</summary>
    public class MbTilesTileSource : ITileSource
    {
        public MbTilesTileSource(SQLiteConnectionString connectionString, ITileSchema schema = null) { }
    }
}
