/*
 * Bundles everything about one observation for transfer: its geolocation, the observation itself,
 * its traffic and infrastructure parts, the four hazard lists and its media entries. Token is
 * copied from ConfigParam.webApiToken when the object is created. The hazard and media lists start
 * empty, while ObservationList starts null. Glossary is left out of JSON.
 */
using CalleTia.Configuration;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace CalleTia.Model
{
    public class ItemObservation
    {
        [JsonProperty("geolocation")]
        public OGeolocation OGeolocation {  get; set; }
        public List<Landslide> LandslideList { get; set; } = new List<Landslide>();
        public List<Flashflood> FlashfloodList { get; set; } = new List<Flashflood>();
        public List<Flood> FloodList { get; set; } = new List<Flood>();
        public List<Rockfall> RockfallList { get; set; } = new List<Rockfall>();
        [JsonProperty("observationList")]
        public List<Observation> ObservationList { get; set; }
        public Observation Observation {  get; set; }
        public Traffic Traffic { get; set;}
        public Infrastructure Infrastructure { get; set; }
        [JsonIgnore]
        public Glossary Glossary { get; set; }
        public string Token { get; set; } = ConfigParam.webApiToken;
        [JsonProperty("multimediaList")]
        public List<MultimedijaWeb> multimediaList = new List<MultimedijaWeb>();
    }
}
