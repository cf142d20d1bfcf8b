using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using CalleTia.ViewModels;
using Mapsui.UI;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using SQLite;
using System.Net.Http.Json;

namespace CalleTia.Services
{
    /// <summary>
    /// Static wrapper over one SQLite connection opened on first use. Every public method calls
    /// Init first, so the connection and all tables exist before any query.
    /// </summary>
    public static class DbService
    {

        static string _dbPath = Path.Combine(FileSystem.AppDataDirectory, "renralia.db");
        
        public static bool isUserLogedIn = false;
        static SQLiteConnection _db;
        /// <summary>
        /// Opens the connection once; later calls return at once. CreateTable adds a table only
        /// when it is missing, so stored rows survive restarts.
        /// </summary>
        static void Init()
        {
            if (_db is not null)
                return;

            _db = new SQLiteConnection(_dbPath);
            // Runs before the CreateTable calls, so tables dropped when the flag is true are
            // rebuilt empty. With false nothing is dropped.
            RecreateDB(false);
            _db.CreateTable<User>();
            _db.CreateTable<Konfiguracija>();
            _db.CreateTable<Opstina>();
            _db.CreateTable<OGeolocation>();
            _db.CreateTable<Observation>();
            _db.CreateTable<Landslide>();
            _db.CreateTable<Rockfall>();
            _db.CreateTable<Flood>();
            _db.CreateTable<Flashflood>();
            _db.CreateTable<Traffic>();
            _db.CreateTable<Infrastructure>();
            _db.CreateTable<Multimedija>();
            _db.CreateTable<OLanguage>();
           
        }
        static void RecreateDB(bool ShouldRecreate)
        {
            if (ShouldRecreate)
            { 
                //brisanje tabela za dizajn
                _db.DropTable<User>();
                _db.DropTable<Konfiguracija>();
                _db.DropTable<Opstina>();
                _db.DropTable<OGeolocation>();
                _db.DropTable<Observation>();
                _db.DropTable<Landslide>();
                _db.DropTable<Rockfall>();
                _db.DropTable<Flood>();
                _db.DropTable<Flashflood>();
                _db.DropTable<Traffic>();
                _db.DropTable<Infrastructure>();
                _db.DropTable<Multimedija>();
                _db.DropTable<OLanguage>();
            }
            
        }
        /*metode za podatke iz konfiguracije*****************************/
        public static void AddKonfiguracija(Konfiguracija ko)
        {
            Init();
            _db.Insert(ko);
        }

        public static void UpdateKonfiguracija(Konfiguracija ko)
        {
            Init();
            _db.Update(ko);
        }

        public static Konfiguracija GetKonfiguracija(string Id)
        {
            Init();
            // Loads the whole table and filters in memory. Returns null when no ConfigID matches.
            return _db.Table<Konfiguracija>().ToList().FirstOrDefault(k => k.ConfigID.Equals(Id));
        }

        /***************************************************************************/

        /*metode za opstine*****************************/
        public static void AddOpstina(Opstina op)
        {
            Init();
            _db.Insert(op);
        }

        public static void UpdateNewOpstina(List<Opstina> _listOp)
        {
            Init();
            // Replaces every municipality row with the given list. An empty list leaves the table
            // empty.
            _db.DeleteAll<Opstina>();
            foreach (Opstina op in _listOp)
            {
                _db.Insert(op);
            }
        }

        public static List<Opstina> GetOpstine()
        {
            Init();
            return _db.Table<Opstina>().ToList();
        }

        /***************************************************************************/

        /*metode za User*/

        public static void AddUser(User user)
        {
            Init();
            _db.Insert(user);
        }
        public static void UpdateUser(User user)
        {
            Init();
            _db.Update(user);
        }

        public static void RemoveUser(string id)
        {
            Init();
            _db.Table<User>().Delete(u => u.Id == id);
        }
        public static List<User> GetUsers()
        {
            Init();
            return _db.Table<User>().ToList();
        }

