/*
 * Walks the recording flow one screen at a time: AddObservation, the four hazard forms, traffic,
 * infrastructure, photos and submit. Before submit, the draft in ConfigParam.NewObservationObject
 * is checked; after submit, the stored rows from DbService are checked. NewObservation starts each
 * case from the home page with a location name typed. FillLeast looks at which page is open and
 * fills only the fields needed to pass it. Below finds the View and Remove buttons of a listed
 * hazard. Validation cases check the Required alert, the per-field error labels, and that a failed
 * form leaves the draft unchanged.
 */
using CalleTia.Configuration;
using CalleTia.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Xunit;

namespace CalleTia.Tests;

/// <summary>Recording an observation: AddObservation, the four hazard forms, traffic, infrastructure, photos and submit.</summary>
[Collection("app")]
public class RecordTests(AppFixture app)
{
    /// <summary>
    /// Every form shows this alert when a required field is empty, alongside its own error labels.
    /// </summary>
    const string Required = "ALERT Required fields: You must fill all required fields [OK]";

    /// <summary>Home → add button → AddObservation, with the location name typed; returns that screen.</summary>
    string NewObservation(string location)
    {
        // Each test signs in before tapping the home page's add button.
        app.SignedIn();
        app.Do("tap AddNew");
        return app.Do("type eLocationName " + location);
    }

    /// <summary>Fills the fewest fields that get the open form (a hazard, traffic or infrastructure) through; returns the screen.</summary>
    string FillLeast()
    {
        // Picks the commands by the type of the open page, and throws on any other page. Every
        // hazard form checks trigger 1, so the stored trigger lists start with 1.
        string[] commands = Shell.Current.CurrentPage switch
        {
            AddLandslidePage => ["type eLSlength 10", "type eLSwidth 4", "type eLSdepth 2", "check cbLStrigger1"],
            AddRockfallPage => ["type eRFrunout 25", "check cbRFtrigger1"],
            AddFloodPage => ["type eFLfloodwaywidth 12", "type eFLfringewidth 3", "type eFLlvlabovenormal 1.2", "type eFLlvlaboveroad 0.4", "check cbFLtrigger1"],
            AddFlashfloodPage => ["type eFFwidth 6", "type eFFrunout 150", "type eFFlvlabovenormal 2", "type eFFlvlabovebelowroad -0.5", "check cbFFtrigger1"],
            AddTrafficPage => ["tap functionImage1", "tap controlImage1", "tap flowImage1"],
            AddInfrastructurePage => ["type eINFroadwidth 6", "tap typImage1"],
            var page => throw new InvalidOperationException("no form on " + page)
        };
        // Hazard forms also need a frequency and an activity image. Both are image 1 unless the
        // test taps another one afterwards.
        if (Shell.Current.CurrentPage is AddLandslidePage or AddRockfallPage or AddFloodPage or AddFlashfloodPage)
            commands = [.. commands, "tap frqImage1", "tap activitiImage1"];
        // Only the screen from the last command is returned.
        var screen = "";
        foreach (var command in commands)
            screen = app.Do(command);
        return screen;
    }

    /// <summary>The ref of the line k lines below the one showing text (a hazard list row: name, View, Remove).</summary>
    static string Below(string screen, string text, int k)
    {
        // Finds the first line ending in " text", reads its leading "#N" ref and adds k. For
        // example, "#40 Label - Landslide 1" with k = 1 gives "#41", the View button, and k = 2
        // gives the Remove button. It throws when no line matches.
        var line = screen.Split('\n').First(l => l.EndsWith(" " + text));
        return "#" + (int.Parse(line.TrimStart('#').Split(' ')[0]) + k);
    }

