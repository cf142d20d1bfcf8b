/*
 * Stores one observation as a sqlite-net row keyed by Observation_uuid and linked to its location
 * through Geolocation_uuid. The hazard lists, traffic, infrastructure and media members are all
 * [Ignore]d, so the row holds only scalar fields. Those parts travel in JSON, or sit in their own
 * tables that carry the same observation uuid.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Observation
    {
        [PrimaryKey]
        [JsonProperty("observationUuId")]
        public Guid Observation_uuid {  get; set; }
        [JsonProperty("observationId")]
        public int ObservationId { get; set; }
        /// <summary>
        /// The JSON key obsDate fills DateAdded. The property is nullable, so a missing date stays
        /// null.
        /// </summary>
        [JsonProperty("obsDate")]
        public Nullable<DateTime> DateAdded { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// CurrentActive and UserName have no JsonProperty and are serialized under their C# names.
        /// </summary>
        public Boolean CurrentActive { get; set; }
        [JsonProperty("userId")]
        public string UserId { get; set; }
        public string UserName { get; set; }
        [JsonProperty("geolocationUuId")]
        public Guid Geolocation_uuid { get; set; }
        public int GeolocationId { get; set; }
        //Pripremi listu landsllide-a
        [Ignore]
        [JsonProperty("landslideList")]
        public List<Landslide> LandslideList { get; set; }
        //Pripremi listu rockfall-a
        [Ignore]
        [JsonProperty("rockFallList")]
        public List<Rockfall> RockFallList { get; set; }
        //Pripremi listu flood-a
        [Ignore]
        [JsonProperty("floodList")]
        public List<Flood> FloodList { get; set; }
        //Pripremi listu flashflood-a
        [Ignore]
        [JsonProperty("flashfloodList")]
        public List<Flashflood> FlashfloodList { get; set; }
        [Ignore]
        [JsonProperty("trafficObject")]
        public Traffic TrafficObject { get; set; }
        [Ignore]
        [JsonProperty("infrastructureObject")]
        public Infrastructure InfrastructureObject { get; set; }
        [Ignore]
        [JsonProperty("multimediaList")]
        public List<MultimedijaWeb> MultimedijaList { get; set; }
    }
}
