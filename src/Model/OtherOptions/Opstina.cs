/*
 * A municipality row keyed by Lsg_id, filled from the JSON keys lsgId and name.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{
       public class Opstina
       {
            [PrimaryKey]
            [JsonProperty("lsgId")]
            public int Lsg_id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }  
       }
}
