/*
 * Carries one observation's location summary. Coordinates appear both as doubles and as the
 * strings wgsPointX and wgsPointY, alongside a place name, municipality name, optional priority
 * class and a date kept as text.
 */
using Newtonsoft.Json;

namespace CalleTia.Model
{
    public class HelpItemObservation
    {
        public double xCoord { get;set; }
        public double yCoord { get; set; }
        public string location { get; set; }
        public Guid geolocationUuId { get; set; }
        public string wgsPointX { get; set; }
        public string wgsPointY { get; set; }
        public string lsgName { get; set; }
        public Nullable<int> priorityClass { get; set; }
        public string obsDate { get; set; }
    }
}
