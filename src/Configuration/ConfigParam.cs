/*
 * Holds app-wide state in static properties: glossary data, cached photo paths, the language, the
 * layer list and the observation being created. It also holds the server base address and the
 * relative endpoint paths. Host is read from the CALLETIA_HOST environment variable, with a
 * built-in fallback. HostData copies Host once, during type initialization, so later changes to
 * Host do not reach it.
 */
using CalleTia.Model;
using CalleTia.Services;
using Mapsui.Tiling.Layers;
using System.Collections.Generic;

namespace CalleTia.Configuration
{
    public static class ConfigParam
    {
        public static Model.Glossary GlossaryData { get; set; }

        /// <summary>
        /// Starts empty and grows as TakePhoto appends each cached photo path.
        /// </summary>
        public static List<string> ImagesPaths { get; set; } = new List<string>();

        public static string Host { get; set; } = Environment.GetEnvironmentVariable("CALLETIA_HOST") ?? "https://renralia.example/api/api/";

        public static string HostData { get; set; } = Host;

        public const string AppConfigUpdate = "Config/GetConfig";
        public const string WebServiceLanguageGetLngs = "Language/GetLanguages";
        public const string ApiSifarnikOpstineService = "Sifarnik/GetOpstine";
        public const string ApiGetGeolocations = "Geolocation/GetGeolocations";
        public const string ApiLoginService = "User/SignIn";
        public const string ApiRegistrationService = "User/SignUp";
        public const string ApiExportData = "Geolocation/ExportData";
        public const string ApiGetLinks = "Geolocation/GetLinks";

        public static string webApiToken = "RenraLia-2f6c1e9a";

        public static string AppLanguage { get; set; }

        public static GlossaryAuth GlossaryDataAuth { get; set; }

        public static List<HelpItemObservation> ListaLayer { get; set; } = new List<HelpItemObservation>();

        public static ItemObservation NewObservationObject { get; set; }
    }
}
