/*
 * Records road and structure damage for one observation as a sqlite-net row keyed by
 * Observation_uuid, so each observation has at most one such row, and as camel-case JSON. Most
 * measurements are nullable doubles, so a value not entered stays null. RoadWidth and
 * SurfaceCourse are non-nullable and default to 0. AffectedRoad is stored but not serialized,
 * while AffectedRoadList is serialized under affectedRoad but not stored.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
    public class Infrastructure
    {
        /// <summary>
        /// Every new instance starts with InfrastructureId at 1. It has no JsonProperty, so it is
        /// serialized under its C# name, and it is not the table key.
        /// </summary>
        public int InfrastructureId { get; set; } = 1;//Default
        [PrimaryKey]
        [JsonProperty("observationUuId")]
        public Guid Observation_uuid { get; set; }
        [JsonIgnore]
        public string AffectedRoad { get; set; }
        [JsonProperty("affectedRoad")]
        [Ignore]
        public int[] AffectedRoadList { get; set; }
        [JsonProperty("roadWidth")]
        public double RoadWidth { get; set; }
        [JsonProperty("apshaltLayers")]
        public Nullable<double> ApshaltLayers { get; set; }
        [JsonProperty("concreteLayers")]
        public Nullable<double> ConcreteLayers { get; set; }
        [JsonProperty("cobbledStone")]
        public Nullable<double> CobbledStone { get; set; }
        [JsonProperty("pavementStructure")]
        public Nullable<double> PavementStructure { get; set; }
        [JsonProperty("embankmentHeight")]
        public Nullable<double> EmbankmentHeight { get; set; }
        [JsonProperty("drainageElements")]
        public Nullable<double> DrainageElements { get; set; }
        [JsonProperty("bridgeSurfaceRepair")]
        public Nullable<double> BridgeSurfaceRepair { get; set; }
        [JsonProperty("bridgeStructureRepair")]
        public Nullable<double> BridgeStructureRepair { get; set; }
        [JsonProperty("bridgeLength")]
        public Nullable<double> BridgeLength { get; set; }
        [JsonProperty("wallRepairLength")]
        public Nullable<double> WallRepairLength { get; set; }
        [JsonProperty("newWallLength")]
        public Nullable<double> NewWallLength { get; set; }
        [JsonProperty("drainageObjects")]
        public Nullable<double> DrainageObjects { get; set; }
        /// <summary>
        /// OtherInfrastructure is a nullable int, unlike the double measurements around it.
        /// </summary>
        [JsonProperty("otherInfrastructure")]
        public Nullable<int> OtherInfrastructure { get; set; }
        [JsonProperty("surfaceCourse")]
        public int SurfaceCourse { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateUpdate { get; set; }
        public DateTime? DateDeleted { get; set; }
        public int ObservationID { get; set; }
        public bool IsExportedOnServer { get; set; }
    }
}
