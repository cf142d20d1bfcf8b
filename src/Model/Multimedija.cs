/*
 * Defines two media shapes. Multimedija is a local row with an auto-incremented Id that links a
 * file path to a geolocation. MultimedijaWeb is the per-observation entry held in the media lists
 * of ItemObservation and Observation.
 */
using SQLite;

namespace CalleTia.Model
{
    public  class Multimedija
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public Guid GeolocationUUID { get; set; }
        public string Path { get; set; }
    }

    public class MultimedijaWeb
    {
        public Guid m_media_uuid { get; set; }
        public Guid observation_uuid { get; set; }
        public string path { get; set; }
        public string name { get; set; }
        public string format { get; set; }
    }

}
