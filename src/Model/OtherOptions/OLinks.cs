/*
 * Describes one road link as a table row keyed by linkid. Most numeric columns are nullable, so an
 * absent value stays null instead of 0. Beside the plain lsgid and lsg_name columns, lsg can hold
 * the matching Opstina object.
 */
using SQLite;

namespace CalleTia.Model
{
    public class OLinks
    {
        [PrimaryKey]
        public int linkid { get; set; }
        public string osm_id { get; set; }
        public int? code { get; set; }
        public string fclass { get; set; }
        public string name { get; set; }
        public string o_ref { get; set; }
        public string oneway { get; set; }
        public int? maxspeed { get; set; }
        public int? layer { get; set; }
        public string bridge { get; set; }
        public string tunnel { get; set; }
        public double? length_km { get; set; }
        public int? lsgid { get; set; }
        public double? normal_score { get; set; }
        public int? priority_class { get; set; }
        public double? sum_scores { get; set; }
        public int? num_points { get; set; }
        public double? risk_basec { get; set; }
        public double? final_class { get; set; }
        public string lsg_name { get; set; }

        public Opstina lsg { get; set; }
    }
}
