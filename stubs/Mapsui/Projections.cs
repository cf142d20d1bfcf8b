// Stand-in for Mapsui (namespaces Mapsui.Projections, Mapsui.Extensions): the spherical mercator
// projection (EPSG:4326 <-> EPSG:3857) by its real formulas, and the ToMPoint extension.
namespace Mapsui.Projections
{
    public static class SphericalMercator
    {
        const double Radius = 6378137.0;
        const double D2R = Math.PI / 180.0;

        /// <summary>WGS84 longitude/latitude (degrees) to web-mercator metres.</summary>
        public static (double x, double y) FromLonLat(double lon, double lat) =>
            (Radius * lon * D2R, Radius * Math.Log(Math.Tan(Math.PI / 4 + lat * D2R / 2)));

        /// <summary>Web-mercator metres to WGS84 longitude/latitude (degrees).</summary>
        public static (double lon, double lat) ToLonLat(double x, double y) =>
            (x / Radius / D2R, (2 * Math.Atan(Math.Exp(y / Radius)) - Math.PI / 2) / D2R);
    }

    /// <summary>Projects coordinates between the two systems the app names.</summary>
    internal static class Projection
    {
        static bool IsWgs84(string crs) => string.Equals(crs, "EPSG:4326", StringComparison.OrdinalIgnoreCase);
        static bool IsMercator(string crs) => string.Equals(crs, "EPSG:3857", StringComparison.OrdinalIgnoreCase);

        public static (double x, double y) Project(string from, string to, double x, double y)
        {
            if (string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to) || string.Equals(from, to, StringComparison.OrdinalIgnoreCase))
                return (x, y);
            if (IsWgs84(from) && IsMercator(to)) return SphericalMercator.FromLonLat(x, y);
            if (IsMercator(from) && IsWgs84(to)) return SphericalMercator.ToLonLat(x, y);
            throw new NotSupportedException($"Projection from {from} to {to} is not supported.");
        }
    }
}

namespace Mapsui.Extensions
{
    public static class PointExtensions
    {
        public static MPoint ToMPoint(this (double x, double y) point) => new MPoint(point.x, point.y);
    }
}
