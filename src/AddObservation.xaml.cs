/*
 * Starts a new field observation from either the device's current position or a geolocation object
 * passed in, and stores the results on the shared ConfigParam.NewObservationObject. The
 * constructor picks the path: a null argument triggers a high-accuracy location lookup, and
 * anything else is cast to Model.OGeolocation and shown read-only. Both paths fill the labels and
 * the municipality picker, then attach a fresh Observation for the stored user. The entry and
 * picker event handlers write straight into NewObservationObject.OGeolocation, so that object must
 * be assigned before either control changes. The hazard and skip buttons push follow-on pages
 * above this one.
 */
using Microsoft.Maui.Devices.Sensors;
using System.Linq;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Newtonsoft.Json;
using CalleTia.Configuration;

namespace CalleTia;

public partial class AddObservation : ContentPage
{
    CancellationTokenSource _cancelTokenSource;

    /// <summary>
    /// Glossary strings are read once, when the page is constructed, and reused as the alert titles
    /// and messages on the failure paths.
    /// </summary>
    string _geolocationerror = ConfigParam.GlossaryData.lbls.options[40].term;
    string _turnonlocation = ConfigParam.GlossaryData.lbls.options[41].term;
    string _tryagain = ConfigParam.GlossaryData.lbls.options[42].term;
    string _error = ConfigParam.GlossaryData.dm_global.options[3].term;

    bool _isCheckingLocation;

    public AddObservation(object _geolocation = null)
	{
		InitializeComponent();

        Title = ConfigParam.GlossaryData.lbls.options[10].term;
        LoadSymbol.IsVisible = false;
        LoadSymbol.IsRunning = false;
        LoadSymbol.IsEnabled = false;
        AddObservationContent.IsVisible = true;

        SetUpLabels();

        // A non-null argument must be a Model.OGeolocation, because SetNewObservation casts it
        // directly. Both branches call async void methods, so the constructor returns at their
        // first await, with the spinner showing and the content hidden.
        if (_geolocation == null)
        {
            SetGeolocation();
        }
        else
        {
            SetNewObservation(_geolocation);
        }

    }

