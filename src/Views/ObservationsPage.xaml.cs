using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Newtonsoft.Json;


namespace CalleTia.Views;

public partial class ObservationsPage : ContentPage
{

    /// <summary>
    /// Field initializers read the glossary when the page is constructed, so
    /// ConfigParam.GlossaryData must already be loaded. Fixed indices 42-45 must exist in
    /// lbls.options.
    /// </summary>
    string _tryagain = ConfigParam.GlossaryData.lbls.options[42].term;
    string _exportdata = ConfigParam.GlossaryData.lbls.options[43].term;
    string _exportsuccess = ConfigParam.GlossaryData.lbls.options[44].term;
    string _exportfailed = ConfigParam.GlossaryData.lbls.options[45].term;


    public ObservationsPage()
    {
        InitializeComponent();
		Title = ConfigParam.GlossaryData.btns.options[8].term;
        SetUpDeviceObs();
        SetUpLabels();
    }
    // Event handler that is fired when an item of geolocationlist on ItemObservations is selected
    // Executes navigation on selected item (display more details of item)
    async void GeolocationList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Null when the selection is cleared or the item is not an ItemObservation.
        var geolocation = e.CurrentSelection.FirstOrDefault() as ItemObservation;
        if (geolocation == null)
            return;
        await Navigation.PushAsync(new DetailedObservationTabbedPage(geolocation.OGeolocation.Geolocation_uuid, false));
    }
    // Event handler that is fired when an item of all_geolocationList (for item from the web) is selected
    // Executes navigation on selected item (display more details of item)
    async void AllGeolocationList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var geolocation = e.CurrentSelection.FirstOrDefault() as HelpItemObservation;
        if (geolocation == null)
            return;
        // true for items from the server list; the local list passes false.
        await Navigation.PushAsync(new DetailedObservationTabbedPage(geolocation.geolocationUuId, true));
    }
    // Event handler that is fired when MyObs button is clicked
    // Manages elements visibility
    private void My_Clicked(object sender, EventArgs e)
    {
        SetUpDeviceObs();
    }
    // Manages visibility of visual elements in order to display MyObservations
    private void SetUpDeviceObs()
    {
        GeolocationList.ItemsSource = null;
        MyObservations.IsVisible = true;
        AllObservations.IsVisible = false;
        ExportObservations.IsVisible = false;
        LoadSymbolMyO.IsRunning = true;
        LoadSymbolMyO.IsEnabled = true;
        LoadSymbolMyO.IsVisible = true;
        GeolocationList.ItemsSource = DbService.GeoLocationList();
        LoadSymbolMyO.IsRunning = false;
        LoadSymbolMyO.IsEnabled = false;
        LoadSymbolMyO.IsVisible = false;
    }
    // Event handler that is fired when Export btn is clicked
    // Manages visibility of items for MyObservations and SetUp of Local DB observations to be exported (not yet exported)
    private void Export_Clicked(object sender, EventArgs e)
    {
        ExportList.ItemsSource = DbService.GeoLocationList().Where(x => x.OGeolocation.IsExported == false);
        MyObservations.IsVisible = false;
        AllObservations.IsVisible = false;
        ExportObservations.IsVisible = true;
        ExportButton.IsVisible = true;
        // ItemsSource is a non-generic IEnumerable, hence Cast<object>() before Any(). An empty
        // pending list hides the button.
        if (!ExportList.ItemsSource.Cast<object>().Any())
        {
            ExportButton.IsVisible = false;
        }
    }
    // Event handler for export button
    // Executes export of selected items
    private async void ExportBtn_Clicked(object sender, EventArgs e)
    {
        ExportButton.IsVisible = false;
        ExportList.IsVisible = false;
        LoadSymbolExpO.IsRunning = true;
        LoadSymbolExpO.IsEnabled = true;
        LoadSymbolExpO.IsVisible = true;
        // Only the exact string "200" counts as success; any other result shows the failure alert
        // and leaves the list unchanged.
        string _result = await DbService.ExportData(ExportList.SelectedItems);
        if (_result == "200")
        {
            await DisplayAlert(_exportdata, _exportsuccess, "OK");
            // Re-reads the local DB so items whose IsExported flag is now set drop out of the
            // export list.
            var itemsRemaining = DbService.GeoLocationList().Where(x => x.OGeolocation.IsExported == false);
            ExportList.ItemsSource = itemsRemaining;
        }
        else
        {
            // The two glossary texts are joined without a separator.
            await DisplayAlert(_exportdata, _exportfailed + _tryagain, "OK");
        }
        // Restored in both branches so the list and button come back after success or failure.
        ExportButton.IsVisible = true;
        ExportList.IsVisible = true;
        LoadSymbolExpO.IsRunning = false;
        LoadSymbolExpO.IsEnabled = false;
        LoadSymbolExpO.IsVisible = false;
    }
    // Event handler that is fired when AllObs button is clicked
    // Manages visibility of visual elements in order to display allObservations
    private void All_Clicked(object sender, EventArgs e)
    {
        AllGeolocationList.ItemsSource = null; 
        AllObservations.IsVisible = true;
        LoadSymbolAllO.IsRunning = true;
        LoadSymbolAllO.IsEnabled = true;
        LoadSymbolAllO.IsVisible = true;
        // GetAllFromWeb is not awaited, so the two hide lines below run while the request is still
        // pending; the spinner is hidden later by GetAllFromWebAsync or the catch.
        GetAllFromWeb();
        MyObservations.IsVisible = false;
        ExportObservations.IsVisible = false;
    }
    // Calls service to get the list of observations from the server
    // Sets the source of the 'AllObs' CollectionView
    private async void GetAllFromWeb()
    {
        try
        {
            await GetAllFromWebAsync();
        }
        catch (Exception ex)
        {
            LoadSymbolAllO.IsRunning = false;
            LoadSymbolAllO.IsEnabled = false;
            LoadSymbolAllO.IsVisible = false;
            await DisplayAlert(ConfigParam.GlossaryData.dm_global.options[3].term, ex.Message + " " + _tryagain, "OK");
        }
    }
    // Sets the source of the 'AllObs' CollectionView
    async Task<List<HelpItemObservation>> GetAllFromWebAsync()
    {
        // Plain concatenation; Host and ApiGetGeolocations must together form a valid URL.
        var _urllist = ConfigParam.Host + ConfigParam.ApiGetGeolocations;
        var _client = new HttpClient();
        var response = await _client.GetAsync(_urllist);
        response.EnsureSuccessStatusCode();
        string result = await response.Content.ReadAsStringAsync();
        List<HelpItemObservation> results = JsonConvert.DeserializeObject<List<HelpItemObservation>>(result);
        LoadSymbolAllO.IsRunning = false;
        LoadSymbolAllO.IsEnabled = false;
        LoadSymbolAllO.IsVisible = false;
        AllGeolocationList.ItemsSource = results;
        return results;
    } 
    // Labels of buttons and titles of observations
    private void SetUpLabels()
    {
        var _my = ConfigParam.GlossaryData.btns.options[19];//my 
        this.btnDeviceObs.Text = _my.term;
        var _all = ConfigParam.GlossaryData.btns.options[20]; //all 
        this.btnAllObs.Text = _all.term;
        var _export = ConfigParam.GlossaryData.btns.options[21]; // export
        this.btnExport.Text = _export.term;
        var _exportselected = ConfigParam.GlossaryData.btns.options[22]; // export selected
        this.btnExportSelected .Text = _exportselected.term;
        // titles
        var _titlemy = ConfigParam.GlossaryData.lbls.options[30]; 
        this.titleDeviceObservations.Text = _titlemy.term;
        // Label indices are not in order: all uses 32, export uses 31.
        var _titleall = ConfigParam.GlossaryData.lbls.options[32]; 
        this.titleAllObservations.Text = _titleall.term;
        var _titleexp = ConfigParam.GlossaryData.lbls.options[31]; 
        this.titleExport.Text = _titleexp.term;
    
    }

    
}
