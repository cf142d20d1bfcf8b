/*
 * Stores one rockfall as a sqlite-net row keyed by Rockfall_uuid and as JSON tied to its
 * observation by observationUuId. Its measurements are float, unlike the doubles of the other
 * hazards. Triggers exist twice: the stored RockfallTrigger string and the JSON-only rfallTrigger
 * array. The three *String members are JSON-only, while Glossary and IsEditBtnVisible stay in
 * memory.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Rockfall
    {
        [PrimaryKey]
        [JsonProperty("rockfallUuId")]
        public Guid Rockfall_uuid { get; set; }
        [JsonProperty("rockfallId")]
        public int RockfallId { get; set; }
        [JsonProperty("runout")]
        public float Runout { get; set; }
        /// <summary>
        /// ReleaseHeight and BlockVolume are nullable, so either can be left empty, while Runout
        /// defaults to 0.
        /// </summary>
        [JsonProperty("releaseHeight")]
        public Nullable<float> ReleaseHeight { get; set; }
        [JsonProperty("blockVolume")]
        public Nullable<float> BlockVolume { get; set; }
        [JsonProperty("frequency")]
        public int Frequency { get; set; }
        [Ignore]
        public string FrequencyString { get; set; }
        [JsonIgnore]
        public string RockfallTrigger { get; set; }
        [Ignore]
        [JsonProperty("rfallTrigger")]
        public int[] RockfallTriggerList { get; set; }
        [Ignore]
        public string RockfallTriggerString { get; set; }
        [JsonProperty("activity")]
        public int Activity { get; set; }
        [Ignore]
        public string ActivityString { get; set; }
        [JsonProperty("remedDate")]
        public string RemedDate { get; set; }
        [JsonProperty("remedCost")]
        public Nullable<int> RemedCost { get; set; }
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