    async void SetGeolocation()
    {
        try
        {
            LoadSymbol.IsVisible = true;
            LoadSymbol.IsRunning = true;
            LoadSymbol.IsEnabled = true;
            AddObservationContent.IsVisible = false;

            _isCheckingLocation = true;

            // High accuracy with a 10 second timeout.
            GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.High, TimeSpan.FromSeconds(10));
            _cancelTokenSource = new CancellationTokenSource();
            Location _lastLocation = await Geolocation.Default.GetLocationAsync(request, _cancelTokenSource.Token);

            // A null result shows a hint to turn location on and pops this page, so the user never
            // sees an empty form.
            if (_lastLocation != null)
            {
                Model.OGeolocation _oGeolocation = new Model.OGeolocation
                {
                    Lat = _lastLocation.Latitude,
                    Lon = _lastLocation.Longitude,
                    Geolocation_uuid = Guid.NewGuid()
                };
                // The geolocation is assigned before SetOpstine runs. Setting the picker's
                // selection raises pREGmunicipality_SelectedIndexChanged, which writes Lsgid into
                // this object.
                ConfigParam.NewObservationObject.OGeolocation = _oGeolocation;

                // Coordinates use ToString with the current culture, and the time is formatted as
                // day/month/year in 24-hour clock.
                lblCurrentLatLong.Text = ConfigParam.GlossaryData.lbls.options[33].term + ": " + _oGeolocation.Lat.ToString() + " " + _oGeolocation.Lon.ToString();
                lblCurrentDateTime.Text = ConfigParam.GlossaryData.lbls.options[34].term + ": " + DateTime.Now.ToString("dd/MM/yyyy HH:mm");

                Model.User _user = Services.DbService.GetUser();

                lblCurrentOpstina.Text = ConfigParam.GlossaryData.lbls.options[35].term;
                SetOpstine(_user);

                LoadSymbol.IsVisible = false;
                LoadSymbol.IsRunning = false;
                LoadSymbol.IsEnabled = false;
                AddObservationContent.IsVisible = true;

                SetObservation();
            }
            else
            {
                LoadSymbol.IsVisible = false;
                LoadSymbol.IsRunning = false;
                LoadSymbol.IsEnabled = false;
                AddObservationContent.IsVisible = true;

                await DisplayAlert(_geolocationerror, _turnonlocation, "OK");
                await Navigation.PopAsync();
            }

        }
        catch (Exception ex)
        {
            LoadSymbol.IsVisible = false;
            LoadSymbol.IsRunning = false;
            LoadSymbol.IsEnabled = false;
            AddObservationContent.IsVisible = true;

            // The exception message is placed before the turn-on-location hint, and the page is
            // then popped, as in the null case.
            await DisplayAlert(_geolocationerror, ex.Message + " " + _turnonlocation, "OK");
            await Navigation.PopAsync();
        }
        finally
        {
            // Runs on success and on failure, so the flag is cleared however the lookup ends.
            _isCheckingLocation = false;
        }
    }


    /// <summary>
    /// Replaces any earlier Observation on the shared object. GeolocationId is left at 0, so the
    /// observation and the geolocation are tied only through the shared object and their own Guids.
    /// </summary>
    private void SetObservation()
    {
        Model.User _user = Services.DbService.GetUser();
        
        Model.Observation _observation = new Model.Observation
        {
            DateAdded = DateTime.Now,
            CurrentActive = true,
            UserId = _user.Id,
            UserName = _user.Username,
            GeolocationId = 0,
            Observation_uuid = Guid.NewGuid()
        };
        ConfigParam.NewObservationObject.Observation = _observation;
    }


    private async void SetNewObservation(object _geolocation)
    {
        Model.OGeolocation _oGeolocation = (Model.OGeolocation)_geolocation;

        try
        {
            LoadSymbol.IsVisible = true;
            LoadSymbol.IsRunning = true;
            LoadSymbol.IsEnabled = true;
            AddObservationContent.IsVisible = false;

            // Assigned before eLocationName.Text is set, because that assignment raises
            // eLocationName_TextChanged, which writes into this object.
            ConfigParam.NewObservationObject.OGeolocation = _oGeolocation;

            lblCurrentLatLong.Text = ConfigParam.GlossaryData.lbls.options[33].term + ": " + _oGeolocation.Lat.ToString() + " " + _oGeolocation.Lon.ToString();
            lblCurrentDateTime.Text = ConfigParam.GlossaryData.lbls.options[34].term + ": " + DateTime.Now.ToString("dd/MM/yyyy HH:mm");
            
            eLocationName.Text = _oGeolocation.Location;
            // A passed-in location keeps its name. The municipality is shown as read-only text
            // instead of through the picker.
            eLocationName.IsEnabled = false;

            Model.User _user = Services.DbService.GetUser();

            lblCurrentOpstina.Text = ConfigParam.GlossaryData.lbls.options[35].term;
            pREGmunicipality.ItemsSource = _user.ListaOpstinaNiz;

            frameREGmunicipality.IsVisible = false;
            frameLsgName.IsVisible = true;

            // If no municipality has a matching Lsg_id, FirstOrDefault returns null and reading
            // Name throws. The catch below then shows the error and pops the page.
            eLsgName.Text = Services.DbService.GetOpstine().Where(o => o.Lsg_id == _oGeolocation.Lsgid).FirstOrDefault().Name;

            LoadSymbol.IsVisible = false;
            LoadSymbol.IsRunning = false;
            LoadSymbol.IsEnabled = false;
            AddObservationContent.IsVisible = true;

            SetObservation();
        }
        catch (Exception ex)
        {
            LoadSymbol.IsVisible = false;
            LoadSymbol.IsRunning = false;
            LoadSymbol.IsEnabled = false;
            AddObservationContent.IsVisible = true;

            await DisplayAlert(_error, ex.Message + " " + _tryagain, "OK");
            await Navigation.PopAsync();
        }
    }

    /// <summary>
    /// Fires for typed input and for programmatic text changes alike, and copies the text unchanged
    /// into the shared geolocation.
    /// </summary>
    private void eLocationName_TextChanged(object sender, TextChangedEventArgs e)
    {
        string _locationName = eLocationName.Text;
        ConfigParam.NewObservationObject.OGeolocation.Location = _locationName;
    }

    private void SetOpstine(Model.User _user)
    {
        pREGmunicipality.ItemsSource = _user.ListaOpstinaNiz;
        // A positive Lsgid selects the matching municipality from the database list. Otherwise the
        // first entry of the user's list is selected, and the change handler then stores that
        // entry's Lsg_id.
        if (ConfigParam.NewObservationObject.OGeolocation.Lsgid > 0)
        {
            pREGmunicipality.SelectedItem = Services.DbService.GetOpstine().Where(o => o.Lsg_id == ConfigParam.NewObservationObject.OGeolocation.Lsgid).FirstOrDefault();
        }
        else
        {
            pREGmunicipality.SelectedIndex = 0;
        }
    }

    private void pREGmunicipality_SelectedIndexChanged(object sender, EventArgs e)
    {
        // SelectedItem is cast to Model.Opstina, so the ItemsSource is expected to hold Opstina
        // objects.
        int _lsgid = ((Model.Opstina)pREGmunicipality.SelectedItem).Lsg_id;
        ConfigParam.NewObservationObject.OGeolocation.Lsgid = _lsgid;
    }

    /// <summary>
    /// Each hazard button pushes its page on top of this one, so this page stays on the navigation
    /// stack beneath it.
    /// </summary>
    private void AddLandslide_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new AddLandslidePage());
    }

    private async void AddRockfall_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new AddRockfallPage());
    }

    private async void AddFlood_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new AddFloodPage());
    }

    private async void AddFlashflood_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new AddFlashfloodPage());
    }

    /// <summary>
    /// Each label text comes from a fixed index into a glossary option list. A list shorter than
    /// the index throws during construction.
    /// </summary>
    private void SetUpLabels()
    {
        lblChooseHazard.Text = ConfigParam.GlossaryData.lbls.options[11].term;

        lblLandslide.Text = ConfigParam.GlossaryData.d_quantit_processes.options[3].term;
        lblRockfall.Text = ConfigParam.GlossaryData.d_quantit_processes.options[12].term;
        lblFlood.Text = ConfigParam.GlossaryData.d_quantit_processes.options[16].term;
        lblFlashflood.Text = ConfigParam.GlossaryData.d_quantit_processes.options[21].term;

        lblLocationName.Text = ConfigParam.GlossaryData.lbls.options[36].term;
        btnSkip.Text = ConfigParam.GlossaryData.btns.options[23].term + " >>";

        pREGmunicipality.Title = ConfigParam.GlossaryData.lbls.options[46].term;
    }

    /// <summary>
    /// Goes to AddTrafficPage without choosing a hazard page.
    /// </summary>
    private void btnSkip_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new AddTrafficPage());
    }
}
