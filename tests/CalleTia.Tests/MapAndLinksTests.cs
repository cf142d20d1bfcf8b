/*
 * Tests the home map's feature layers and observations recorded on the device, and the links
 * search and details pages. Most checks drive the app through console commands on the shared
 * fixture; one calls HomePage.GenerateDataForLayer directly. ServerFeatures lists each seeded
 * server observation as the screen prints it, "name (longitude, latitude)", together with its
 * priority class. Offline and Against swap the web service, so error alerts can be checked without
 * changing the shared server.
 */
using CalleTia.Configuration;
using CalleTia.Services;
using CalleTia.Views;
using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.Controls;
using Xunit;

namespace CalleTia.Tests;

/// <summary>The home map and the road links.</summary>
[Collection("app")]
public class MapAndLinksTests(AppFixture app)
{
    // the seeded server observations, by priority class (0 = none)
    static readonly (int Class, string Feature)[] ServerFeatures =
    {
        (1, "Ibarska magistrala km 12 (20.689700, 43.725800)"),
        (2, "Golija pass (20.229700, 43.581700)"),
        (3, "Drina bank near Loznica (19.223600, 44.533300)"),
        (4, "Kolubara bridge (19.890000, 44.270000)"),
        (5, "Ljubovija riverside road (19.372800, 44.186900)"),
        (0, "Mataruska Banja cut (20.745000, 43.655000)"),
    };

    /// <summary>Records an observation on the device through the app's own flow (skipping every form); back on the home map.</summary>
    string SaveDeviceObservation(string location)
    {
        // AddNew opens the add form, the three skips pass the optional forms, and answering OK
        // closes the confirmation, which leaves the home map.
        app.Do("tap AddNew");
        app.Do("type eLocationName " + location);
        app.Do("tap btnSkip");
        app.Do("tap btnSkip");
        app.Do("tap btnSkip");
        app.Do("tap btnSubmitObservation");
        return app.Do("answer OK");
    }

    /// <summary>
    /// Takes the first screen line containing the text and returns its first word after the
    /// indentation, which is the reference a tap command needs; First throws when no line matches.
    /// </summary>
    static string Ref(string screen, string text) =>
        screen.Split('\n').First(l => l.Contains(text)).TrimStart().Split(' ')[0];

    [Fact]
    public void HomeMapShowsTheLayersOpensDetailsAndItsButtonsWork()
    {
        var screen = app.SignedIn();
        // Every seeded server observation appears on the map once the user is signed in.
        foreach (var (_, feature) in ServerFeatures)
            Assert.Contains(feature, screen);
        Assert.Contains("MyLocation (20.689700, 43.725800)", screen); // CALLETIA_LOCATION

        screen = SaveDeviceObservation("Map test spot");
        Assert.StartsWith("== HomePage:", screen);
        // The new observation sits at the device location, printed longitude first:
        // CALLETIA_LOCATION "43.7258,20.6897" shows as (20.689700, 43.725800).
        Assert.Contains("Map test spot (20.689700, 43.725800)", screen);

        // Tapping a server feature opens its details, marked as from the web and carrying its
        // Guid.
        app.Do("tap " + Ref(screen, "Golija pass"));
        var details = Assert.IsType<DetailedObservationTabbedPage>(Shell.Current.CurrentPage);
        Assert.True(details.IsFromWeb);
        Assert.Equal(Guid.Parse("10000000-0000-4000-8000-000000000002"), details.GuidID);
        app.Do("back");
        // A device observation opens with IsFromWeb false and with the Guid of its stored row.
        app.Do("tap " + Ref(screen, "Map test spot"));
        details = Assert.IsType<DetailedObservationTabbedPage>(Shell.Current.CurrentPage);
        Assert.False(details.IsFromWeb);
        Assert.Contains(DbService.GeoLocationListDB(), g => g.geolocationUuId == details.GuidID && g.location == "Map test spot");
        app.Do("back");

        Assert.StartsWith("== AddObservation:", app.Do("tap AddNew"));
        app.Do("back");
        Assert.StartsWith("== LegendPage:", app.Do("tap BaseLayers"));
        app.Do("back");
        Assert.Contains("MyLocation (20.689700, 43.725800)", app.Do("tap MyLocationBtn"));

        // The all-observations filter shows the landslide, flood and flashflood icons.
        screen = app.Do("tap btnShowAllObservations");
        Assert.Contains("ImageButton - landslide_icon.png", screen);
        Assert.Contains("ImageButton - flood_icon.png", screen);
        Assert.Contains("ImageButton - flashflood_icon.png", screen);
        screen = app.Do("tap btnShowMyObservations");
        Assert.DoesNotContain("landslide_icon.png", screen);
        // flashflood_icon.png is removed first, because it contains "flood_icon.png" and would
        // make that check fail.
        Assert.DoesNotContain("flood_icon.png", screen.Replace("flashflood_icon.png", ""));
        Assert.Contains("ImageButton - flashflood_icon.png", screen);
    }