        /**********************************************************************/

        /*metode za podatke o opazanju*/

        public static void AddObservation()
        {
            // Persists the draft held in ConfigParam.NewObservationObject. The geolocation goes in
            // first because its uuid is copied into the observation and the multimedia rows.
            Init();
            ItemObservation io = ConfigParam.NewObservationObject;

            OGeolocation geo = io.OGeolocation;
            _db.Insert(geo);
            Guid geoLocationGUID = geo.Geolocation_uuid;
            Guid _observationGUID = ConfigParam.NewObservationObject.Observation.Observation_uuid;

            Observation observation = io.Observation;
            observation.Geolocation_uuid = geoLocationGUID;
            // Every stored observation gets ObservationId 1 and the local time as DateAdded.
            observation.ObservationId = 1;
            observation.DateAdded = DateTime.Now;
            _db.Insert(observation);

            List<Landslide> listLandslide = io.LandslideList;
            // Each hazard type is numbered from 1 on its own, e.g. three landslides get 1, 2, 3
            // and the first rockfall again gets 1. Every list must be non-null. InsertAll with
            // true writes each list in one transaction.
            int rbr = 1;       
            listLandslide.ForEach(l => l.Observation_uuid = _observationGUID);
            listLandslide.ForEach(l => l.LandslideId = rbr++);
            _db.InsertAll(listLandslide, true);

            List<Rockfall> listRockfall = io.RockfallList;
            rbr = 1;
            listRockfall.ForEach(l => l.Observation_uuid = _observationGUID);
            listRockfall.ForEach(l => l.RockfallId = rbr++);
            _db.InsertAll(listRockfall, true);

            List<Flood> listFlood = io.FloodList;
            rbr = 1;
            listFlood.ForEach(l => l.Observation_uuid = _observationGUID);
            listFlood.ForEach(l => l.FloodId = rbr++);
            _db.InsertAll(listFlood, true);

            List<Flashflood> listFflood = io.FlashfloodList;
            rbr = 1;
            listFflood.ForEach(l => l.Observation_uuid = _observationGUID);
            listFflood.ForEach(l => l.FFloodId = rbr++);
            _db.InsertAll(listFflood, true);

            Traffic traffic = io.Traffic;
            // Traffic and infrastructure are optional and are stored only when present.
            if (traffic != null)
            {
                traffic.Observation_uuid = _observationGUID;
                _db.Insert(traffic);
            }

            Infrastructure infra = io.Infrastructure;
            if (infra != null)
            {
                infra.Observation_uuid = _observationGUID;
                _db.Insert(infra);
            }

            // Images are linked by geolocation uuid, not observation uuid. GetMultimedija and the
            // export look them up the same way.
            foreach (string item in ConfigParam.ImagesPaths)
            {
                Multimedija mm = new Multimedija() { Path = item, GeolocationUUID = geoLocationGUID };
                AddMultimedija(mm);                
            }
        }

        public static List<ItemObservation> GeoLocationList()
        {
            Init();
            List<ItemObservation> _list = new List<ItemObservation>();
            List<OGeolocation> _tmpGeoList = _db.Table<OGeolocation>().ToList();
            foreach (OGeolocation item in _tmpGeoList)
            {
                var _item = new ItemObservation();
                _item.OGeolocation = item;
                // Needs an Opstina row for every geolocation's Lsgid. With no match the lookup
                // gives null and reading Name throws.
                _item.OGeolocation.LsgName = _db.Table<Opstina>().ToList().Where(o => o.Lsg_id == _item.OGeolocation.Lsgid).FirstOrDefault().Name;
                // Only the observation flagged CurrentActive is attached; null when none is.
                _item.Observation = _db.Table<Observation>().ToList().Where(o => o.Geolocation_uuid == _item.OGeolocation.Geolocation_uuid && o.CurrentActive == true).FirstOrDefault();
                _item.Glossary = ConfigParam.GlossaryData;
                _list.Add(_item);
            }
            return _list;
        }

