/*
 * A language row keyed by Id, filled from the JSON keys id, naziv and kod. IsActive has no JSON
 * mapping.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleTia.Model
{

    public class OLanguage
    {
        [PrimaryKey]
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("naziv")]
        public string Name { get; set; }

        [JsonProperty("kod")]
        public string Code { get; set; }

        public bool IsActive { get; set; }


    }
}