    // AddObservation and the landslide form
    [Fact]
    public void LandslideFromTheAddButtonGoesToTrafficWithTheHazardListed()
    {
        var screen = NewObservation("Landslide spot");
        Assert.StartsWith("== AddObservation: New observation ==", screen);
        Assert.Contains("Label lblCurrentLatLong Current location: 43.7258 20.6897", screen);
        Assert.Contains("Label lblCurrentDateTime Date and time: " + DateTime.Now.ToString("dd/MM/yyyy"), screen);
        // The picker shows its current value with the options in brackets.
        Assert.Contains("Picker pREGmunicipality Kraljevo [Kraljevo | Ivanjica]", screen);
        foreach (var choice in new[] { "Button btnSkip Skip >>", "lblLandslide Landslide", "lblRockfall Rockfall", "lblFlood Flood", "lblFlashflood Flash flood" })
            Assert.Contains(choice, screen);

        Assert.StartsWith("== AddLandslidePage: New landslide ==", app.Do("tap lblLandslide"));
        FillLeast();
        app.Do("tap frqImage2");
        screen = app.Do("tap activitiImage3");
        // The later taps override FillLeast's image 1 choices and mark images 2 and 3 as checked.
        Assert.Contains("Image frqImage2 ls_ok_checked.png", screen);
        Assert.Contains("Image activitiImage3 ls_ok_checked.png", screen);

        screen = app.Do("tap btnNext");
        Assert.StartsWith("== AddTrafficPage: Traffic ==", screen);
        Assert.Contains("Label - Landslide 1", screen);
        var landslide = Assert.Single(ConfigParam.NewObservationObject.LandslideList);
        // Area is length × width = 10 × 4 = 40, and volume is area × depth = 40 × 2 = 80.
        Assert.Equal((10.0, 4.0, 40.0, 2.0, 80.0), (landslide.Length, landslide.Width, landslide.Area, landslide.Depth!.Value, landslide.Volume!.Value));
        // Frequency 2 and activity 3 come from the image numbers tapped above.
        Assert.Equal((2, 3), (landslide.Frequency, landslide.Activity)); // ds_freq / ds_activity ids
    }

    [Fact]
    public void RockfallIsAddedAndAddAnotherHazardReturnsToAddObservation()
    {
        NewObservation("Rockfall spot");
        Assert.StartsWith("== AddRockfallPage: New rockfall ==", app.Do("tap lblRockfall"));
        FillLeast();
        app.Do("type eRFreleaseheight 12");
        app.Do("type eRFblockvolume 1.5");
        app.Do("tap frqImage3");
        Assert.Contains("Image activitiImage2 rf_ok_checked.png", app.Do("tap activitiImage2"));

        // New hazard saves the rockfall and returns to AddObservation with the typed name kept.
        var screen = app.Do("tap btnNewHazard");
        Assert.StartsWith("== AddObservation:", screen);
        Assert.Contains("Entry eLocationName \"Rockfall spot\"", screen);
        var rockfall = Assert.Single(ConfigParam.NewObservationObject.RockfallList);
        // Frequency 3 comes from frqImage3, tapped after FillLeast's frqImage1.
        Assert.Equal((25f, 12f, 1.5f, 3, 2), (rockfall.Runout, rockfall.ReleaseHeight!.Value, rockfall.BlockVolume!.Value, rockfall.Frequency, rockfall.Activity));
        // Skip goes to traffic, which lists the added rockfall.
        Assert.Contains("Label - Rockfall 1", app.Do("tap btnSkip"));
    }

    [Fact]
    public void FloodIsAddedAndNextGoesToTraffic()
    {
        NewObservation("Flood spot");
        Assert.StartsWith("== AddFloodPage: New flood ==", app.Do("tap lblFlood"));
        FillLeast();
        app.Do("tap activitiImage2");

        var screen = app.Do("tap btnNext");
        Assert.StartsWith("== AddTrafficPage:", screen);
        Assert.Contains("Label - Flood 1", screen);
        var flood = Assert.Single(ConfigParam.NewObservationObject.FloodList);
        Assert.Equal((12.0, 3.0, 1.2, 0.4), (flood.FloodwayWidth, flood.FloodFringeWidth, flood.LevelAboveNormal, flood.LevelAboveRoad));
        // Floods keep activity as ProStatus, and their frequency property is lower case.
        Assert.Equal((1, 2), (flood.frequency, flood.ProStatus)); // ds_freq / ds_pro_status ids
    }

