/*
 * Holds one flood record as a sqlite-net row keyed by Flood_uuid and as a JSON object with the
 * listed keys, tied to its observation by observationUuId. Members marked [Ignore] are left out of
 * the table but still serialized. Those marked [JsonIgnore] are stored but not serialized.
 * Glossary and IsEditBtnVisible carry both marks, so they stay in memory only.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Flood
    {
        [JsonProperty("floodUuId")]
        [PrimaryKey]
        public Guid Flood_uuid { get; set; }
        [JsonProperty("floodId")]
        public int FloodId { get; set; }
        [JsonProperty("floodwayWidth")]
        public double FloodwayWidth { get; set; }
        [JsonProperty("floodFringeWidth")]
        public double FloodFringeWidth { get; set; }
        [JsonProperty("levelAboveNormal")]
        public double LevelAboveNormal { get; set; }
        [JsonProperty("levelAboveRoad")]
        public double LevelAboveRoad { get; set; }
        [JsonProperty("frequency")]
        public int frequency { get; set; }
        [Ignore]
        public string FrequencyString { get; set; }
        /// <summary>
        /// Only this string form of the triggers is stored. FloodTriggerList is the form that
        /// travels in JSON under floodTrigger, so each must be filled from the other when crossing
        /// between the two.
        /// </summary>
        [JsonIgnore]
        public string FloodTrigger { get; set; }
        [Ignore]
        [JsonProperty("floodTrigger")]
        public int[] FloodTriggerList { get; set; }
        [Ignore]
        public string FloodTriggerString { get; set; }
        [JsonProperty("protectionStatus")]
        public int ProStatus { get; set; }
        [Ignore]
        public string ProStatusString { get; set; }
        [JsonProperty("regulationDate")]
        public string InstallDate { get; set; }
        [JsonProperty("regulationCost")]
        public Nullable<int> InstallCost { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateUpdate { get; set; }
        public DateTime? DateDeleted { get; set; }
        [JsonProperty("observationUuId")]
        public Guid Observation_uuid { get; set; }
        public int ObservationID { get; set; }
        public bool IsExportedOnServer { get; set; }
        [Ignore]
        [JsonIgnore]
        public Glossary Glossary { get; set; }
        [Ignore]
        [JsonIgnore]
        public bool IsEditBtnVisible { get; set; } = true;
    }
}
