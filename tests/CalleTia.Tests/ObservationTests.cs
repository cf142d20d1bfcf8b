/*
 * Drives the app end to end through text commands sent to the shared AppFixture, and checks the
 * "my observations" and "all observations" lists, the tabbed details pages, editing and export.
 * Record walks the whole recording flow from the home page. Observations opens a tab of the flyout
 * page. Item turns a row's text into its list number, which the open and export helpers pass to
 * "select". Results are checked three ways: in the rendered screen text, in the local database
 * through DbService, and on the server over HTTP. All tests share one app through the "app"
 * collection, so each one signs in first and records under its own location name. Mine relies on
 * those names being unique.
 */
using CalleTia.Configuration;
using CalleTia.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Xunit;

namespace CalleTia.Tests;

/// <summary>My and all observations, their details, editing and export.</summary>
[Collection("app")]
public class ObservationTests(AppFixture app)
{
    // command lines of the recording flow, '|' between commands
    const string Landslide = "tap Landslide|type eLSlength 10|type eLSwidth 5|type eLSdepth 2|tap frqImage1|check cbLStrigger1|tap activitiImage1";
    /// <summary>
    /// Default traffic choices: the details tests read them back as Main road, Partial interruption
    /// and Two-way.
    /// </summary>
    const string Traffic = "tap functionImage1|tap controlImage2|tap flowImage2";
    /// <summary>
    /// Checks the first affected-road box and types 30 layers, which the server test later reads
    /// back under eINFpavementasphalt.
    /// </summary>
    const string Asphalt = "check cbINFroad1|type eINFapshaltlayers 30";
    /// <summary>
    /// Each btnNewHazard returns to AddObservation before the next hazard is chosen. The frequency,
    /// trigger and activity picks of these three hazards are read back, in this order, by
    /// DetailsTurnTheGlossaryIdsIntoWords.
    /// </summary>
    const string OtherThreeHazards = "tap btnNewHazard|tap Rockfall|type eRFrunout 20|type eRFreleaseheight 8|type eRFblockvolume 3|tap frqImage3|check cbRFtrigger1|tap activitiImage3"
        + "|tap btnNewHazard|tap Flood|type eFLfloodwaywidth 40|type eFLfringewidth 12|type eFLlvlabovenormal 1.5|type eFLlvlaboveroad 0.3|tap frqImage1|check cbFLtrigger3|tap activitiImage2"
        + "|tap btnNewHazard|tap Flash flood|type eFFwidth 7|type eFFrunout 90|type eFFlvlabovenormal 2|type eFFlvlabovebelowroad 0.5|tap frqImage2|check cbFFtrigger1|check cbFFtrigger3|tap activitiImage3";

    /// <summary>The photo recorded with the observation at that location (one name each).</summary>
    static string Photo(string location) => location.Replace(' ', '-') + ".jpg";

    /// <summary>Records one observation on the device through the app's screens (from the home page); back on the home page.</summary>
    void Record(string location, string hazards = Landslide, string traffic = Traffic, string infrastructure = Asphalt)
    {
        // The photo file is written into the fixture's data folder so that the upload step's
        // "answer" can give its path. The name comes from the location, so "Obs details spot"
        // gives "Obs-details-spot.jpg".
        var photo = Path.Combine(app.DataFolder, Photo(location));
        File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
        // Steps in order: name, hazards, Next to traffic, Next to infrastructure, road width and
        // surface type, Next to photos, upload answered with the file, submit, then OK on the
        // saved alert. No command text may contain '|', because the line is split on it.
        var commands = $"tap AddNew|type eLocationName {location}|{hazards}|tap btnNext|{traffic}|tap btnNext|{infrastructure}"
            + $"|type eINFroadwidth 6|tap typImage1|tap btnNext|tap btnUpload|answer {photo}|tap btnSubmitObservation|answer OK";
        foreach (var command in commands.Split('|'))
            app.Do(command);
        // Ending on the home page is asserted here, so a broken step fails inside Record rather
        // than in the test that follows.
        Assert.StartsWith("== HomePage:", app.Do("show"));
    }

