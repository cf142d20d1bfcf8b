/*
 * Stores the traffic impact of one observation as a row keyed by Observation_uuid, so there is at
 * most one per observation. Road function, interruption type and flow type are held as integer
 * codes.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Traffic
    {
        /// <summary>
        /// TrafficId starts at 1 on each new instance and is not the table key.
        /// </summary>
        [JsonProperty("trafficId")]
        public int TrafficId { get; set; } = 1; //Default
        [PrimaryKey]
        [JsonProperty("observationUuId")]
        public Guid Observation_uuid {  get; set; }
        [JsonProperty("roadFunction")]
        public int RoadFunction { get; set; }
        [JsonProperty("trafficTypeInterruption")]
        public int TrafTypeInterrupt { get; set; }
        [JsonProperty("trafficTypeFlow")]
        public int TrafTypeFlow { get; set; }
        [JsonProperty("alternativeRoutes")]
        public bool AltRoutes { get; set; }
        [JsonProperty("estimatedLength")]
        public Nullable<double> EstLength { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateUpdate { get; set; }
        public DateTime? DateDeleted { get; set; }
        public int ObservationID { get; set; }
        public bool IsExportedOnServer { get; set; }
    }
}
