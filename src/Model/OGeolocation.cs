/*
 * Stores one location as a sqlite-net row keyed by Geolocation_uuid and as JSON. The keys xCoord
 * and yCoord fill Lat and Lon, so Lat carries the x value and Lon the y value. LsgName is not
 * stored but is still serialized.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class OGeolocation
    {
        [PrimaryKey]
        [JsonProperty("geolocationUuId")]
        public Guid Geolocation_uuid { get; set; }
        [JsonProperty("lsgid")]
        public int Lsgid { get; set; }
        [JsonProperty("xCoord")]
        public double Lat { get; set; }
        [JsonProperty("yCoord")]
        public double Lon { get; set; }
        [JsonProperty("location")]
        public string Location { get; set; }           
        [JsonProperty("priorityClass")]
        public Nullable<int> Priority_class { get; set; }
        public int Id { get; set; }
        public bool IsExported {  get; set; }
        [Ignore]
        public string LsgName { get; set; }
    }
}