    /// <summary>Opens the Observations page (flyout) on the given tab ("btnDeviceObs", "btnAllObs", "btnExport").</summary>
    string Observations(string tab)
    {
        // The flyout entry is named by its glossary term rather than a fixed label. The tab is
        // tapped after it, and that tab's screen is returned.
        app.Do("menu " + ConfigParam.GlossaryData.btns.options[8].term);
        return app.Do("tap " + tab);
    }

    /// <summary>The number of the list item that shows the text.</summary>
    static int Item(string screen, string text)
    {
        // Each "item N" line sets the current number. The first later line that ends with " -
        // text" returns it, so "item 3: …" followed by "#12 Label - Obs my spot" gives 3. A match
        // before any item line gives -1, and no match throws.
        int item = -1;
        foreach (var line in screen.Split('\n').Select(l => l.Trim()))
        {
            // Drops "item " and cuts at the first space or colon, so "item 2: Frame" parses as 2.
            if (line.StartsWith("item ")) item = int.Parse(line[5..].Split(' ', ':')[0]);
            else if (line.EndsWith(" - " + text)) return item;
        }
        throw new InvalidOperationException($"no item shows \"{text}\"");
    }

    /// <summary>Opens the details of my observation at that location (from "my observations").</summary>
    string OpenMine(string location)
    {
        var screen = Observations("btnDeviceObs");
        // The list number found on the screen is passed to select, which opens that row's details.
        return app.Do($"select GeolocationList {Item(screen, location)}");
    }

    /// <summary>Opens the details of the server's observation at that location (from "all observations").</summary>
    string OpenFromServer(string location)
    {
        var screen = Observations("btnAllObs");
        return app.Do($"select AllGeolocationList {Item(screen, location)}");
    }

    /// <summary>
    /// Selects just that one row and taps export. The returned screen holds the result alert, and
    /// callers must answer it with OK.
    /// </summary>
    string Export(string location)
    {
        var screen = Observations("btnExport");
        app.Do($"select ExportList {Item(screen, location)}");
        return app.Do("tap btnExportSelected");
    }

    /// <summary>
    /// Single throws when no stored observation, or more than one, has this location. This is why
    /// every test records under a name of its own.
    /// </summary>
    static Model.OGeolocation Mine(string location) =>
        DbService.GeoLocationList().Single(o => o.OGeolocation.Location == location).OGeolocation;

    [Fact]
    public void MyObservationsListsTheSavedOnesAndOpensTheirDetails()
    {
        app.SignedIn();
        Record("Obs my spot");

        var screen = Observations("btnDeviceObs");
        // The screen is cut at the row so that the ^-anchored pattern checks the labels that
        // follow it: date and time, municipality, latitude and longitude. The coordinates are the
        // ones the recording screen shows as the current location.
        var item = screen[screen.IndexOf("- Obs my spot")..];
        Assert.Matches(@"^- Obs my spot\s+#\d+ Label - \d\d/\d\d/\d{4} [\d:]+\s+#\d+ Label - Kraljevo\s+#\d+ Label - 43.7258\s+#\d+ Label - 20.6897", item);

        screen = app.Do($"select GeolocationList {Item(screen, "Obs my spot")}");
        // The page opened is for local data (IsFromWeb false), and its GuidID is the stored
        // geolocation uuid.
        var details = Assert.IsType<DetailedObservationTabbedPage>(Shell.Current.CurrentPage);
        Assert.False(details.IsFromWeb);
        Assert.Equal(Mine("Obs my spot").Geolocation_uuid, details.GuidID);
        Assert.Contains("Label eLocation Obs my spot", screen);
    }

