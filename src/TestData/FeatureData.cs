/*
 * Builds a fixed list of test map features. Each City record becomes a Mapsui PointFeature placed
 * at its coordinates and tagged with NAME, COUNTRY and POPULATION fields that other code can look
 * up by key.
 */
using System.Collections.Generic;
using System.Linq;
using Mapsui;
using Mapsui.Layers;
using Mapsui.Providers;

namespace CalleTia.TestData;
#nullable disable
public class FeatureData
{
    public static IEnumerable<IFeature> GenerateTop100()
    {
        var cities = new List<City>
            {
                new()
                {
                    CityName = "Kraljevo",
                    Lat = 4841816.157,
                    Long = 470539.4907,
                    Population = 15834918,
                    Country = "Indiaa",
                }
            };

        // ToList runs the projection once, so enumerating the result again returns the same
        // feature objects instead of building new ones.
        return cities.Select(item =>
            {
                // MPoint takes x first, so Long gives the horizontal coordinate and Lat the
                // vertical one.
                var feature = new PointFeature(new MPoint(item.Long, item.Lat));
                feature["NAME"] = item.CityName;
                feature["COUNTRY"] = item.Country;
                feature["POPULATION"] = item.Population;
                return feature;
            })
            .ToList();
    }

    public class City
    {
        public string CityName { get; init; } = "";
        public double Lat { get; init; }
        public double Long { get; init; }
        public long Population { get; init; }
        public string Country { get; init; }
    }
}
