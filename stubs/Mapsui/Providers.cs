// Stand-in for Mapsui (namespace Mapsui.Providers): feature providers, with real projection,
// only the members CalleTia calls (GetFeatures is what the map control reads).
using Mapsui.Layers;
using Mapsui.Projections;

namespace Mapsui.Providers
{
    public interface IProvider
    {
        /// <summary>The coordinate system of the features this provider hands out, e.g. "EPSG:3857".</summary>
        string CRS { get; set; }
        IEnumerable<IFeature> GetFeatures();
    }

    /// <summary>Features kept in memory.</summary>
    public class MemoryProvider : IProvider
    {
        public MemoryProvider(IEnumerable<IFeature> features) { Features = features.ToList(); }
        public IReadOnlyList<IFeature> Features { get; }
        public string CRS { get; set; } = "";
        public IEnumerable<IFeature> GetFeatures() => Features;
    }

    /// <summary>Hands out its source's features projected from the source's CRS to its own CRS.</summary>
    public class ProjectingProvider : IProvider
    {
        readonly IProvider source;
        public ProjectingProvider(IProvider provider) { source = provider; }
        public string CRS { get; set; } = "";

        public IEnumerable<IFeature> GetFeatures()
        {
            foreach (var f in source.GetFeatures())
            {
                if (f is PointFeature p)
                {
                    var (x, y) = Projection.Project(source.CRS, CRS, p.Point.X, p.Point.Y);
                    yield return new PointFeature(p, new MPoint(x, y));
                }
                else yield return f;
            }
        }
    }
}
