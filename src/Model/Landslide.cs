/*
 * Stores one landslide as a sqlite-net row keyed by Landslide_uuid and as a JSON object linked to
 * its observation by observationUuId. Triggers are kept twice: as a stored string and, under
 * lslideTrigger, as a JSON-only array. FrequencyString, LandslideTriggerString and ActivityString
 * are also JSON-only, while Glossary and IsEditBtnVisible exist in memory only.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Landslide
    {
        [JsonProperty("landslideUuId")]
        [PrimaryKey]
        public Guid Landslide_uuid { get; set; }
        [JsonProperty("landslideId")]
        public int LandslideId { get; set; }
        [JsonProperty("length")]
        public double Length { get; set; }
        [JsonProperty("width")]
        public double Width { get; set; }
        [JsonProperty("depth")]
        public Nullable<double> Depth { get; set; }
        /// <summary>
        /// VisibleScarp is a plain bool while MainScarpHeight is nullable, so a height can stay
        /// null even when the scarp is marked visible.
        /// </summary>
        [JsonProperty("visibleScarp")]
        public bool VisibleScarp { get; set; }
        [JsonProperty("mainScarpHeight")]
        public Nullable<double> MainScarpHeight { get; set; }
        /// <summary>
        /// Area is held as given. Nothing in this class derives it from Length and Width, so code
        /// that changes either must set Area itself.
        /// </summary>
        [JsonProperty("area")]
        public double Area { get; set; }
        [JsonProperty("volume")]
        public Nullable<double> Volume { get; set; }
        [JsonProperty("frequency")]
        public int Frequency { get; set; }
        [Ignore]
        public string FrequencyString { get; set; }
        [JsonIgnore]
        public string LandslideTrigger { get; set; }
        [Ignore]
        [JsonProperty("lslideTrigger")]
        public int[] LandslideTriggerList { get; set; }
        [Ignore]
        public string LandslideTriggerString { get; set; }
        [JsonProperty("activity")]
        public int Activity { get; set; }
        [Ignore]
        public string ActivityString { get; set; }
        [JsonProperty("remedDate")]
        public string  RemedDate { get; set; }
        [JsonProperty("remedCost")]
        public Nullable<int> RemedCost { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateUpdate { get; set; }
        public DateTime? DateDeleted { get; set; }
        [JsonProperty("observationUuId")]
        public Guid Observation_uuid { get; set; }
        public int ObservationId { get; set; }
        public bool IsExportedOnServer { get; set; }
        [Ignore]
        [JsonIgnore]
        public Glossary Glossary { get; set; }
        [Ignore]
        [JsonIgnore]
        public bool IsEditBtnVisible { get; set; } = true;
    }
}