    [Fact]
    public void LocalDetailsShowTheMainTrafficInfrastructureAndPhotoTabs()
    {
        app.SignedIn();
        Record("Obs details spot");

        var screen = OpenMine("Obs details spot");
        Assert.Contains("Label eLsg Kraljevo", screen);
        Assert.Contains("Label eCoor 43.7258 20.6897", screen);
        // The observation was just recorded, so its date is today's in day/month/year form.
        Assert.Contains("Label eDate " + DateTime.Now.ToString("dd/MM/yyyy"), screen);
        Assert.Contains("Label eClass undefined", screen);
        // Local details lack the New observation button that server details show.
        Assert.DoesNotContain("BtnAddNewObservation", screen);

        screen = app.Do("tap btnHazards");
        // Once another tab is open, the main tab's labels are no longer on the screen, so each
        // screen holds one tab.
        Assert.DoesNotContain("eLocation", screen);
        Assert.Contains("Label - Landslide", screen);

        screen = app.Do("tap btnTraffic");
        Assert.Contains("Label lblTRroadfunction1 Main road", screen);
        Assert.Contains("Label lblTRinterrupt1 Partial interruption", screen);
        Assert.Contains("Label lblTRflow1 Two-way", screen);
        Assert.Contains("Label lblTRaltroutes1 No", screen);

        screen = app.Do("tap btnInfrastructure");
        Assert.Contains("Label lblINFtypesurface1 Asphalt", screen);
        Assert.Contains("Label eINFroadwidth 6", screen);
        // The asphalt box was checked, so the road section lists rows instead of "Nothing
        // affected". Structure and other were left untouched.
        Assert.DoesNotContain("RoadEmptyCheck", screen);
        Assert.Contains("Label StructureEmptyCheck Nothing affected", screen);
        Assert.Contains("Label OtherEmptyCheck Nothing affected", screen);

        screen = app.Do("tap btnPhotos");
        // The photo is shown from its copy in the app's cache directory, not from the file in the
        // data folder.
        Assert.Contains("Image - " + Path.Combine(FileSystem.CacheDirectory, Photo("Obs details spot")), screen);
        Assert.Contains("Label eLocation Obs details spot", app.Do("tap btnMain"));
    }

    [Fact]
    public void DetailsTurnTheGlossaryIdsIntoWords()
    {
        app.SignedIn();
        // The landslide here uses frequency 2, triggers 2 and 4 and activity 2, unlike Landslide.
        // The traffic picks 3, 3 and 1, switches on alternative routes and gives a length of 250.
        Record("Obs words spot",
            "tap Landslide|type eLSlength 10|type eLSwidth 5|type eLSdepth 2|tap frqImage2|check cbLStrigger2|check cbLStrigger4|tap activitiImage2|" + OtherThreeHazards,
            "tap functionImage3|tap controlImage3|tap flowImage1|check swTRaltroutes|type trLength 250");

        OpenMine("Obs words spot");
        var hazards = app.Do("tap btnHazards");
        // frequency, trigger(s), activity / process status of each hazard, in the order of the tab
        var words = new[]
        {
            "Label - Occasional", "Label - Snowmelt,Earthquake", "Label - Dormant / Historic",
            "Label - Frequent", "Label - Freeze/thaw", "Label - Suspended / Remedied",
            "Label - Single event", "Label - River overflow", "Label - Receding",
            "Label - Occasional", "Label - Intense rainfall,Blocked channel", "Label - Ended",
        };
        // Each search starts where the previous word was found, so the words must appear in the
        // listed order. The second "Occasional" must be found after the words between it and the
        // first.
        int at = 0;
        foreach (var word in words)
        {
            at = hazards.IndexOf(word, at, StringComparison.Ordinal);
            Assert.True(at >= 0, $"hazards tab lacks \"{word}\" in its place:\n{hazards}");
        }

        var traffic = app.Do("tap btnTraffic");
        Assert.Contains("Label lblTRroadfunction1 Local road", traffic);
        Assert.Contains("Label lblTRinterrupt1 Full interruption", traffic);
        Assert.Contains("Label lblTRflow1 One-way", traffic);
        Assert.Contains("Label lblTRaltroutes1 Yes", traffic);
        Assert.Contains("Label lblEstLength 250", traffic);
    }