        //the minimum observation is in Geolocation table
        public static List<HelpItemObservation> GeoLocationListDB()
        {
            Init();
            List<HelpItemObservation> _list = new List<HelpItemObservation>();
            List<OGeolocation> _tmpGeoList = _db.Table<OGeolocation>().ToList();
            foreach (OGeolocation item in _tmpGeoList)
            {
               
                HelpItemObservation h = new HelpItemObservation();  
                h.wgsPointX = item.Lon.ToString();
                h.wgsPointY = item.Lat.ToString(); 
                h.geolocationUuId = item.Geolocation_uuid;
                h.location = item.Location;
                _list.Add(h);
            }
            return _list;
        }

        /// <summary>
        /// Rebuilds a stored observation by geolocation uuid. It takes the first observation for
        /// that geolocation, ignoring CurrentActive. An observation must exist, because every child
        /// query reads its Observation_uuid.
        /// </summary>
        public static ItemObservation GetWholeObservation(Guid gID)
        {
            Init();
            ItemObservation _item = new();

            _item.OGeolocation = _db.Table<OGeolocation>().ToList().Where(g => g.Geolocation_uuid == gID).FirstOrDefault();
            _item.Observation = _db.Table<Observation>().ToList().Where(o => o.Geolocation_uuid == gID).FirstOrDefault();
            _item.LandslideList = _db.Table<Landslide>().Where(l => l.Observation_uuid == _item.Observation.Observation_uuid).ToList();
            _item.LandslideList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
            // Display strings come from stored ids through the current GlossaryData. Multi-id
            // triggers go through GetStringValues, single ids through GetTermValues.
            _item.LandslideList.ForEach(l => l.LandslideTriggerString = GetStringValues(l.LandslideTrigger, ConfigParam.GlossaryData.dm_trig_lslide.options));
            _item.LandslideList.ForEach(l => l.FrequencyString = GetTermValues(l.Frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
            _item.LandslideList.ForEach(l => l.ActivityString = GetStringValues(l.Activity.ToString(), ConfigParam.GlossaryData.ds_activity.options));

            _item.RockfallList = _db.Table<Rockfall>().Where(l => l.Observation_uuid == _item.Observation.Observation_uuid).ToList();
            _item.RockfallList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
            _item.RockfallList.ForEach(l => l.RockfallTriggerString = GetStringValues(l.RockfallTrigger, ConfigParam.GlossaryData.dm_trig_rfall.options));
            _item.RockfallList.ForEach(l => l.FrequencyString = GetTermValues(l.Frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
            _item.RockfallList.ForEach(l => l.ActivityString = GetStringValues(l.Activity.ToString(), ConfigParam.GlossaryData.ds_activity.options));

            _item.FloodList = _db.Table<Flood>().Where(l => l.Observation_uuid == _item.Observation.Observation_uuid).ToList();
            _item.FloodList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
            _item.FloodList.ForEach(l => l.FloodTriggerString = GetStringValues(l.FloodTrigger, ConfigParam.GlossaryData.dm_trig_flood.options));
            _item.FloodList.ForEach(l => l.FrequencyString = GetTermValues(l.frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
            _item.FloodList.ForEach(l => l.ProStatusString = GetTermValues(l.ProStatus.ToString(), ConfigParam.GlossaryData.ds_pro_status.options));

            _item.FlashfloodList = _db.Table<Flashflood>().Where(l => l.Observation_uuid == _item.Observation.Observation_uuid).ToList();
            _item.FlashfloodList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
            _item.FlashfloodList.ForEach(l => l.FlashfloodTriggerString = GetStringValues(l.FlashfloodTrigger, ConfigParam.GlossaryData.dm_trig_fflood.options));
            // For a single id GetStringValues gives the same term as GetTermValues, e.g. "3" gives
            // the term whose id is 3.
            _item.FlashfloodList.ForEach(l => l.FrequencyString = GetStringValues(l.frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
            _item.FlashfloodList.ForEach(l => l.ProStatusString = GetStringValues(l.ProStatus.ToString(), ConfigParam.GlossaryData.ds_pro_status.options));

            _item.Traffic = _db.Table<Traffic>().ToList().Where(t => t.Observation_uuid == _item.Observation.Observation_uuid).FirstOrDefault();
            _item.Infrastructure = _db.Table<Infrastructure>().ToList().Where(i => i.Observation_uuid == _item.Observation.Observation_uuid).FirstOrDefault();

            return _item;
        }

        public static OGeolocation GetOneGeolocation(Guid gID)
        {
            Init();
            OGeolocation _currentGeo;         
            _currentGeo = _db.Table<OGeolocation>().ToList().Where(g => g.Geolocation_uuid == gID).FirstOrDefault();         
            return _currentGeo;
        }

        /// <summary>
        /// Builds the same shape from an object received from the web service instead of the
        /// database. Only the first ObservationList entry is used, and any null child list is left
        /// null. Trigger arrays are joined to text first, e.g. [1, 4] becomes "1,4"; a null array
        /// becomes an empty string.
        /// </summary>
        public static ItemObservation GetWholeObservationWeb(ItemObservation itemObs)
        {
            Init();
            ItemObservation _item = new();

            _item.OGeolocation = itemObs.OGeolocation;
            _item.Observation = itemObs.ObservationList.FirstOrDefault();
            _item.LandslideList = itemObs.ObservationList.FirstOrDefault().LandslideList;
            if (_item.LandslideList != null)
            {
                _item.LandslideList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
                _item.LandslideList.ForEach(l => l.LandslideTriggerString = GetStringValues(string.Join(",", l.LandslideTriggerList ?? []), ConfigParam.GlossaryData.dm_trig_lslide.options));
                _item.LandslideList.ForEach(l => l.FrequencyString = GetTermValues(l.Frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
                _item.LandslideList.ForEach(l => l.ActivityString = GetStringValues(l.Activity.ToString(), ConfigParam.GlossaryData.ds_activity.options));
            }

            _item.RockfallList = itemObs.ObservationList.FirstOrDefault().RockFallList;
            if (_item.RockfallList != null)
            {
                _item.RockfallList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
                _item.RockfallList.ForEach(l => l.RockfallTriggerString = GetStringValues(string.Join(",", l.RockfallTriggerList ?? []), ConfigParam.GlossaryData.dm_trig_rfall.options));
                _item.RockfallList.ForEach(l => l.FrequencyString = GetTermValues(l.Frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
                _item.RockfallList.ForEach(l => l.ActivityString = GetStringValues(l.Activity.ToString(), ConfigParam.GlossaryData.ds_activity.options));
            }

            _item.FloodList = itemObs.ObservationList.FirstOrDefault().FloodList;
            if (_item.FloodList != null)
            {
                _item.FloodList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
                _item.FloodList.ForEach(l => l.FloodTriggerString = GetStringValues(string.Join(",", l.FloodTriggerList ?? []), ConfigParam.GlossaryData.dm_trig_flood.options));
                _item.FloodList.ForEach(l => l.FrequencyString = GetTermValues(l.frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
                _item.FloodList.ForEach(l => l.ProStatusString = GetTermValues(l.ProStatus.ToString(), ConfigParam.GlossaryData.ds_pro_status.options));
            }

            _item.FlashfloodList = itemObs.ObservationList.FirstOrDefault().FlashfloodList;
            if (_item.FlashfloodList != null)
            {
                _item.FlashfloodList.ForEach(l => l.Glossary = ConfigParam.GlossaryData);
                _item.FlashfloodList.ForEach(l => l.FlashfloodTriggerString = GetStringValues(string.Join(",", l.FlashfloodTriggerList ?? []), ConfigParam.GlossaryData.dm_trig_fflood.options));
                _item.FlashfloodList.ForEach(l => l.FrequencyString = GetStringValues(l.frequency.ToString(), ConfigParam.GlossaryData.ds_freq.options));
                _item.FlashfloodList.ForEach(l => l.ProStatusString = GetStringValues(l.ProStatus.ToString(), ConfigParam.GlossaryData.ds_pro_status.options));
            }

            _item.Traffic = itemObs.ObservationList.FirstOrDefault().TrafficObject;
            _item.Infrastructure = itemObs.ObservationList.FirstOrDefault().InfrastructureObject;
            if (_item.Infrastructure != null)
                _item.Infrastructure.AffectedRoad = _item.Infrastructure.AffectedRoadList == null ? null : string.Join(",", _item.Infrastructure.AffectedRoadList);            

            _item.multimediaList = itemObs.ObservationList.FirstOrDefault().MultimedijaList;
            return _item;
        }

        /// <summary>
        /// Maps comma-separated ids to their terms, e.g. "2,5" gives "term2,term5". Null or empty
        /// input gives an empty string. Every id must parse as an int and exist in the list, or the
        /// lookup throws. The last trailing comma is cut off.
        /// </summary>
        static string GetStringValues(string nizID, List<OptionListElement> ListaOpcija)
        {
            string tekst = string.Empty;
            foreach (string _item in (nizID ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                tekst += ListaOpcija.Where(tr => tr.id == Convert.ToInt32(_item)).FirstOrDefault().term;
                tekst += ",";
            }
            tekst = tekst.Length > 0 ? tekst.Remove(tekst.Length - 1, 1) : tekst;
            return tekst;
        }

        //za dropdown se nebrojevni podaci cuvaju i salju
        static string GetTermValues(string nizID, List<OptionListElement> ListaOpcija)
        {
            string tekst = string.Empty;
            tekst = ListaOpcija.Where(tr => tr.id == Convert.ToInt32(nizID)).FirstOrDefault().term;
            return tekst;
        }


        public static Rockfall GetRockfall(Guid gID)
        {
            Init();
            // Here the predicate is passed to the table query, so sqlite-net filters in SQL.
            // Returns null when no row matches.
            Rockfall rf = _db.Table<Rockfall>().FirstOrDefault(l => l.Rockfall_uuid == gID);
            return rf;
        }

        public static void UpdateRockfall(Rockfall rf)
        {
            Init();
            _db.Update(rf);
        }

        public static Landslide GetLandslide(Guid gID)
        {
            Init();
            Landslide ls = _db.Table<Landslide>().FirstOrDefault(l => l.Landslide_uuid == gID);
            return ls;
        }

        public static void UpdateLandslide(Landslide ls)
        {
            Init();
            _db.Update(ls);
        }

        public static Flood GetFlood(Guid gID)
        {
            Init();
            Flood fl = _db.Table<Flood>().FirstOrDefault(l => l.Flood_uuid == gID);
            return fl;
        }

        public static void UpdateFlood(Flood fl)
        {
            Init();
            _db.Update(fl);
        }

        public static Flashflood GetFlashflood(Guid gID)
        {
            Init();
            Flashflood ff = _db.Table<Flashflood>().FirstOrDefault(l => l.FFlood_uuid == gID);
            return ff;
        }

        public static void UpdateFlashflood(Flashflood ff)
        {
            Init();
            _db.Update(ff);
        }

        public static Traffic GetTraffic(Guid gID)
        {
            Init();
            // Traffic and infrastructure are looked up by their observation uuid, not by an id of
            // their own.
            Traffic tr = _db.Table<Traffic>().FirstOrDefault(l => l.Observation_uuid == gID);
            return tr;
        }

        public static void UpdateTraffic(Traffic tr)
        {
            Init();
            _db.Update(tr);
        }

        public static Infrastructure GetInfrastructure(Guid gID)
        {
            Init();
            Infrastructure inf = _db.Table<Infrastructure>().FirstOrDefault(l => l.Observation_uuid == gID);
            return inf;
        }

        public static void UpdateInfrastructure(Infrastructure inf)
        {
            Init();
            _db.Update(inf);
        }




        //export messages data
        public async static Task<string> ExportData(IList<object> _listForExport)
        {
            // Sends each selected observation in turn. It stops at the first failure and returns
            // that status. After all succeed it returns the last status, and "0" for an empty
            // list. Every element must be an ItemObservation, or the loop cast throws.
            Init();
            string statusId = "0";
            foreach (ItemObservation item in _listForExport)
            {
                OGeolocation _geolocation = item.OGeolocation;
                // The flag is set on the in-memory object now but written to SQLite only after the
                // server answers "200".
                _geolocation.IsExported = true;
                
                ItemObservation ItemObservationForExport = DbService.GetWholeObservation(_geolocation.Geolocation_uuid);
                if (ItemObservationForExport.Infrastructure != null && !string.IsNullOrEmpty(ItemObservationForExport.Infrastructure.AffectedRoad))
                {
                    // Comma strings stored locally are expanded to int arrays for the server, e.g.
                    // "1,3" becomes [1, 3]. Every part must parse as an int.
                    ItemObservationForExport.Infrastructure.AffectedRoadList = ItemObservationForExport.Infrastructure.AffectedRoad.Split(',').Select(int.Parse).ToArray();
                }

                foreach (Landslide itemLand in ItemObservationForExport.LandslideList)
                {
                    if (!string.IsNullOrEmpty(itemLand.LandslideTrigger))
                    {
                        itemLand.LandslideTriggerList = itemLand.LandslideTrigger.Split(',').Select(int.Parse).ToArray();
                    }
                }

                foreach (Rockfall item1 in ItemObservationForExport.RockfallList)
                {
                    if (!string.IsNullOrEmpty(item1.RockfallTrigger))
                    {
                        item1.RockfallTriggerList = item1.RockfallTrigger.Split(',').Select(int.Parse).ToArray();
                    }
                }

                foreach (Flood itemFld in ItemObservationForExport.FloodList)
                {
                    if (!string.IsNullOrEmpty(itemFld.FloodTrigger))
                    {
                        itemFld.FloodTriggerList = itemFld.FloodTrigger.Split(',').Select(int.Parse).ToArray();
                    }
                }

                foreach (Flashflood itemFfl in ItemObservationForExport.FlashfloodList)
                {
                   if (!string.IsNullOrEmpty(itemFfl.FlashfloodTrigger))
                    {
                        itemFfl.FlashfloodTriggerList = itemFfl.FlashfloodTrigger.Split(',').Select(int.Parse).ToArray();
                    }
                }

                //1. sending geo and od to web service via http post method
                string response0 = await ExportAsync(JsonConvert.SerializeObject(ItemObservationForExport).
                    Replace("OGeolocation", "Geolocation").
                    Replace("RockfallList", "RockFall").
                    Replace("LandslideList", "Landslide").
                    Replace("FlashfloodList", "Flashflood").
                    Replace("FloodList", "Flood").
                    Replace("obsDate", "DateAdded"));

                // The response body text itself must equal "200" to count as success.
                statusId = response0.ToString();
                
                //2. setting geolocation isExported to true in local sqlite table 
                if (statusId.Equals("200"))
                {                    
                    _db.Update(_geolocation);
                }
                else
                    return statusId;

                //3. sending multimedia via http post method
                List<Multimedija> _listMM = GetMultimedija(_geolocation.Geolocation_uuid);
                var _client = new HttpClient();
                // The upload is keyed by observation uuid, while the files were found by
                // geolocation uuid.
                string url = ConfigParam.Host + "Geolocation/UploadImages?uuid=" + ItemObservationForExport.Observation.Observation_uuid;
                using (var content = new MultipartFormDataContent())
                {
                    foreach (var mmItem in _listMM)
                    {
                        FileInfo fileInf = new FileInfo(mmItem.Path);
                        // Each stream is owned by its StreamContent. Disposing the multipart
                        // content at the end of the using block closes them.
                        var fileStream = fileInf.Open(FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);

                        content.Add(new StreamContent(fileStream), "files", Path.GetFileName(mmItem.Path));
                    }
                    // The POST is sent even with no files. Its status counts only when at least
                    // one file was attached.
                    var response1 = await _client.PostAsync(url, content);                   
                    if (_listMM.Count > 0 && !response1.IsSuccessStatusCode)
                        return ((int)response1.StatusCode).ToString();
                }
            }

            return statusId;
        }


        private async static Task<string> ExportAsync(string jsonString)
        {
            //naziv servera za razvoj
            string url = ConfigParam.Host + ConfigParam.ApiExportData;
            string result = string.Empty;
            using (var client = new HttpClient())
            {
                // The argument is already a JSON string, so PostAsJsonAsync sends it as a quoted
                // JSON string literal. The body is returned whatever the HTTP status.
                var response = await client.PostAsJsonAsync(url, jsonString);
                return await response.Content.ReadAsStringAsync();                
            }
        }


        //metode za slike
        public static void AddMultimedija(Multimedija mm)
        {
            Init();
            _db.Insert(mm);
        }

        public static List<Multimedija> GetMultimedija(Guid guid)
        {
            Init();
            List<Multimedija> _tmp = new();
            _tmp = _db.Table<Multimedija>().ToList().Where(m => m.GeolocationUUID == guid).ToList();
            return _tmp;
        }


        //metode za jezike
        public static void AddLng(OLanguage lng)
        {
            Init();
            _db.Insert(lng);
        }

        public static OLanguage GetLng()
        {
            Init();
            // The active language is the first row with IsActive; null when none is set.
            return _db.Table<OLanguage>().ToList().Where(l => l.IsActive).FirstOrDefault();
        }

        public static List<OLanguage> GetLngs()
        {
            Init();
            return _db.Table<OLanguage>().ToList();
        }

        public static void UpdateLng(OLanguage lng)
        {
            Init();
            _db.Update(lng);
        }


        public static void AddLandslide(Landslide landslide)
        {
            Init();
            _db.Insert(landslide);
        }

        public static void RemoveLandslide(int id)
        {
            Init();
        }

        public static List<Landslide> GetLandslide()
        {
            Init();
            return _db.Table<Landslide>().ToList();
        }


        /// <summary>
        /// Reads only the first user row's flag. With an empty table isUserLogedIn keeps its
        /// previous value.
        /// </summary>
        public static void IsUserLogedIn()
        {
            Init();
            List<Model.User> users = _db.Table<Model.User>().ToList();
            if (users.Count > 0)
            {
                isUserLogedIn = users[0].IsLogedIn;
            }
        }

        public static Model.User GetUser()
        {           
            Init();
            Model.User _user = _db.Table<User>().ToList().Where(u => u.IsLogedIn == true).FirstOrDefault();
            if (_user != null)
            {
                List<Opstina> _opstine = GetOpstine();
                if (!string.IsNullOrEmpty(_user.ListaOpstina))
                {
                    // Expands the stored id list, e.g. "12,15", into Opstina objects. Each part
                    // must parse as an int, and an id with no matching row adds null to
                    // ListaOpstinaNiz.
                    string[] _opstinaIds = _user.ListaOpstina.Split(',');
                    //nadji prosledjene opstine za speed run i dodaj ih listi da bi bile dostuppne na tabu
                    for (int i = 0; i < _opstinaIds.Length; i++)
                    {
                        string _op = _opstinaIds[i];
                        _user.ListaOpstinaNiz.Add(_opstine.Where(o => o.Lsg_id == Convert.ToInt32(_op)).FirstOrDefault());
                    }
                }
               
            }

            return _user;
        }

    }

}
