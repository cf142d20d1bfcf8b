// Stand-in for the CalleTia web service (the ASP.NET Core Web API behind ConfigParam.Host, routes under /api/):
// only the endpoints the app calls. Data lives in memory, one store per WebApplication, seeded from seed.json (embedded).
// In-process use: var app = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" }); await app.StartAsync();
// then app.Urls.First() is the bound address (e.g. http://127.0.0.1:41234); the app's CALLETIA_HOST is that + "/api/".
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CalleTia.Server;

public static class ServerApp
{
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ApplicationName = typeof(ServerApp).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory
        });
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        builder.Logging.SetMinimumLevel(LogLevel.Warning); // quiet: the app's console screen may share stdout
        var app = builder.Build();
        var s = new Store();
        var api = app.MapGroup("/api");

        api.MapGet("/Config/GetConfig", () => Json(s.Seed["config"]!.DeepClone()));
        api.MapGet("/Language/GetLanguages", () => Json(s.Seed["languages"]!.DeepClone()));
        api.MapGet("/Sifarnik/GetOpstine", () => Json(s.Seed["municipalities"]!.DeepClone()));

        api.MapPost("/User/SignIn", (UserIn u) =>
        {
            lock (s)
            {
                if (u.Token != s.Token) return Json(new JsonObject { ["statusId"] = "403" });
                var user = s.Users.FirstOrDefault(x => Same(x.Username, u.Username));
                string status = user == null ? "201" : user.Password != u.Password ? "202" : !user.Active ? "203" : "200";
                if (status != "200") return Json(new JsonObject { ["statusId"] = status });
                return Json(new JsonObject
                {
                    ["statusId"] = "200", ["id"] = user!.Id, ["firstName"] = user.FirstName, ["lastName"] = user.LastName,
                    ["email"] = user.Email, ["phoneNumber"] = user.PhoneNumber,
                    ["lsgid_lst"] = new JsonArray(user.Lsgids.Select(i => (JsonNode)i).ToArray())
                });
            }
        });

        api.MapPost("/User/SignUp", (UserIn u) =>
        {
            lock (s)
            {
                if (u.Token != s.Token) return Results.Text("403");
                if (new[] { u.FirstName, u.LastName, u.Email, u.Username, u.Password }.Any(string.IsNullOrWhiteSpace)
                    || u.ListaOpstinaID == null || u.ListaOpstinaID.Count == 0 || !u.ListaOpstinaID.All(s.LsgNames.ContainsKey))
                    return Results.Text("405");
                if (s.Users.Any(x => Same(x.Email, u.Email))) return Results.Text("201");
                if (s.Users.Any(x => Same(x.Username, u.Username))) return Results.Text("202");
                s.Users.Add(new UserRec
                {
                    Id = Guid.NewGuid().ToString(), FirstName = u.FirstName!, LastName = u.LastName!, Email = u.Email!,
                    PhoneNumber = u.PhoneNumber, Username = u.Username!, Password = u.Password!, Active = true, Lsgids = u.ListaOpstinaID
                });
                return Results.Text("200");
            }
        });

        api.MapGet("/Geolocation/GetGeolocations", () =>
        {
            lock (s)
            {
                var list = new JsonArray();
                foreach (var g in s.Geolocations)
                {
                    var uuid = (string)g["geolocationUuId"]!;
                    double lat = (double)g["xCoord"]!, lon = (double)g["yCoord"]!;
                    list.Add(new JsonObject
                    {
                        ["xCoord"] = lat, ["yCoord"] = lon, ["location"] = g["location"]?.DeepClone(), ["geolocationUuId"] = uuid,
                        ["wgsPointX"] = lat.ToString(CultureInfo.InvariantCulture), ["wgsPointY"] = lon.ToString(CultureInfo.InvariantCulture),
                        ["lsgName"] = s.LsgNames.GetValueOrDefault((int)g["lsgid"]!), ["priorityClass"] = g["priorityClass"]?.DeepClone(),
                        ["obsDate"] = s.ObservationsOf(uuid).Select(o => Day(o["obsDate"])).FirstOrDefault()
                    });
                }
                return Json(list);
            }
        });

        api.MapGet("/Geolocation/GetGeolocationByID", (Guid uuid) =>
        {
            lock (s)
            {
                var g = s.Geolocations.FirstOrDefault(x => Guid.Parse((string)x["geolocationUuId"]!) == uuid);
                if (g == null) return Results.NotFound();
                return Json(new JsonObject
                {
                    ["geolocation"] = g.DeepClone(),
                    ["observationList"] = new JsonArray(s.ObservationsOf(uuid.ToString()).Select(o => o.DeepClone()).ToArray())
                });
            }
        });

        api.MapPost("/Geolocation/ExportData", async (HttpRequest req) =>
        {
            JsonObject o;
            try
            {
                var node = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync());
                if (node is JsonValue v && v.TryGetValue<string>(out var inner)) node = JsonNode.Parse(inner);
                o = (JsonObject)node!;
            }
            catch (Exception) { return Results.Text("405"); }
            lock (s)
            {
                if ((string?)Get(o, "Token") != s.Token) return Results.Text("403");
                if (Get(o, "Geolocation") is not JsonObject geo || Get(o, "Observation") is not JsonObject obs) return Results.Text("405");
                var guuid = Guid.Parse((string)Get(geo, "geolocationUuId")!).ToString();
                if (!s.Geolocations.Any(x => (string)x["geolocationUuId"]! == guuid))
                    s.Geolocations.Add(new JsonObject
                    {
                        ["geolocationUuId"] = guuid, ["lsgid"] = Get(geo, "lsgid")?.DeepClone(), ["xCoord"] = Get(geo, "xCoord")?.DeepClone(),
                        ["yCoord"] = Get(geo, "yCoord")?.DeepClone(), ["location"] = Get(geo, "location")?.DeepClone(),
                        ["priorityClass"] = Get(geo, "priorityClass")?.DeepClone()
                    });
                var ouuid = Guid.Parse((string)Get(obs, "observationUuId")!).ToString();
                var old = s.Observations.FirstOrDefault(x => (string)x["observationUuId"]! == ouuid);
                if (old != null) s.Observations.Remove(old);
                s.Observations.Add(new JsonObject
                {
                    ["observationUuId"] = ouuid, ["obsDate"] = (Get(obs, "DateAdded") ?? Get(obs, "obsDate"))?.DeepClone(),
                    ["userId"] = Get(obs, "userId")?.DeepClone(), ["geolocationUuId"] = guuid,
                    ["landslideList"] = List(Get(o, "Landslide")), ["rockFallList"] = List(Get(o, "RockFall")),
                    ["floodList"] = List(Get(o, "Flood")), ["flashfloodList"] = List(Get(o, "Flashflood")),
                    ["trafficObject"] = Get(o, "Traffic")?.DeepClone(), ["infrastructureObject"] = Get(o, "Infrastructure")?.DeepClone(),
                    ["multimediaList"] = old?["multimediaList"]?.DeepClone() ?? new JsonArray()
                });
                return Results.Text("200");
            }
        });

        api.MapPost("/Geolocation/UploadImages", async (Guid uuid, HttpRequest req) =>
        {
            var form = await req.ReadFormAsync();
            var files = new List<(string name, byte[] data)>();
            foreach (var f in form.Files.GetFiles("files"))
            {
                using var ms = new MemoryStream();
                await f.CopyToAsync(ms);
                files.Add((Path.GetFileName(f.FileName), ms.ToArray()));
            }
            lock (s)
            {
                var obs = s.Observations.FirstOrDefault(x => Guid.Parse((string)x["observationUuId"]!) == uuid);
                if (obs == null) return Results.NotFound();
                var mm = (JsonArray)obs["multimediaList"]!;
                foreach (var (name, data) in files)
                {
                    var path = $"ObservationImages/{uuid}/{name}";
                    s.Images[path] = data;
                    mm.Add(new JsonObject
                    {
                        ["m_media_uuid"] = Guid.NewGuid().ToString(), ["observation_uuid"] = uuid.ToString(), ["path"] = path,
                        ["name"] = name, ["format"] = Path.GetExtension(name).TrimStart('.').ToLowerInvariant()
                    });
                }
                return Results.Text("200");
            }
        });

        api.MapGet("/Geolocation/GetLinks", (int lsgid, string? name) =>
            Json(new JsonArray(s.Links.Where(l => (int)l["lsgid"]! == lsgid
                && ((string)l["name"]!).Contains(name ?? "", StringComparison.OrdinalIgnoreCase)).Select(l => l.DeepClone()).ToArray())));

        api.MapGet("/Geolocation/GetLinkByID", (int id) =>
            s.Links.FirstOrDefault(l => (int)l["linkid"]! == id) is { } l ? Json(l.DeepClone()) : Results.NotFound());

        return app;
    }

    static IResult Json(JsonNode? n) => Results.Text(n?.ToJsonString(Out) ?? "null", "application/json");
    static bool Same(string? a, string? b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    static JsonNode? Get(JsonObject o, string key) => o.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
    static JsonNode List(JsonNode? n) => n is JsonArray a ? a.DeepClone() : new JsonArray();
    static string? Day(JsonNode? d) => d is null ? null : ((string)d!).Length >= 10 ? ((string)d!)[..10] : (string)d!; // ISO date part

    sealed class Store
    {
        public readonly JsonObject Seed;
        public readonly string Token;
        public readonly Dictionary<int, string> LsgNames;
        public readonly List<UserRec> Users;
        public readonly List<JsonObject> Links, Geolocations, Observations;
        public readonly Dictionary<string, byte[]> Images = new();

        public Store()
        {
            using var st = typeof(ServerApp).Assembly.GetManifestResourceStream("CalleTia.Server.seed.json")!;
            Seed = JsonNode.Parse(st)!.AsObject();
            Token = (string)Seed["token"]!;
            LsgNames = Seed["municipalities"]!.AsArray().ToDictionary(m => (int)m!["lsgId"]!, m => (string)m!["name"]!);
            Users = Seed["users"].Deserialize<List<UserRec>>(new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
            Links = Objects("links");
            foreach (var l in Links)
            {
                l["lsg_name"] = LsgNames.GetValueOrDefault((int)l["lsgid"]!);
                // the municipality row as well: the app's list shows lsg.Name
                l["lsg"] = new JsonObject { ["lsgId"] = (int)l["lsgid"]!, ["name"] = (string)l["lsg_name"]! };
            }
            Geolocations = Objects("geolocations");
            Observations = Objects("observations");
        }

        List<JsonObject> Objects(string key) => Seed[key]!.AsArray().Select(n => n!.DeepClone().AsObject()).ToList();

        // newest first: the app shows the first one
        public IEnumerable<JsonObject> ObservationsOf(string geoUuid) => Observations
            .Where(o => (string)o["geolocationUuId"]! == geoUuid)
            .OrderByDescending(o => DateTime.TryParse((string?)o["obsDate"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : DateTime.MinValue);
    }

    sealed class UserRec
    {
        public string Id { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string Email { get; set; } = "";
        public string? PhoneNumber { get; set; }
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool Active { get; set; }
        [System.Text.Json.Serialization.JsonPropertyName("lsgid_lst")]
        public List<int> Lsgids { get; set; } = new();
    }

    sealed class UserIn
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Email { get; set; }
        public string? PhoneNumber { get; set; }
        public List<int>? ListaOpstinaID { get; set; }
        public string? Username { get; set; }
        public string? Password { get; set; }
        public string? Token { get; set; }
    }
}