    [Fact]
    public void AffectedRoadRowsSayYesOrNoAndShowTheChosenValues()
    {
        app.SignedIn();
        // Checks concrete with 12 layers, structure box 4 with a wall repair length of 9, and
        // other box 3, leaving asphalt unchecked.
        Record("Obs road spot", infrastructure: "check cbINFroad2|type eINFconcretelayers 12|check cbINFstructure4|type eINFwallrepairlength 9|check cbINFother3");

        OpenMine("Obs road spot");
        var screen = app.Do("tap btnInfrastructure");
        // Each row is one line ending in Yes or No. The appended "\n", after line endings are
        // normalised, makes the answer the row's whole value.
        foreach (var (row, answer) in new[]
        {
            ("eINFasphaltlayers", "No"), ("eINFpavconcretelayer", "Yes"), ("eINFpavcobstone", "No"), ("eINFallLayers", "No"),
            ("eINFembankment", "No"), ("eINFdrainage", "No"), ("eINFbridgesurface", "No"), ("eINFbridgestructure", "No"),
            ("eINFnewbridge", "No"), ("eINFwallrepair", "Yes"), ("eINFnewwall", "No"), ("eINFdrainagerepair", "No"),
        })
            Assert.Contains($"Label {row} {answer}\n", screen.ReplaceLineEndings("\n"));
        Assert.Contains("Label eINFconcretelayer 12", screen);
        Assert.Contains("Label eINFwallrepairlength 9", screen);
        Assert.Contains("Label eINFrockscaling Yes", screen);
        // Rows whose boxes stayed unchecked show no value fields, and no section falls back to
        // "Nothing affected".
        Assert.DoesNotContain("eINFpavementasphalt", screen);
        Assert.DoesNotContain("eINFthirdparty", screen);
        Assert.DoesNotContain("Nothing affected", screen);
    }

    [Fact]
    public void EditingFromTheDetailsSavesTheNewValues()
    {
        app.SignedIn();
        Record("Obs edit spot");

        OpenMine("Obs edit spot");
        app.Do("tap btnHazards");
        // Edit turns the hazard tab into entries filled with the stored values, here the width of
        // 5.
        Assert.Contains("Entry eLSwidth \"5\"", app.Do("tap Edit"));
        app.Do("type eLSwidth 7");
        Assert.StartsWith("== DetailedObservationTabbedPage:", app.Do("tap btnUpdate"));
        app.Do("tap btnTraffic");
        app.Do("tap btnEditTraffic");
        app.Do("tap flowImage1");
        app.Do("tap btnUpdate");
        app.Do("tap btnInfrastructure");
        Assert.Contains("Entry eINFroadwidth \"6\"", app.Do("tap btnEditInfrastructure"));
        app.Do("type eINFroadwidth 8");
        app.Do("tap btnUpdate");
        // Leaves the details before the database is read, so the three updates are already saved.
        app.Do("back");

        var item = DbService.GetWholeObservation(Mine("Obs edit spot").Geolocation_uuid);
        Assert.Equal(7, item.LandslideList.Single().Width);
        // flowImage1 is stored as flow id 1.
        Assert.Equal(1, item.Traffic.TrafTypeFlow);
        Assert.Equal(8, item.Infrastructure.RoadWidth);
        OpenMine("Obs edit spot");
        // Reopening renders the saved width in the hazard entry.
        Assert.Contains("Entry - \"7\"", app.Do("tap btnHazards"));
        Assert.Contains("Label lblTRflow1 One-way", app.Do("tap btnTraffic"));
        Assert.Contains("Label eINFroadwidth 8", app.Do("tap btnInfrastructure"));
    }