    [Fact]
    public void FlashfloodIsAddedAndNextGoesToTraffic()
    {
        NewObservation("Flashflood spot");
        Assert.StartsWith("== AddFlashfloodPage: New flash flood ==", app.Do("tap lblFlashflood"));
        FillLeast();
        app.Do("tap activitiImage3");

        var screen = app.Do("tap btnNext");
        Assert.StartsWith("== AddTrafficPage:", screen);
        Assert.Contains("Label - Flash flood 1", screen);
        var flashflood = Assert.Single(ConfigParam.NewObservationObject.FlashfloodList);
        // A negative level relative to the road, -0.5, is accepted as it stands.
        Assert.Equal((6.0, 150.0, 2.0, -0.5), (flashflood.Width, flashflood.Runout, flashflood.LevelAboveNormal, flashflood.LevelAboveRoad));
        Assert.Equal((1, 3), (flashflood.frequency, flashflood.ProStatus));
    }

    [Fact]
    public void TrafficIsChosenByImagesWithAlternativeRoutesAndGoesToInfrastructure()
    {
        NewObservation("Traffic spot");
        var screen = app.Do("tap btnSkip");
        Assert.StartsWith("== AddTrafficPage: Traffic ==", screen);
        // With no hazard added, the traffic page says so.
        Assert.Contains("Label - There is no hazards.", screen);
        app.Do("tap functionImage2");
        app.Do("tap controlImage3");
        screen = app.Do("tap flowImage2");
        Assert.Contains("Image functionImage2 tr_check.png", screen);
        Assert.Contains("Image controlImage3 tr_check.png", screen);
        Assert.Contains("Image flowImage2 tr_check.png", screen);
        // The length entry stays hidden until alternative routes are switched on, and then appears
        // empty.
        Assert.DoesNotContain("trLength", screen);
        Assert.Contains("Entry trLength \"\"", app.Do("check swTRaltroutes"));
        app.Do("type trLength 7.5");

        Assert.StartsWith("== AddInfrastructurePage: Infrastructure ==", app.Do("tap btnNext"));
        var traffic = ConfigParam.NewObservationObject.Traffic;
        // Function 2, interruption 3 and flow 2 are the numbers of the images tapped.
        Assert.Equal((2, 3, 2, true, 7.5), (traffic.RoadFunction, traffic.TrafTypeInterrupt, traffic.TrafTypeFlow, traffic.AltRoutes, traffic.EstLength));
    }

    [Fact]
    public void InfrastructureCheckboxesRevealTheirFieldsInfoShowsTheDescriptionAndNextGoesToPhotos()
    {
        NewObservation("Infrastructure spot");
        app.Do("tap btnSkip");
        var screen = app.Do("tap btnSkip");
        Assert.StartsWith("== AddInfrastructurePage: Infrastructure ==", screen);
        Assert.Contains("Label - No hazard added", screen);
        // Each value entry appears only once its checkbox is checked.
        Assert.DoesNotContain("eINFapshaltlayers", screen);
        Assert.Contains("Entry eINFapshaltlayers \"\"", app.Do("check cbINFroad1"));
        Assert.Contains("Entry eINFbridgelength \"\"", app.Do("check cbINFstructure3"));
        Assert.Contains("Entry eINFotherinfrastructure \"\"", app.Do("check cbINFother2"));
        app.Do("type eINFapshaltlayers 0.1");
        app.Do("type eINFbridgelength 30");
        app.Do("type eINFotherinfrastructure 5");
        // Road box 4 is checked twice, which leaves it unchecked. Its entry is absent, and the
        // affected-road list below has one id per box left checked.
        app.Do("check cbINFroad4");
        Assert.DoesNotContain("eINFpavementstructure", app.Do("check cbINFroad4"));
        // The info alert shows the glossary description of the first affected-road option.
        var description = ConfigParam.GlossaryData.dm_affected_road.options[0].description;
        Assert.Contains($"ALERT Info: {description} [OK]", app.Do("tap infoINFroad1"));
        app.Do("answer OK");
        FillLeast();
        app.Do("tap typImage2");

        Assert.StartsWith("== UploadImagesPage: Upload photos ==", app.Do("tap btnNext"));
        var infrastructure = ConfigParam.NewObservationObject.Infrastructure;
        // Three ids in a comma list, one for each of the three boxes still checked.
        Assert.Equal("91,99,104", infrastructure.AffectedRoad); // dm_affected_road ids
        // Surface course 2 comes from typImage2, tapped after FillLeast's typImage1.
        Assert.Equal((6.0, 0.1, 30.0, 5, 2), (infrastructure.RoadWidth, infrastructure.ApshaltLayers!.Value, infrastructure.BridgeLength!.Value, infrastructure.OtherInfrastructure!.Value, infrastructure.SurfaceCourse));
    }

