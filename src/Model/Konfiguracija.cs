using SQLite;

namespace CalleTia.Model
{
    /// <summary>
    /// Config row keyed by a string ConfigID, with no automatic key.
    /// </summary>
    public class Konfiguracija
    {
        [PrimaryKey]
        public string ConfigID { get; set; }
        public string OpstineVersion { get; set; } //Ovo je za sve opstine
    }
}
