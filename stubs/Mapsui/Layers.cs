// Stand-in for Mapsui (namespace Mapsui.Layers): layers and point features,
// only the members CalleTia calls. Written from the app's calls; nothing is drawn.
using Mapsui.Providers;
using Mapsui.Styles;

namespace Mapsui.Layers
{
    public interface ILayer { }

    public abstract class BaseLayer : ILayer
    {
        public string Name { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public bool IsMapInfoLayer { get; set; }
        public IStyle Style { get; set; }
    }

    /// <summary>A layer over a feature provider.</summary>
    public class Layer : BaseLayer
    {
        public IProvider DataSource { get; set; }
    }

    /// <summary>A feature at one point.</summary>
    public class PointFeature : IFeature
    {
        readonly Dictionary<string, object> fields = new();

        public PointFeature(MPoint point) { Point = point; }
        /// <summary>A copy of <paramref name="feature"/> (fields and styles) at another point.</summary>
        public PointFeature(PointFeature feature, MPoint point) : this(point)
        {
            foreach (var kv in feature.fields) fields[kv.Key] = kv.Value;
            foreach (var s in feature.Styles) Styles.Add(s);
        }

        public MPoint Point { get; }
        public ICollection<IStyle> Styles { get; } = new List<IStyle>();

        /// <summary>The field's value, or null when the feature has no such field.</summary>
        public object this[string key]
        {
            get => fields.TryGetValue(key, out var v) ? v : null;
            set => fields[key] = value;
        }
    }
}