    [Fact]
    public void PhotosFromCameraAndGalleryAreAddedAndSubmitStoresTheWholeObservation()
    {
        NewObservation("Photo spot");
        // Picks the second municipality, which is stored as Ivanjica.
        app.Do("pick pREGmunicipality 1");
        app.Do("tap lblLandslide");
        FillLeast();
        app.Do("tap btnNext");
        FillLeast();
        app.Do("tap btnNext");
        FillLeast();
        var screen = app.Do("tap btnNext");
        foreach (var row in new[] { "Label - Landslide 1", "Label - Traffic", "Label - Infrastructure" })
            Assert.Contains(row, screen);

        // The names carry a fresh Guid, so files from earlier runs in the data folder never
        // collide with these.
        var photos = new[] { "camera", "gallery" }.Select(n => Path.Combine(app.DataFolder, $"rec-{n}-{Guid.NewGuid():N}.png")).ToArray();
        foreach (var photo in photos)
            File.WriteAllBytes(photo, [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        // The app copies each picked photo into its cache directory under the same file name, and
        // stores and shows those copies.
        var copies = photos.Select(p => Path.Combine(FileSystem.CacheDirectory, Path.GetFileName(p))).ToArray();
        Assert.Contains("ALERT Take photo:", app.Do("tap btnCamera"));
        Assert.Contains("Image - " + copies[0], app.Do("answer " + photos[0]));
        app.Do("tap btnUpload");
        screen = app.Do("answer " + photos[1]);
        Assert.Contains("Image - " + copies[1], screen);
        // a smaller photo of the same name replaces the copy whole, and is listed once
        var smaller = Path.Combine(Directory.CreateDirectory(Path.Combine(app.DataFolder, "other")).FullName, Path.GetFileName(photos[1]));
        File.WriteAllBytes(smaller, [0xFF, 0xD8, 0xFF, 0xD9]);
        app.Do("tap btnUpload");
        app.Do("answer " + smaller);
        // Comparing whole byte arrays shows that the copy was replaced, not partly overwritten, by
        // the shorter file.
        Assert.Equal(File.ReadAllBytes(smaller), File.ReadAllBytes(copies[1]));

        Assert.Contains("ALERT Observation saved:", app.Do("tap btnSubmitObservation"));
        screen = app.Do("answer OK");
        Assert.StartsWith("== HomePage:", screen);
        // The home page lists the place with longitude first, then latitude, to six decimals.
        Assert.Contains("Photo spot (20.689700, 43.725800)", screen);

        var geolocation = DbService.GeoLocationList().Single(g => g.OGeolocation.Location == "Photo spot");
        Assert.Equal(("Ivanjica", 43.7258, 20.6897), (geolocation.OGeolocation.LsgName, geolocation.OGeolocation.Lat, geolocation.OGeolocation.Lon));
        var stored = DbService.GetWholeObservation(geolocation.OGeolocation.Geolocation_uuid);
        Assert.Equal("marko", stored.Observation.UserName);
        // Area 40 from the minimal landslide fill (10 × 4).
        Assert.Equal(40.0, Assert.Single(stored.LandslideList).Area);
        Assert.Empty(stored.RockfallList);
        Assert.Equal(1, stored.Traffic.RoadFunction);
        Assert.Equal(6.0, stored.Infrastructure.RoadWidth);
        // Two copies in pick order: the replaced photo is recorded once.
        Assert.Equal(copies, DbService.GetMultimedija(geolocation.OGeolocation.Geolocation_uuid).Select(m => m.Path));
        Assert.All(copies, c => Assert.True(File.Exists(c)));
    }

    // the rules
    [Fact]
    public void LandslideAreaAndVolumeAreComputedAndTheScarpSwitchShowsAndClearsItsField()
    {
        NewObservation("Area spot");
        app.Do("tap lblLandslide");
        // Area stays empty until both length and width are set, and volume is area × depth.
        app.Do("type eLSdepth 2");
        var screen = app.Do("type eLSlength 10");
        Assert.Contains("Entry eLSarea \"\"", screen);
        screen = app.Do("type eLSwidth 4");
        Assert.Contains("Entry eLSarea \"40\"", screen);
        Assert.Contains("Entry eLSvolScarp \"80\"", screen);
        // Changing the length recomputes both values: 2.5 × 4 = 10 and 10 × 2 = 20. A depth of 4
        // then gives 40.
        screen = app.Do("type eLSlength 2.5");
        Assert.Contains("Entry eLSarea \"10\"", screen);
        Assert.Contains("Entry eLSvolScarp \"20\"", screen);
        Assert.Contains("Entry eLSvolScarp \"40\"", app.Do("type eLSdepth 4"));

        // The minimum scarp entry is hidden until the switch is on. Turning the switch off and on
        // again brings it back empty.
        Assert.DoesNotContain("eLSminScarp", screen);
        Assert.Contains("Entry eLSminScarp \"\"", app.Do("check swLSscarp"));
        app.Do("type eLSminScarp 3");
        Assert.DoesNotContain("eLSminScarp", app.Do("check swLSscarp"));
        Assert.Contains("Entry eLSminScarp \"\"", app.Do("check swLSscarp"));
    }

    [Fact]
    public void EachFormShowsItsRequiredFieldsAndAddsNothingWhileOneIsMissing()
    {
        NewObservation("Required spot");
        foreach (var (hazard, errors) in new[]
        {
            ("lblLandslide", new[] { "lblErrorLength", "lblErrorWidth", "lblErrorArea", "lblErrorvolScarp", "lblErrorFrequency", "lblErrorTrigger", "lblErrorActivity" }),
            ("lblRockfall", new[] { "lblErrorRunout", "lblErrorFrequency", "lblErrorTrigger", "lblErrorActivity" }),
            ("lblFlood", new[] { "lblErrorFwWidth", "lblErrorFringe", "lblErrorLvlAboveNormal", "lblErrorLvlAboveRoad", "lblErrorFrequency", "lblErrorTrigger", "lblErrorActivity" }),
            ("lblFlashflood", new[] { "lblErrorWidth", "lblErrorRunout", "lblErrorLvlAboveNormal", "lblErrorLvlAboveBelowRoad", "lblErrorFrequency", "lblErrorTrigger", "lblErrorActivity" }),
        })
        {
            // The first screen line is the page header. Failed Next and New hazard taps must stay
            // on that page.
            var page = app.Do("tap " + hazard).Split('\n')[0];
            foreach (var button in new[] { "btnNext", "btnNewHazard" })
            {
                var screen = app.Do("tap " + button);
                Assert.StartsWith(page, screen);
                Assert.Contains(Required, screen);
                Assert.All(errors, e => Assert.Contains($"Label {e} ", screen));
                app.Do("answer OK");
            }
            // Back leaves the form without adding the hazard.
            app.Do("tap btnBack");
        }
        app.Do("tap lblLandslide");
        FillLeast();
        // With the scarp switch on, its minimum becomes the only missing field.
        app.Do("check swLSscarp");
        var scarp = app.Do("tap btnNext");
        Assert.Contains("Label lblErrorminScarp This field is required", scarp);
        Assert.DoesNotContain("lblErrorLength", scarp);
        app.Do("answer OK");
        app.Do("tap btnBack");
        var draft = ConfigParam.NewObservationObject;
        // None of the forms that failed validation added a hazard to the draft.
        Assert.Empty(draft.LandslideList.Concat<object>(draft.RockfallList).Concat(draft.FloodList).Concat(draft.FlashfloodList));

        app.Do("tap btnSkip");
        var traffic = app.Do("tap btnNext");
        Assert.Contains(Required, traffic);
        Assert.All(new[] { "lblErrorRoadFunction", "lblErrorInterrupt", "lblErrorFlow" }, e => Assert.Contains($"Label {e} ", traffic));
        app.Do("answer OK");
        FillLeast();
        app.Do("check swTRaltroutes");
        traffic = app.Do("tap btnNext");
        Assert.Contains("Label lblErrorLength This field is required", traffic);
        Assert.DoesNotContain("lblErrorFlow", traffic);
        app.Do("answer OK");
        // The draft's traffic stays null while its form fails validation.
        Assert.Null(draft.Traffic);

        app.Do("tap btnSkip");
        // Next on an empty infrastructure form stays on that page and shows its two errors.
        var infrastructure = app.Do("tap btnNext");
        Assert.StartsWith("== AddInfrastructurePage:", infrastructure);
        Assert.Contains(Required, infrastructure);
        Assert.Contains("Label lblErrorWidth This field is required", infrastructure);
        Assert.Contains("Label lblErrorTypeSurface Choose one option", infrastructure);
        app.Do("answer OK");
        Assert.Null(draft.Infrastructure);
    }

    [Fact]
    public void TriggersAreStoredAsCommaListsInAnObservationWithoutTrafficOrInfrastructure()
    {
        NewObservation("Trigger spot");
        foreach (var (hazard, extra) in new[]
        {
            ("lblLandslide", new[] { "cbLStrigger3", "cbLStrigger5" }),
            ("lblRockfall", new[] { "cbRFtrigger6" }),
            ("lblFlood", new[] { "cbFLtrigger4" }),
            ("lblFlashflood", new[] { "cbFFtrigger2", "cbFFtrigger3" }),
        })
        {
            app.Do("tap " + hazard);
            FillLeast();
            foreach (var checkbox in extra)
                app.Do("check " + checkbox);
            app.Do("tap btnNewHazard");
        }
        app.Do("tap btnSkip");
        app.Do("tap btnSkip");
        // The last New hazard returned to AddObservation, so the three Skips go to traffic, then
        // infrastructure, then photos.
        var screen = app.Do("tap btnSkip");
        Assert.Contains("Label - No traffic data added", screen);
        Assert.Contains("Label - No infrastructure data added", screen);
        app.Do("tap btnSubmitObservation");
        Assert.StartsWith("== HomePage:", app.Do("answer OK"));

        var geolocation = DbService.GeoLocationList().Single(g => g.OGeolocation.Location == "Trigger spot").OGeolocation;
        Assert.Equal("Kraljevo", geolocation.LsgName);
        var stored = DbService.GetWholeObservation(geolocation.Geolocation_uuid);
        // Trigger 1 from FillLeast comes first, followed by the extra boxes, so landslide boxes 3
        // and 5 give "1,3,5".
        Assert.Equal("1,3,5", Assert.Single(stored.LandslideList).LandslideTrigger); // dm_trig_* ids
        Assert.Equal("1,6", Assert.Single(stored.RockfallList).RockfallTrigger);
        Assert.Equal("1,4", Assert.Single(stored.FloodList).FloodTrigger);
        Assert.Equal("1,2,3", Assert.Single(stored.FlashfloodList).FlashfloodTrigger);
        Assert.Null(stored.Traffic);
        Assert.Null(stored.Infrastructure);
        Assert.Empty(DbService.GetMultimedija(geolocation.Geolocation_uuid));
    }

    [Fact]
    public void EachHazardFormTakesADecimalCostAndNextAgainKeepsOneHazard()
    {
        // Each pass starts a new observation, so the draft holds only that pass's hazard.
        foreach (var (hazard, cost) in new[] { ("lblLandslide", "eLSAppDateEUR"), ("lblRockfall", "eRFAppDateEUR"), ("lblFlood", "eFLAppDateEUR"), ("lblFlashflood", "eFFAppDateEUR") })
        {
            NewObservation("Cost spot");
            app.Do("tap " + hazard);
            FillLeast();
            app.Do($"type {cost} 1250.75");
            Assert.StartsWith("== AddTrafficPage:", app.Do("tap btnNext"));
            // Going back to the form and pressing Next again must replace the hazard, not add a
            // second one.
            app.Do("back");
            Assert.StartsWith("== AddTrafficPage:", app.Do("tap btnNext"));
            var draft = ConfigParam.NewObservationObject;
            var costs = draft.LandslideList.Select(h => h.RemedCost).Concat(draft.RockfallList.Select(h => h.RemedCost))
                .Concat(draft.FloodList.Select(h => h.InstallCost)).Concat(draft.FlashfloodList.Select(h => h.InstallCost));
            // The cost of 1250.75 is stored rounded to 1251, whether it is kept as RemedCost or
            // InstallCost.
            Assert.Equal(1251, Assert.Single(costs));
        }
    }

    [Fact]
    public void ViewReopensAnAddedHazardFilledInAndRemoveAsksFirst()
    {
        NewObservation("View spot");
        app.Do("tap lblLandslide");
        FillLeast();
        app.Do("tap btnNewHazard");
        app.Do("tap lblRockfall");
        FillLeast();
        var screen = app.Do("tap btnNext");
        // The uuid is kept to show that editing through View replaces the same landslide.
        var landslide = ConfigParam.NewObservationObject.LandslideList.Single().Landslide_uuid;

        // One line below "Landslide 1" is its View button, which reopens the form filled in.
        var form = app.Do("tap " + Below(screen, "Landslide 1", 1));
        Assert.StartsWith("== AddLandslidePage:", form);
        foreach (var field in new[] { "Entry eLSlength \"10\"", "Entry eLSarea \"40\"", "Entry eLSvolScarp \"80\"", "CheckBox cbLStrigger1 [x]", "Image frqImage1 ls_ok_checked.png", "Image activitiImage1 ls_ok_checked.png" })
            Assert.Contains(field, form);
        app.Do("type eLSlength 20");
        // New hazard from a reopened form returns to the traffic page, not to AddObservation.
        Assert.StartsWith("== AddTrafficPage:", app.Do("tap btnNewHazard"));
        var replaced = Assert.Single(ConfigParam.NewObservationObject.LandslideList);
        // Same uuid, length 20 and area 20 × 4 = 80.
        Assert.Equal((landslide, 20.0, 80.0), (replaced.Landslide_uuid, replaced.Length, replaced.Area));

        // Remove is two lines below the row. Its ref is taken from the screen captured before the
        // landslide edit.
        var remove = Below(screen, "Rockfall 1", 2);
        Assert.Contains("ALERT Remove hazard: Are you sure you want to remove it? [Yes | No]", app.Do("tap " + remove));
        // Answering No keeps the rockfall in both the list and the draft.
        Assert.Contains("Label - Rockfall 1", app.Do("answer No"));
        Assert.Single(ConfigParam.NewObservationObject.RockfallList);
        app.Do("tap " + remove);
        screen = app.Do("answer Yes");
        Assert.DoesNotContain("Rockfall 1", screen);
        Assert.Contains("Label - Landslide 1", screen);
        Assert.Empty(ConfigParam.NewObservationObject.RockfallList);
    }

    [Fact]
    public void WithLocationOffAddObservationAsksToTurnItOnAndGoesBack()
    {
        try
        {
            // An empty CALLETIA_LOCATION leaves no location. The finally block restores the
            // fixture's value and settles, so later tests see the location again.
            Environment.SetEnvironmentVariable("CALLETIA_LOCATION", "");
            app.SignedIn();
            // Lets the home map's own location alert pass before the add button is tapped.
            app.Settle(); // the home map's own location alert
            var screen = app.Do("tap AddNew");
            Assert.StartsWith("== AddObservation:", screen);
            Assert.Contains("ALERT Geolocation error: Location services are not enabled on device. Please turn on location services. [OK]", screen);
            Assert.StartsWith("== HomePage:", app.Do("answer OK"));
            // After OK the app goes back, so AddObservation is no longer the current page.
            Assert.IsNotType<AddObservation>(Shell.Current.CurrentPage);
        }
        finally
        {
            Environment.SetEnvironmentVariable("CALLETIA_LOCATION", AppFixture.Location);
            app.Settle();
        }
    }
}