    [Fact]
    public void ExportSendsTheSelectedObservationWithItsPhotoAndKeepsTheRest()
    {
        app.SignedIn();
        Record("Obs export spot");
        Record("Obs stay spot");

        var screen = Export("Obs export spot");
        Assert.Contains("ALERT Export data: Data exported successfully. [OK]", screen);
        screen = app.Do("answer OK");
        Assert.DoesNotContain("Obs export spot", screen);
        Assert.Contains("Label - Obs stay spot", screen);
        Assert.True(Mine("Obs export spot").IsExported);
        Assert.False(Mine("Obs stay spot").IsExported);

        var observation = DbService.GetWholeObservation(Mine("Obs export spot").Geolocation_uuid).Observation;
        // Reads the server directly by geolocation uuid, blocking on .Result. The JSON must name
        // the local observation uuid and the photo file.
        var server = new HttpClient().GetStringAsync(ConfigParam.Host + "Geolocation/GetGeolocationByID?uuid=" + observation.Geolocation_uuid).Result;
        Assert.Contains($"\"observationUuId\":\"{observation.Observation_uuid}\"", server);
        Assert.Contains($"\"name\":\"{Photo("Obs export spot")}\"", server);

        // with nothing left to export the export tab has no export button, until there is one again
        app.Do("select ExportList " + string.Join(' ', Enumerable.Range(0, DbService.GeoLocationList().Count(g => !g.OGeolocation.IsExported))));
        Assert.Contains("ALERT Export data: Data exported successfully. [OK]", app.Do("tap btnExportSelected"));
        app.Do("answer OK");
        // With nothing left to export, the tab has no export button. Record starts from the home
        // page, so SignedIn comes first.
        Assert.DoesNotContain("btnExportSelected", app.Do("tap btnExport"));
        app.SignedIn();
        Record("Obs later spot");
        Assert.Contains("Button btnExportSelected Export selected", Observations("btnExport"));
    }

    [Fact]
    public void ExportSaysItFailedWhenTheServerRefusesAnEarlierObservationOrThePhotos()
    {
        app.SignedIn();
        Record("Obs refused spot");
        Record("Obs photo spot");
        // Map captures upload, so setting it at the second call changes what the image route
        // answers.
        var upload = StatusCodes.Status200OK;
        void Map(WebApplication server)
        {
            // The mapped export route answers with the text "405" when the request body contains
            // the refused location, and "200" otherwise.
            server.MapPost("/api/Geolocation/ExportData", async (HttpRequest request) =>
                (await new StreamReader(request.Body).ReadToEndAsync()).Contains("Obs refused spot") ? "405" : "200");
            server.MapPost("/api/Geolocation/UploadImages", () => Results.StatusCode(upload));
        }
        const string Failed = "Export data: Export failed. Please try again. [OK]";

        var screen = Observations("btnExport");
        app.Do($"select ExportList {Item(screen, "Obs refused spot")} {Item(screen, "Obs photo spot")}");
        // Against runs the tap against a server with these routes and expects the Failed alert.
        // One refused observation fails the export and leaves that observation unexported.
        app.Against(Map, () => app.Do("tap btnExportSelected"), Failed);
        Assert.False(Mine("Obs refused spot").IsExported);

        upload = StatusCodes.Status500InternalServerError;
        // This time the export itself is accepted but the image upload answers 500, which must
        // also report failure.
        app.Against(Map, () => Export("Obs photo spot"), Failed);
    }

    [Fact]
    public void TheServerReadsTheExportedObservationWithItsHazards()
    {
        app.SignedIn();
        Record("Obs server spot",
            Landslide + "|" + OtherThreeHazards);
        Export("Obs server spot");
        app.Do("answer OK");

        var screen = OpenFromServer("Obs server spot");
        // These values come from the server's copy of the observation, not from the local
        // database.
        Assert.Contains("Label eDate " + DateTime.Now.ToString("dd/MM/yyyy"), screen); // DateAdded
        Assert.Contains("Label eLsg Kraljevo", screen);                                 // Geolocation
        screen = app.Do("tap btnHazards");
        // Each trigger word must appear somewhere after its hazard list's name on the hazards tab.
        foreach (var (list, word) in new[] { ("HazardLandslide", "Heavy rainfall"), ("HazardRockFall", "Freeze/thaw"), ("HazardFlood", "River overflow"), ("HazardFlashflood", "Intense rainfall") })
            Assert.Contains(word, screen[screen.IndexOf(list)..]);
        Assert.Contains("Label lblTRinterrupt1 Partial interruption", app.Do("tap btnTraffic"));
        // The 30 asphalt layers typed by Asphalt come back from the server under
        // eINFpavementasphalt.
        Assert.Contains("Label eINFpavementasphalt 30", app.Do("tap btnInfrastructure"));
    }

