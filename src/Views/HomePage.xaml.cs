/*
 * Builds and shows a Mapsui map every time the page appears, after checking or requesting location
 * permission and optionally reading the device position. CreateMapWithPermissions sets the static
 * locationIsEnabled flag, and CreateMap reads it to decide whether to await SetGeolocation.
 * SetGeolocation overwrites _oGeolocation, which then sets the map centre and the "MyLocation"
 * marker. The map stacks an OpenStreetMap base, point layers for each priority class from
 * ConfigParam.ListaLayer plus one from DbService, the marker, and an MBTiles layer copied out of
 * an embedded resource. Tapping a feature that carries a Guid opens its detail page, and the
 * buttons navigate or toggle pins.
 */
using CommunityToolkit.Mvvm.Messaging;
using static System.Net.Mime.MediaTypeNames;
using CalleTia.Model;
using System.Reflection;
using CalleTia.Services;
using BruTile.MbTiles;
using BruTile.Wmsc;
using BruTile.Predefined;
using BruTile.Cache;
using System.Net.Http.Json;
using SQLite;
using Mapsui.Providers;
using BruTile;
using Mapsui;
using Microsoft.Maui.Graphics;
using Mapsui.UI.Maui;
using Mapsui.Tiling;
using Mapsui.Tiling.Layers;
using BruTile.Web;
using System.Net.Http.Headers;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Mapsui.Extensions;
using Mapsui.Projections;
using Mapsui.Layers;
using Mapsui.Styles;
using CalleTia.Configuration;
using Microsoft.Maui.ApplicationModel;
using System.Net.Http.Headers;
using System.Threading;

namespace CalleTia.Views;