    [Fact]
    public void EachPriorityClassHasItsLayerAndTheDevicesObservationsTheirOwn()
    {
        app.SignedIn();
        SaveDeviceObservation("Layer test spot");
        var home = Assert.IsType<HomePage>(Shell.Current.CurrentPage);

        foreach (var (prcl, feature) in ServerFeatures)
        {
            // Classes 0 through 5 each hold exactly one server feature, whose label is the text
            // before " (" in ServerFeatures.
            var f = Assert.Single(home.GenerateDataForLayer(prcl));
            Assert.StartsWith((string)f["Label"] + " (", feature);
            Assert.Equal("yes", f["FromWeb"]);
        }
        // Class 99 matches no server feature; the device observations are asked for through it.
        var device = home.GenerateDataForLayer(99).ToList();
        // The device features carry the stored Guids in the same order as the database rows.
        Assert.Equal(DbService.GeoLocationListDB().Select(g => g.geolocationUuId.ToString()), device.Select(f => (string)f["Guid"]));
        Assert.Contains(device, f => (string)f["Label"] == "Layer test spot");
        Assert.All(device, f => Assert.Equal("no", f["FromWeb"]));
    }

    [Fact]
    public void LinksSearchListsTheMunicipalitysLinksAndOpensTheirDetails()
    {
        app.SignedIn();
        // The menu item's text is read from the glossary, so the command matches the loaded
        // language.
        var screen = app.Do("menu " + ConfigParam.GlossaryData.lbls_links_sublinks.options[61].term);
        Assert.StartsWith("== LinksPage:", screen);
        Assert.Contains("[Kraljevo | Ivanjica]", screen);
        app.Do("pick pREGmunicipality 0");
        // Typing with no text clears the name filter.
        app.Do("type eName");

        screen = app.Do("tap btnSearch");
        // Item 2 is present and item 3 is not, so Kraljevo has exactly three links.
        Assert.Contains("item 2:", screen);
        Assert.DoesNotContain("item 3:", screen);
        // Each item prints its name, road class and municipality on consecutive lines; \r is
        // removed first, so the \n in the pattern also matches CRLF output.
        foreach (var (name, fclass) in new[] { ("Ibarska magistrala", "primary"), ("Kraljevo - Mataruska Banja", "secondary"), ("Put za Studenicu", "tertiary") })
            Assert.Matches($@"Label - {name}\n\s+#\d+ Label - {fclass}\n\s+#\d+ Label - Kraljevo(\n|$)", screen.Replace("\r", ""));

        // Selecting the first list item opens its details page.
        screen = app.Do("select CLinksList 0");
        Assert.StartsWith("== DetailedLinksPage:", screen);
        var lines = screen.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        // Each detail label is matched at the end of a line, so one value cannot match by being
        // the prefix of a longer value.
        foreach (var field in new[] { "eLinkId 101", "eOsmId 24583101", "eFClass primary", "eName Ibarska magistrala", "eOneway B",
            "eMaxSpeed 80", "eBridge F", "eTunnel F", "eLength 12.4", "eNormalScore 0.82", "ePriorityClass 1", "eSumScores 41",
            "eNumPoints 14", "eRiskBasec 0.77", "eFinalClass 1" })
            Assert.Contains(lines, l => l.EndsWith(" Label " + field));
    }

    [Fact]
    public void WithoutTheServerLinksSearchAndDetailsSayTryAgain()
    {
        app.SignedIn();
        app.Do("menu " + ConfigParam.GlossaryData.lbls_links_sublinks.options[61].term);
        app.Do("pick pREGmunicipality 0");
        app.Do("type eName");
        Assert.Contains("Please try again. [OK]", app.Offline(() => app.Do("tap btnSearch"), "Error: Connection refused"));
        // an error status, and a body that is no list of links
        app.Against(_ => { }, () => app.Do("tap btnSearch"), "Error: Response status code does not indicate success: 404 (Not Found). Please try again.");
        // This route answers with plain text, so reading it as a list of links fails at its first
        // character.
        app.Against(s => s.MapGet("/api/Geolocation/GetLinks", () => "Server error"), () => app.Do("tap btnSearch"), "Error: Unexpected character");

        app.Do("tap btnSearch");
        // After a search with the server back, opening details offline still reaches
        // DetailedLinksPage and shows the try-again alert there.
        Assert.StartsWith("== DetailedLinksPage:", app.Offline(() => app.Do("select CLinksList 1"), "Error: Please try again. [OK]"));
    }

    [Fact]
    public void LinksFilterNarrowsByNameWithinTheChosenMunicipality()
    {
        app.SignedIn();
        // A newly built LinksPage has Kraljevo selected.
        Assert.Equal("Kraljevo", ((Model.Opstina)new LinksPage().FindByName<Picker>("pREGmunicipality").SelectedItem).Name);
        app.Do("menu " + ConfigParam.GlossaryData.lbls_links_sublinks.options[61].term);

        app.Do("pick pREGmunicipality 0");
        // "ska" matches Ibarska and Mataruska but not Studenicu.
        app.Do("type eName ska");
        var screen = app.Do("tap btnSearch");
        Assert.Contains("Label - Ibarska magistrala", screen);
        Assert.Contains("Label - Kraljevo - Mataruska Banja", screen);
        Assert.DoesNotContain("Put za Studenicu", screen);

        app.Do("pick pREGmunicipality 1");
        // With Ivanjica chosen, only its links are searched, so the Kraljevo links are gone.
        app.Do("type eName Ivanjica");
        screen = app.Do("tap btnSearch");
        Assert.Contains("Label - Ivanjica - Golija", screen);
        Assert.Contains("Label - Ivanjica - Kusici", screen);
        Assert.DoesNotContain("Ibarska", screen);

        app.Do("type eName zzz");
        // A filter that matches nothing leaves the list empty.
        Assert.DoesNotContain("item 0:", app.Do("tap btnSearch"));
    }
}