    [Fact]
    public void OnceExportedTheDetailsHaveNoEditButtons()
    {
        app.SignedIn();
        Record("Obs flag spot");

        OpenMine("Obs flag spot");
        // Before export, all three tabs offer Edit. After export, none may show any text
        // containing "Edit".
        Assert.Contains("Button - Edit", app.Do("tap btnHazards"));
        Assert.Contains("Button btnEditTraffic [Edit]", app.Do("tap btnTraffic"));
        Assert.Contains("Button btnEditInfrastructure [Edit]", app.Do("tap btnInfrastructure"));
        app.Do("back");

        Export("Obs flag spot");
        app.Do("answer OK");
        OpenMine("Obs flag spot");
        Assert.DoesNotContain("Edit", app.Do("tap btnHazards"));
        Assert.DoesNotContain("Edit", app.Do("tap btnTraffic"));
        Assert.DoesNotContain("Edit", app.Do("tap btnInfrastructure"));
    }

    [Fact]
    public void AllObservationsListsTheServersOnesAndOpensTheirDetails()
    {
        app.SignedIn();

        var screen = Observations("btnAllObs");
        // The all-observations list shows the server's date in year-month-day form, unlike the
        // details page.
        Assert.Matches(@"- Golija pass\s+#\d+ Label - 2024-04-02\s+#\d+ Label - Ivanjica\s+#\d+ Label - 43.5817\s+#\d+ Label - 20.2297", screen);
        Assert.Contains("Label - Mataruska Banja cut", screen);

        screen = app.Do($"select AllGeolocationList {Item(screen, "Golija pass")}");
        var details = Assert.IsType<DetailedObservationTabbedPage>(Shell.Current.CurrentPage);
        Assert.True(details.IsFromWeb);
        // GuidID is the server's uuid for that row, and IsFromWeb marks the page as server data.
        Assert.Equal(Guid.Parse("10000000-0000-4000-8000-000000000002"), details.GuidID);
        Assert.Contains("Label eLocation Golija pass", screen);
    }

    [Fact]
    public void ServerDetailsShowTheTabsPhotosByNameAndNoEditButtons()
    {
        app.SignedIn();

        var screen = OpenFromServer("Ibarska magistrala km 12");
        Assert.Contains("Label eDate 15/03/2024", screen);
        Assert.Contains("Label eClass 1", screen);
        // Server details offer New observation, which the last test uses to record at the same
        // place.
        Assert.Contains("Button BtnAddNewObservation New observation", screen);
        screen = app.Do("tap btnHazards");
        Assert.Contains("Label - Heavy rainfall,Erosion/undercutting", screen);
        Assert.DoesNotContain("Edit", screen);
        Assert.DoesNotContain("Edit", app.Do("tap btnTraffic"));
        screen = app.Do("tap btnInfrastructure");
        Assert.DoesNotContain("Edit", screen);
        Assert.Contains("Label eINFbridgestructure Yes", screen);
        // Server photos are listed by file name under some folder path.
        Assert.Matches(@"Image - \S+/landslide1\.jpg", app.Do("tap btnPhotos"));
    }

    [Fact]
    public void ServerHazardsWithoutTriggersAreShown()
    {
        // the seeded flash flood's trigger list is empty, the flood's is null
        foreach (var (location, hazard, frequency) in new[] { ("Kolubara bridge", "HazardFlashflood", "Single event"), ("Drina bank near Loznica", "HazardFlood", "Occasional") })
        {
            // Each pass signs in again, because the previous pass ends on a details page.
            app.SignedIn();
            OpenFromServer(location);
            var screen = app.Do("tap btnHazards");
            // A hazard without triggers must render its tab without any exception text.
            Assert.DoesNotContain("exception:", screen);
            // The frequency label is searched only after the hazard list's name, so it belongs to
            // that hazard.
            Assert.Contains("Label - " + frequency, screen[screen.IndexOf(hazard)..]);
        }
    }

