/*
 * Event handlers for the observation detail page. The tab handlers switch which of the five tab
 * sections is visible. The edit handlers open the matching add page with the button's
 * CommandParameter and true. The online path fetches one observation by GuidID, fills the form and
 * shows its images. SetGLFromWeb awaits GetOneGL, passes the result through
 * DbService.GetWholeObservationWeb, then stores its geolocation in TempGeoLocation, which the
 * add-new button later hands to AddObservation.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System.Net.Http;

namespace CalleTia;

public partial class DetailedObservationTabbedPage : ContentPage
{
    #region Tab Navigation
    private void HItem_Clicked(object sender, EventArgs e)
    {
        TabContentMain.IsVisible = false;

        // Each tab handler sets all five sections explicitly, so exactly one stays visible
        // whatever tab was open before.
        TabContentHazards.IsVisible = true;
        TabContentTraffic.IsVisible = false;
        TabContentInfra.IsVisible = false;
        TabContentPhoto.IsVisible = false;

    }

    private void PHItem_Clicked(object sender, EventArgs e)
    {
        TabContentMain.IsVisible = false;

        TabContentHazards.IsVisible = false;
        TabContentTraffic.IsVisible = false;
        TabContentInfra.IsVisible = false;
        TabContentPhoto.IsVisible = true;

    }


    #region EDIT HANDLER  
    private async void EditRockfall_Clicked(object sender, EventArgs e)
    {
        // The cast throws if this handler is wired to a control other than a Button; the parameter
        // is passed on as an untyped object.
        var htag = ((Button)sender).CommandParameter;
        await Navigation.PushAsync(new AddRockfallPage(htag, true));

    }
    private async void EditLandslide_Clicked(object sender, EventArgs e)
    {
        var htag = ((Button)sender).CommandParameter;
        await Navigation.PushAsync(new AddLandslidePage(htag, true));

    }
    private async void EditFlood_Clicked(object sender, EventArgs e)
    {
        var htag = ((Button)sender).CommandParameter;
        await Navigation.PushAsync(new AddFloodPage(htag, true));

    }
    private async void EditFlashflood_Clicked(object sender, EventArgs e)
    {
        var htag = ((Button)sender).CommandParameter;
        await Navigation.PushAsync(new AddFlashfloodPage(htag, true));

    }
    #endregion

    #region TRAFFIC
    private async void EditTraffic_Clicked(object sender, EventArgs e)
    {
        var htag = ((Button)sender).CommandParameter;
        await Navigation.PushAsync(new AddTrafficPage(htag, true));

    }

    #endregion
    #region INFRASTRUCTURE
    private async void EditInfrastructure_Clicked(object sender, EventArgs e)
    {
        var htag = ((Button)sender).CommandParameter;
        await Navigation.PushAsync(new AddInfrastructurePage(htag, true));

    }

    #endregion
    #endregion

    #region Handling online data
    private async void SetGLFromWeb() {
        ItemObservation lItemObs;
        try
        {
            // Any failure here, such as a network error, a non-success status, bad JSON or an
            // error in GetWholeObservationWeb, lands in the catch, so the form and TempGeoLocation
            // keep their earlier values.
            lItemObs = DbService.GetWholeObservationWeb(await GetOneGL());
        }
        catch (Exception ex)
        {
            // The alert title and trailing text come from glossary entries at fixed indexes, with
            // the exception message placed between them.
            await DisplayAlert(ConfigParam.GlossaryData.dm_global.options[3].term, ex.Message + " " + ConfigParam.GlossaryData.lbls.options[42].term, "OK");
            return;
        }

        // Kept so BtnAddNewObservation_Clicked can start a new observation at this same location.
        TempGeoLocation = lItemObs.OGeolocation;
        SetObjectToForm(lItemObs);
        ShowImagesFromWeb(lItemObs);
    }


    private async Task<ItemObservation> GetOneGL()
    {
        // GuidID is appended unescaped as the uuid query value.
        var requestUri = ConfigParam.Host + "Geolocation/GetGeolocationByID?uuid=" + GuidID;
        string result = string.Empty;
        HttpClient client = new HttpClient();
        HttpResponseMessage httpResponseMessage = await client.GetAsync(requestUri);
        // A non-success status throws here, and SetGLFromWeb turns that into an alert.
        httpResponseMessage.EnsureSuccessStatusCode();
        result = await httpResponseMessage.Content.ReadAsStringAsync();
        ItemObservation lItemObs = new ItemObservation();
        try
        {
            lItemObs = JsonConvert.DeserializeObject<ItemObservation>(result);
        }
        catch (Exception ex)
        {

            string lstrMessage = ex.Message;
            // Rethrows the original exception unchanged, so the caller's alert shows the
            // deserializer's own message.
            throw;
        }

        return lItemObs;

    }
    #endregion
    #region  Button [+] in radiobutton
    private async void BtnAddNewObservation_Clicked(object sender, EventArgs e)
    {
        // Replaces the shared ConfigParam observation and image list before navigating, so the new
        // page starts empty.
        ConfigParam.NewObservationObject = new ItemObservation();
        ConfigParam.ImagesPaths = new List<string>();
        await Navigation.PushAsync(new AddObservation(TempGeoLocation));

    }
    #endregion
}