public partial class HomePage : ContentPage
{
    /// <summary>
    /// Written by CreateMapWithPermissions just before each CreateMap call. CreateMap reads it to
    /// decide whether to ask for a position fix.
    /// </summary>
    public static bool locationIsEnabled = false;
    /// <summary>
    /// A new source is created for each position request and replaces the previous one.
    /// </summary>
    CancellationTokenSource _cancelTokenSource;
    /// <summary>
    /// True only while SetGeolocation is running. The finally block clears it even after an
    /// exception.
    /// </summary>
    bool _isCheckingLocation;
    public static string MapTileLocation { get; set; } =
        System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
            $"CalleTia.TileLayers"
        );
    public static IPersistentCache<byte[]> DefaultCache { get; set; }

    /// <summary>
    /// Fallback position used for the map centre and the marker until a successful fix replaces it.
    /// A failed fix leaves the last value in place.
    /// </summary>
    public OGeolocation _oGeolocation = new OGeolocation { Lon = 20.634205600017363, Lat = 43.7287925996883 };
    /// <summary>
    /// Looked up by fixed index when the page is constructed, so the glossary must already be
    /// loaded with enough entries or construction throws.
    /// </summary>
    private string _geolocationerror = ConfigParam.GlossaryData.lbls.options[40].term;
    private string _turnonlocation = ConfigParam.GlossaryData.lbls.options[41].term;
    private string _tryagain = ConfigParam.GlossaryData.lbls.options[42].term;
    private string _error = ConfigParam.GlossaryData.dm_global.options[3].term;
    public HomePage()
    {
        InitializeComponent();
        SetUpLabels();

    }
    /// <summary>
    /// All three branches end in CreateMap. They differ only in the flag value and the alert shown
    /// when permission is denied.
    /// </summary>
    private async Task CreateMapWithPermissions()
    {
        var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
        if (status == PermissionStatus.Granted)
        {
            locationIsEnabled = true;
            CreateMap();
        }
        else
        {
            var status2 = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            if (status2 != PermissionStatus.Granted)
            {
                await Shell.Current.DisplayAlert("Location permision", "Permission must be enabled to locate your device. ", "OK");
                locationIsEnabled = false;
                CreateMap();
            }
            else
            {
                locationIsEnabled = true;
                CreateMap();
            }
        }
    }
    /// <summary>
    /// Asks for medium accuracy with a 10-second timeout. On a null result or an exception it shows
    /// an alert and leaves _oGeolocation unchanged.
    /// </summary>
    private async Task SetGeolocation()
    {
        try
        {
            _isCheckingLocation = true;
            GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));

            _cancelTokenSource = new CancellationTokenSource();
            Location? location = await Geolocation.Default.GetLocationAsync(request, _cancelTokenSource.Token);
            if (location != null)
            {
                // Each successful fix gets a fresh Guid.
                _oGeolocation = new OGeolocation()
                {
                    Lat = location.Latitude,
                    Lon = location.Longitude,
                    Geolocation_uuid = Guid.NewGuid(),
                };

            }
            else
                await DisplayAlert(_geolocationerror, _turnonlocation, "OK");
        }
        catch (Exception ex)
        {
            await DisplayAlert(_geolocationerror, ex.Message + " " + _turnonlocation, "OK");
        }
        finally
        {

            _isCheckingLocation = false;
        }
    }
    /// <summary>
    /// Rebuilds the whole map from scratch. Clearing the container first keeps repeated calls, from
    /// OnAppearing or the location button, from stacking several map views.
    /// </summary>
    private async void CreateMap()
    {
       
        MapContentSL.Children.Clear();
        var map = new Map();
        map.Layers.Add(OpenStreetMap.CreateTileLayer());
        // FromLonLat takes longitude first. This centre is replaced by the device position only
        // when the flag is set and the fix has been awaited.
        var defaultCentar = SphericalMercator.FromLonLat(20.634205600017363, 43.7287925996883).ToMPoint();
        if (locationIsEnabled) {
            await SetGeolocation();
            defaultCentar = SphericalMercator.FromLonLat(_oGeolocation.Lon, _oGeolocation.Lat).ToMPoint();
        }
        // Home navigates to the centre at the resolution with index 14 in the map's resolution
        // list.
        map.Home = n => n.NavigateTo(defaultCentar, map.Resolutions[14]);
        map.Widgets.Add(new Mapsui.Widgets.Zoom.ZoomInOutWidget { MarginX = 10, MarginY = 20 });

        //aell cities
        var layerCities = CreateWorldCitiesLayer(1);
        map.Layers.Add(layerCities);

        //very high
        var layerCitiesvh = CreateWorldCitiesLayer(2);
        map.Layers.Add(layerCitiesvh);
        //high
        var layerCitiesh = CreateWorldCitiesLayer(3);
        map.Layers.Add(layerCitiesh);
        //medium
        var layerCitiesm = CreateWorldCitiesLayer(4);
        map.Layers.Add(layerCitiesm);

        //low
        var layerCitiesl = CreateWorldCitiesLayer(5);
        map.Layers.Add(layerCitiesl);

        //not specified
        var layerCitiesns = CreateWorldCitiesLayer(0);
        map.Layers.Add(layerCitiesns);

        // from web cities---------------------------------------
        var layerCitiesfromweb = CreateWorldCitiesLayer(99);
        map.Layers.Add(layerCitiesfromweb);
        // Built after SetGeolocation has been awaited, so the marker shows either the fresh fix or
        // the fallback position.
        var l1 = MyLocationLayer(_oGeolocation.Lon, _oGeolocation.Lat);
        map.Layers.Add(l1);

        //base
        //mbtiles
        var mbTilesFileName = "al.mbtiles";
        var pathFolderName = "TileLayers";
        Assembly myAssembly = typeof(App).GetTypeInfo().Assembly;
        string assemblyName = myAssembly.GetName().Name;
        // Manifest resource names join the assembly name, folder and file with dots. If the
        // resource is missing, stream is null and CopyTo throws.
        var stream = myAssembly.GetManifestResourceStream($"{assemblyName}.{pathFolderName}.{mbTilesFileName}");

        using (MemoryStream memoryStream = new MemoryStream())
        {
            string databaseFileName = "databaseLayer.db3";
            string localAppDataFolder = FileSystem.AppDataDirectory;
            string dbFilePath = System.IO.Path.Combine(localAppDataFolder, databaseFileName);
            stream.CopyTo(memoryStream);
            // Overwrites the database file on every rebuild. The MBTiles source then opens this
            // copy through SQLite.
            System.IO.File.WriteAllBytes(dbFilePath, memoryStream.ToArray());

            // Added last, so it draws above the OpenStreetMap base and all the point layers.
            map.Layers.Add(CreateMbTilesLayer(dbFilePath, "regular"));

            map.RotationLock = true;

            var mapControl = new MapControl
            {
                Map = map
            };
            // Features without a Guid attribute do nothing when tapped. The second argument is
            // true only when the FromWeb attribute is exactly "yes".
            mapControl.Info += async (sender, args) =>
            {
                var FromWeb = args.MapInfo.Feature?["Guid"]?.ToString() ?? null;
                if (!string.IsNullOrEmpty(FromWeb))
                {
                    await Navigation.PushAsync(new DetailedObservationTabbedPage(Guid.Parse(FromWeb), (args.MapInfo.Feature?["FromWeb"]?.ToString() ?? null) == "yes" ? true : false));

                }
            };


            var mapView = new Mapsui.UI.Maui.MapView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = mapControl
            };
            MapContentSL.Children.Add(mapView);
        }
    }
    /// <summary>
    /// Wraps an MBTiles SQLite file as a named tile layer.
    /// </summary>
    public static TileLayer CreateMbTilesLayer(string path, string name)
    {
        return new TileLayer(
            new MbTilesTileSource(new SQLiteConnectionString(path))) { Name = name };
    }
    public static ILayer CreateLayerWMS()
    {
        return new TileLayer(
            CreateLinksTileSource())
        {
            Name = "links"
        };
    }
    /// <summary>
    /// Builds a WMS-C tile source on WkstNederlandSchema that requests one PNG layer. Fetched tiles
    /// go through DefaultCache.
    /// </summary>
    public static ITileSource CreateTileSource()
    {
        return new TileSource(new HttpTileProvider(new WmscRequest(new Uri("https://geodata.nationaalgeoregister.nl/omgevingswarmte/wms?SERVICE=WMS&VERSION=1.1.1"),
            new WkstNederlandSchema() { Format = "image/png", Srs = "EPSG:28992" },
            new[] { "koudegeslotenwkobuurt" }.ToList(),
            Array.Empty<string>().ToList()), DefaultCache), new WkstNederlandSchema())
        { Name = "Omgevingswarmte (PDOK)" };
    }
    public static ITileSource CreateLinksTileSource()
    {
        return new TileSource(new HttpTileProvider(new WmscRequest(new Uri("http://203.0.113.25:8080/geoserver/RenraLia/wms"),
            new WkstNederlandSchema() { Format = "image/png", Srs = "EPSG:32634" },
            new[] { "RenraLia:links" }.ToList(),
            Array.Empty<string>().ToList()), DefaultCache), new WkstNederlandSchema())
        { Name = "links" };
    }

    /// <summary>
    /// x is longitude and y is latitude in EPSG:4326. ProjectingProvider converts them to EPSG:3857
    /// to match the map. Style class 23 gives the marker its own fill.
    /// </summary>
    public Layer MyLocationLayer(double x, double y)
    {
        var dataMarker = new List<PointFeature>();
        var markerFeature = new PointFeature(new Mapsui.MPoint(Convert.ToDouble(x), Convert.ToDouble(y)));
        dataMarker.Add(markerFeature);
        var provider = new ProjectingProvider(new MemoryProvider(dataMarker) { CRS = "EPSG:4326" }) { CRS = "EPSG:3857" };
        var marker = new Layer { DataSource = provider };
        marker.Name = "MyLocation";
        marker.Style = CreateCityStyle(23);
        marker.IsMapInfoLayer = true;
        return marker;
    }
    /// <summary>
    /// All layers built here get the same Name, "Cities". IsMapInfoLayer makes their features
    /// report taps to the Info handler.
    /// </summary>
    public Layer CreateWorldCitiesLayer(int prcl)
    {

        var provider = new ProjectingProvider(new MemoryProvider(GenerateDataForLayer(prcl)) { CRS = "EPSG:4326" }) { CRS = "EPSG:3857" };
        var layer = new Layer
        {
            DataSource = provider,
        };
        layer.Name = "Cities";
        layer.Style = CreateCityStyle(prcl);
        layer.IsMapInfoLayer = true;
        return layer;
    }

    /// <summary>
    /// Maps a class number to a fill colour. Class 0 and any value not listed keep the default
    /// fill. Class 23 shares its fill with class 5.
    /// </summary>
    private static SymbolStyle CreateCityStyle(int pclr)
    {
        var style = new SymbolStyle
        {
            SymbolOffset = new Offset { Y = 14 },
            SymbolScale = 0.55,
            Opacity = 0.9f,

        };

        var colorStr = "#0000FF";

        if (pclr == 1)
        {
            colorStr = "#00B050";
        }
        else if (pclr == 2)
        {
            colorStr = "#92D050";
        }
        else if (pclr == 3)
        {
            colorStr = "#FFFF00";
        }
        else if (pclr == 4)
        {
            colorStr = "#FFC000";
        }
        else if (pclr == 5)
        {
            colorStr = "#FF0000";
        }
        else if (pclr == 99)
        {
            colorStr = "#000000";
        }
        else if (pclr == 23)
        {
            colorStr = "#FF0000";
        }

        style.Fill = new Mapsui.Styles.Brush { Color = Mapsui.Styles.Color.FromString(colorStr) };

        return style;
    }
    /// <summary>
    /// Selects items whose priorityClass equals prcl. Class 0 instead selects items with a null
    /// class, and class 99 swaps the source for the database list. For example, prcl 3 yields only
    /// ConfigParam.ListaLayer items with priorityClass 3.
    /// </summary>
    public IEnumerable<IFeature> GenerateDataForLayer(int prcl)
    {
        var r_stance = ConfigParam.ListaLayer.Where(item => item.priorityClass == prcl);

        if (prcl == 0)
        {
            r_stance = ConfigParam.ListaLayer.Where(item => item.priorityClass == null);
        }

        if (prcl == 99)
        {
            r_stance = DbService.GeoLocationListDB();
        }
        var data = new List<PointFeature>();
        foreach (var item in r_stance)
        {
            // wgsPointX becomes X (longitude) and wgsPointY becomes Y (latitude), matching the
            // EPSG:4326 source CRS.
            var c = new PointFeature(new Mapsui.MPoint(Convert.ToDouble(item.wgsPointX), Convert.ToDouble(item.wgsPointY))); ;
            // MaxVisible 5 hides the label once the map resolution goes above 5, so labels appear
            // only when zoomed in.
            LabelStyle labelStyle = new LabelStyle()
            {
                Text = item.location,
                Offset = new Offset(0, -25, false),
                MaxVisible = 5,
                CornerRounding = 2

            };
            c.Styles.Add(labelStyle);
            c["Label"] = item.location;
            c["Guid"] = item.geolocationUuId.ToString();
            // Gives "no" for class 99 and "yes" for every other class. The Info handler turns this
            // into the detail page's boolean.
            c["FromWeb"] = prcl == 99 ? "no" : "yes";
            data.Add(c);

        }
        return data;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Not awaited, so OnAppearing returns before the map is ready. Each appearance rebuilds
        // the map.
        CreateMapWithPermissions();
    }
    private void GoToLogin_Clicked(object sender, EventArgs e)
    {

    }
  
    private async void GoToRegister_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new RegisterPage());
    }
    private async void GoToNewObservation_Clicked(object sender, EventArgs e)
    {
        // Resets the shared observation object and image list, so AddObservation starts with empty
        // data.
        ConfigParam.NewObservationObject = new ItemObservation();
        ConfigParam.ImagesPaths = new List<string>();
        await Navigation.PushAsync(new AddObservation(null));
    }
    private async void GoToMap_Clicked(object sender, EventArgs e)
    {
    }

    private async void ShowBaseLayers_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new LegendPage());
    }

    private async void GoToDetails_Clicked(object sender, EventArgs e)
    {
    }
    private void ShowAllObs_Clicked(object sender, EventArgs e)
    {

        // Shows all three pins.
        Pin1.IsVisible = Pin2.IsVisible = Pin3.IsVisible = true;
    }
    private void ShowMyObs_Clicked(object sender, EventArgs e)
    {

        // Hides the first two pins and leaves only Pin3 visible.
        Pin1.IsVisible = Pin2.IsVisible = false;
        Pin3.IsVisible = true;
    }
    private void SetUpLabels()
    {
        // Button captions come from glossary entries 12 and 13.
        btnShowAllObservations.Text = ConfigParam.GlossaryData.btns.options[12].term;
        btnShowMyObservations.Text = ConfigParam.GlossaryData.btns.options[13].term;
    }
    private async void File_Clicked(object sender, EventArgs e)
    {
        // Returns quietly if the user cancels the picker. Otherwise it posts the photo as a
        // multipart field named "file" with its original file name.
        FileResult file = await MediaPicker.Default.PickPhotoAsync();
        if (file == null)
            return;
        var content = new MultipartFormDataContent();
        content.Add(new StreamContent(await file.OpenReadAsync()), "file", file.FileName);
        HttpClient http = new HttpClient();
        var response = await http.PostAsync("https://geo-api.example/api/api/Geolocation/UploadImages", content);
    }
    private async void ShowMyLoc_Clicked(object sender, EventArgs e)
    {
        // Rebuilds the map using the flag from the last permission check, so a fresh position is
        // requested only if permission was granted.
        CreateMap();
    }
}
