/*
 * Holds one flash-flood record as a sqlite-net row keyed by FFlood_uuid and as a JSON object with
 * camel-case keys, linked to its observation through Observation_uuid. [Ignore] members are
 * serialized but not stored. [JsonIgnore] members are stored but not serialized. Glossary and
 * IsEditBtnVisible carry both marks, so they live in memory only.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Flashflood
    {
        [JsonProperty("fFloodUuId")]
        [PrimaryKey]
        public Guid FFlood_uuid { get; set; }
        [JsonProperty("fFloodId")]
        public int FFloodId { get; set; }
        [JsonProperty("width")]
        public double Width { get; set; }
        [JsonProperty("runout")]
        public double Runout { get; set; }
        [JsonProperty("levelAboveNormal")]
        public double LevelAboveNormal { get; set; }
        [JsonProperty("levelAboveRoad")]
        public double LevelAboveRoad { get; set; }
        [JsonProperty("frequency")]
        public int frequency { get; set; }
        [Ignore]
        public string FrequencyString { get; set; }
        /// <summary>
        /// The trigger set exists in two forms: this string is the stored column, and
        /// FlashfloodTriggerList is the JSON array under fFloodTrigger. Code moving a record
        /// between the table and JSON has to fill one from the other, because this class does not
        /// link them.
        /// </summary>
        [JsonIgnore]
        public string FlashfloodTrigger { get; set; }
        [JsonProperty("fFloodTrigger")]
        [Ignore]
        public int[] FlashfloodTriggerList { get; set; }
        [Ignore]
        public string FlashfloodTriggerString { get; set; }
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
        public bool IsEditBtnVisible{ get; set; } = true;

    }


}