    [Fact]
    public void WithoutTheServerAllObservationsAndServerDetailsSayTryAgain()
    {
        app.SignedIn();
        // Offline gives a refused connection. Against with no routes mapped gives a 404. Both must
        // show a try-again alert.
        Assert.Contains("Please try again. [OK]", app.Offline(() => Observations("btnAllObs"), "Error: Connection refused"));
        app.Against(_ => { }, () => Observations("btnAllObs"), "Error: Response status code does not indicate success: 404 (Not Found). Please try again.");

        var item = Item(Observations("btnAllObs"), "Golija pass");
        // The details page still opens, with the error alert on it.
        Assert.StartsWith("== DetailedObservationTabbedPage:", app.Offline(() => app.Do($"select AllGeolocationList {item}"), "Error: Connection refused"));
        app.Do("back");
        // The list is rendered anew after back, so the item number is looked up again.
        item = Item(Observations("btnAllObs"), "Golija pass");
        app.Against(_ => { }, () => app.Do($"select AllGeolocationList {item}"), "Error: Response status code does not indicate success: 404 (Not Found). Please try again.");
    }

    // A new observation at a server observation's place, with the traffic and infrastructure steps skipped: saved, exported and read back from the server
    [Fact]
    public void NewObservationAtAServerObservationsPlaceIsSavedThereAndExported()
    {
        app.SignedIn();
        OpenFromServer("Mataruska Banja cut");

        var screen = app.Do("tap BtnAddNewObservation");
        // The new observation starts from the server observation's coordinates, name and
        // municipality.
        Assert.Contains("Label lblCurrentLatLong Current location: 43.655 20.745", screen);
        Assert.Contains("Entry eLocationName \"Mataruska Banja cut\"", screen);
        Assert.Contains("Entry eLsgName \"Kraljevo\"", screen);
        // Only a flood is added, then Next goes to traffic. Two Skips pass traffic and
        // infrastructure, and submit is confirmed with OK.
        foreach (var command in "tap Flood|type eFLfloodwaywidth 40|type eFLfringewidth 12|type eFLlvlabovenormal 1.5|type eFLlvlaboveroad 0.3|tap frqImage1|check cbFLtrigger3|tap activitiImage2|tap btnNext|tap btnSkip|tap btnSkip|tap btnSubmitObservation|answer OK".Split('|'))
            app.Do(command);

        var saved = Mine("Mataruska Banja cut");
        // The observation is saved under the server observation's geolocation uuid, with
        // municipality id 1 and the server's coordinates.
        Assert.Equal(Guid.Parse("10000000-0000-4000-8000-000000000006"), saved.Geolocation_uuid);
        Assert.Equal((1, 43.655, 20.745), (saved.Lsgid, saved.Lat, saved.Lon));
        Assert.Contains("Label eLocation Mataruska Banja cut", OpenMine("Mataruska Banja cut"));
        app.Do("back");

        Assert.Contains("ALERT Export data: Data exported successfully. [OK]", Export("Mataruska Banja cut"));
        app.Do("answer OK");
        // After export, the place is listed on the server with today's date in year-month-day
        // form.
        Assert.Matches(@"- Mataruska Banja cut\s+#\d+ Label - " + DateTime.Now.ToString("yyyy-MM-dd"), Observations("btnAllObs"));
        OpenFromServer("Mataruska Banja cut");
        screen = app.Do("tap btnHazards");
        Assert.Contains("Label - River overflow", screen);
        // The server's hazards now include the new flood's trigger and no landslide.
        Assert.DoesNotContain("Label - Landslide", screen);
    }
}
