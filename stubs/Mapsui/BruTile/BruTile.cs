// Stand-in for BruTile (namespaces BruTile, BruTile.Web, BruTile.Wmsc, BruTile.Predefined, BruTile.Cache,
// BruTile.MbTiles): tile sources as values only. No tile is requested and no file is opened.
using SQLite;

namespace BruTile
{
    public interface ITileSchema
    {
        string Name { get; }
        string Srs { get; }
        string Format { get; }
    }

    public class TileSchema : ITileSchema
    {
        public string Name { get; set; } = "";
        public string Srs { get; set; } = "";
        public string Format { get; set; } = "";
    }

    public interface ITileProvider { }

    public interface ITileSource
    {
        string Name { get; }
        ITileSchema Schema { get; }
    }

    public class TileSource : ITileSource
    {
        public TileSource(ITileProvider tileProvider, ITileSchema tileSchema)
        {
            Provider = tileProvider;
            Schema = tileSchema;
        }
        public ITileProvider Provider { get; }
        public ITileSchema Schema { get; }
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

    /// <summary>A request from a URL template with {x}, {y}, {z}.</summary>
    public class BasicRequest : IRequest
    {
        public BasicRequest(string urlFormatter) { UrlFormatter = urlFormatter; }
        public string UrlFormatter { get; }
    }

    public class HttpTileProvider : ITileProvider
    {
        public HttpTileProvider(IRequest request, BruTile.Cache.IPersistentCache<byte[]> persistentCache = null)
        {
            Request = request;
            PersistentCache = persistentCache;
        }
        public IRequest Request { get; }
        public BruTile.Cache.IPersistentCache<byte[]> PersistentCache { get; }
    }
}

namespace BruTile.Wmsc
{
    /// <summary>A WMS-C tile request: the service address, its schema, layers and styles.</summary>
    public class WmscRequest : BruTile.Web.IRequest
    {
        public WmscRequest(Uri baseUrl, ITileSchema schema, IEnumerable<string> layers, IEnumerable<string> styles)
        {
            BaseUrl = baseUrl;
            Schema = schema;
            Layers = layers.ToList();
            Styles = styles.ToList();
        }
        public Uri BaseUrl { get; }
        public ITileSchema Schema { get; }
        public IReadOnlyList<string> Layers { get; }
        public IReadOnlyList<string> Styles { get; }
    }
}

namespace BruTile.Predefined
{
    /// <summary>The Dutch national tile schema (RD New, EPSG:28992).</summary>
    public class WkstNederlandSchema : TileSchema
    {
        public WkstNederlandSchema()
        {
            Name = "WKSTNederland";
            Srs = "EPSG:28992";
            Format = "png";
        }
    }
}

namespace BruTile.MbTiles
{
    /// <summary>Tiles from an MBTiles (SQLite) file. The path is kept; the file is not opened here.</summary>
    public class MbTilesTileSource : ITileSource
    {
        public MbTilesTileSource(SQLiteConnectionString connectionString, ITileSchema schema = null)
        {
            ConnectionString = connectionString;
            Schema = schema ?? new TileSchema { Name = "GlobalSphericalMercator", Srs = "EPSG:3857", Format = "png" };
            Name = System.IO.Path.GetFileNameWithoutExtension(connectionString.DatabasePath);
        }
        public SQLiteConnectionString ConnectionString { get; }
        public ITileSchema Schema { get; }
        public string Name { get; }
    }
}
