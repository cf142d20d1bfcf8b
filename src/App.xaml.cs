/*
 * At startup this code chooses the UI language from the local database, fetching the language list
 * from the web when none is stored, and loads that language's glossary from an embedded JSON
 * resource. When Internet access is available it also syncs a remote configuration record,
 * refreshes the stored municipality list when the record's version changes, and downloads
 * geolocation items into ConfigParam.ListaLayer. All results go into the static ConfigParam
 * settings or through DbService. Language loading runs before InitializeComponent, and the shell
 * is created last.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;

namespace CalleTia
{
    public partial class App : Application
    {
        /// <summary>
        /// The glossary is set before any network check, so it is available even offline. Without
        /// Internet, the config sync and layer download are skipped and ListaLayer keeps whatever
        /// ConfigParam already holds.
        /// </summary>
        public App()
        {
            //Get Language
            GetLang();

            // Only full Internet access triggers the downloads; limited or absent access skips
            // both LoadConfig and GetAllFromWeb.
            if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
            {
                //config
                LoadConfig();
                //Get Lysten layer
                GetAllFromWeb();
            }

            InitializeComponent();

            // The authentication glossary is always English, whatever language GetLang chose.
            SetLanguagesForAuthPage();

            MainPage = new AppShell();
        }

        /// <summary>
        /// The config is stored only after GetOpstine succeeds, so a failed municipality download
        /// keeps the old version and the sync runs again at the next start. For example, stored
        /// OpstineVersion "3" against remote "4" refreshes the list and updates the record to "4".
        /// The method returns false only when GetConfig yields null.
        /// </summary>
        private bool LoadConfig()
        {
            Model.Konfiguracija config = GetConfig();
            if (config == null)
                return false;
            // The local record is looked up by the ConfigID that came from the server.
            Model.Konfiguracija konfiguracija = DbService.GetKonfiguracija(config.ConfigID);
            if (konfiguracija==null)
            {
                if (GetOpstine())
                    DbService.AddKonfiguracija(config);
            }else if (!config.OpstineVersion.Equals(konfiguracija.OpstineVersion))
            {
                //Get from opstine
                if (GetOpstine())
                    DbService.UpdateKonfiguracija(config);
            }

            return true;
        }

        /// <summary>
        /// Reads a JSON array from HostData and returns null on any exception. If the response is
        /// empty, it returns the blank Konfiguracija created below.
        /// </summary>
        private Konfiguracija GetConfig()
        {
            using (WebClient wc = new WebClient())
            {
                Konfiguracija konfiguracija = new Konfiguracija();
                try
                {
                    wc.BaseAddress = ConfigParam.HostData;
                    wc.Headers.Add("content-type", "application/json");
                    string A = wc.DownloadString(ConfigParam.AppConfigUpdate);
                    // Line breaks and tabs are stripped before parsing, so the response is parsed
                    // as a single line.
                    A = A.Replace("\n", "").Replace("\r", "").Replace("\t", "");
                    // This will convert the a string in to a dynamic object
                    if (!string.IsNullOrEmpty(A))
                    {
                        dynamic odata = JsonConvert.DeserializeObject(A);
                        // Each element overwrites the previous one, so only the last entry of the
                        // array is kept.
                        foreach (dynamic d in odata)
                        {
                            Model.Konfiguracija k = new Model.Konfiguracija()
                            {
                                ConfigID = d["ConfigID"].ToString(),
                                OpstineVersion = d["OpstineVersion"].ToString()
                            };
                            konfiguracija = k;
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }

                return konfiguracija;
            }
        }

        /// <summary>
        /// Resolution order is: the stored language, then the stored language after a web refresh
        /// via GetLngs, then "en". The code selects the resource named "&lt;assembly
        /// name&gt;.Language.&lt;code&gt;.json", so a code of "en" reads "&lt;assembly
        /// name&gt;.Language.en.json".
        /// </summary>
        public void GetLang()
        {
            OLanguage oLanguage = DbService.GetLng();
            if (oLanguage == null)
            {
                GetLngs();

                oLanguage = DbService.GetLng();
            }
            if (oLanguage == null)
                oLanguage = new OLanguage { Code = "en" };

            ConfigParam.AppLanguage = oLanguage.Code;
            string text = $"{oLanguage.Code}" + ".json";
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            // GetManifestResourceStream returns null when no resource matches that name, and
            // StreamReader then throws. Every code that DbService can return therefore needs an
            // embedded file.
            Stream stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.Language.{text}");
            string fileContents1;
            using (var reader = new StreamReader(stream))
            {
                fileContents1 = reader.ReadToEnd();
            }

            var lang = JsonConvert.DeserializeObject<Glossary>(fileContents1);
            ConfigParam.GlossaryData = lang;
        }

        /// <summary>
        /// Saves each language from the web service through DbService.AddLng, reading the keys
        /// "id", "kod" and "naziv". Failures are swallowed, so the table may stay empty and GetLang
        /// then falls back to "en".
        /// </summary>
        private void GetLngs()
        {
            using (WebClient wc = new WebClient())
            {
                try
                {
                    string s = ConfigParam.Host;
                    wc.BaseAddress = s;
                    wc.Headers.Add("content-type", "application/json");
                    string A = wc.DownloadString(ConfigParam.WebServiceLanguageGetLngs);
                    // This will convert the a string in to a dynamic object
                    if (!string.IsNullOrEmpty(A))
                    {
                        dynamic odata = JsonConvert.DeserializeObject(A);
                        foreach (dynamic d in odata)
                        {
                            OLanguage oLanguage = new OLanguage()
                            {
                                Id = Convert.ToInt32(d["id"]),
                                Code = d["kod"].ToString(),
                                Name = d["naziv"].ToString(),
                            };

                            // Only the "en" entry is saved as active; every other language starts
                            // inactive.
                            if (oLanguage.Code.Equals("en"))
                            {
                                oLanguage.IsActive = true;

                            }
                            else {
                                oLanguage.IsActive = false;
                            }

                            DbService.AddLng(oLanguage);
                        }

                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// The file name is fixed as "en-auth.json" and is not tied to ConfigParam.AppLanguage.
        /// </summary>
        private void SetLanguagesForAuthPage()
        {
            string text = $"{"en"}-auth.json";
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.Language.{text}");
            string fileContents1;
            using (var reader = new StreamReader(stream))
            {
                fileContents1 = reader.ReadToEnd();
            }

            GlossaryAuth lang = JsonConvert.DeserializeObject<GlossaryAuth>(fileContents1);

            ConfigParam.GlossaryDataAuth = lang;
        }

        /// <summary>
        /// Returns true only when the response is non-empty and every entry parsed. In that case
        /// the whole list, built from "lsgId" and "name", goes to UpdateNewOpstina in one call. An
        /// empty response or any exception returns false.
        /// </summary>
        private bool GetOpstine()
        {
            using (WebClient wc = new WebClient())
            {
                try
                {
                    string s = ConfigParam.Host;
                    wc.BaseAddress = s;
                    wc.Headers.Add("content-type", "application/json");
                    List<Opstina> opstinas = new List<Opstina>();
                    string A = wc.DownloadString(ConfigParam.ApiSifarnikOpstineService);
                    // This will convert the a string in to a dynamic object
                    if (!string.IsNullOrEmpty(A))
                    {
                        dynamic odata = JsonConvert.DeserializeObject(A);
                        foreach (dynamic d in odata)
                        {
                            Opstina oOpstina = new Opstina()
                            {
                                Lsg_id = Convert.ToInt32(d["lsgId"]),

                                Name = d["name"].ToString(),
                            };

                            opstinas.Add(oOpstina);
                        }

                        // The list is handed over only after the loop finishes, so a parse error
                        // part-way through stores nothing.
                        DbService.UpdateNewOpstina(opstinas);
                        return true;
                    }
                }
                catch (Exception ex)
                {

                }
            }
            return false;
        }

        /// <summary>
        /// Appends each downloaded geolocation to ConfigParam.ListaLayer without clearing it first,
        /// so repeated calls accumulate items. An exception part-way through leaves the items added
        /// so far.
        /// </summary>
        private void GetAllFromWeb()
        {
            using (WebClient wc = new WebClient())
            {
                try
                {
                    string s = ConfigParam.Host;
                    wc.BaseAddress = s;
                    wc.Headers.Add("content-type", "application/json");
                    string A = wc.DownloadString(ConfigParam.ApiGetGeolocations);
                    // This will convert the a string in to a dynamic object
                    if (!string.IsNullOrEmpty(A))
                    {
                        dynamic odata = JsonConvert.DeserializeObject(A);
                        foreach (dynamic d in odata)
                        {
                            HelpItemObservation objN = new HelpItemObservation();
                            objN.xCoord = Convert.ToDouble(d["xCoord"]);
                            objN.yCoord = Convert.ToDouble(d["yCoord"]);
                            objN.location = d["location"];
                            // Converts the raw JSON token to a Guid with an explicit cast; a value
                            // that is not a valid GUID throws, and the catch below ends the loop.
                            objN.geolocationUuId = (Guid)d["geolocationUuId"];
                            objN.wgsPointX = d["wgsPointY"];
                            objN.wgsPointY = d["wgsPointX"];
                            objN.lsgName = d["lsgName"];
                            objN.priorityClass = d["priorityClass"];

                            ConfigParam.ListaLayer.Add(objN);
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Unlike GetAllFromWeb, this version replaces ListaLayer wholesale. It maps fields by
        /// property name through typed deserialization rather than reading each key by hand.
        /// </summary>
        private async Task<List<HelpItemObservation>> GetAllFromWebAsync()
        {
            var uri = ConfigParam.Host + ConfigParam.ApiGetGeolocations;
            HttpClient httpClient = new HttpClient();
            HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
            string json = await httpResponseMessage.Content.ReadAsStringAsync();
            List<HelpItemObservation> s = JsonConvert.DeserializeObject<List<HelpItemObservation>>(json);
            ConfigParam.ListaLayer = s;
            return s;
        }

        /// <summary>
        /// The awaited list is discarded here, so callers read the result from
        /// ConfigParam.ListaLayer.
        /// </summary>
        private async Task GetListLayer()
        {
            await GetAllFromWebAsync();
        }

    }
}
