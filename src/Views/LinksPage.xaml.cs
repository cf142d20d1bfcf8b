using CalleTia.Model;
using CalleTia.Services;

using CalleTia.Configuration;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System;
using Mapsui.Extensions;
using Android.App;
using Android.Content;
using Android.OS;
#if ANDROID

using static Android.Provider.ContactsContract.CommonDataKinds;
using static Microsoft.Maui.ApplicationModel.Permissions;
#endif

namespace CalleTia.Views;

public partial class LinksPage : ContentPage
{
    public LinksPage()
    {
        InitializeComponent();
        Title = ConfigParam.GlossaryData.lbls_links_sublinks.options[61].term;  //"Links";

        
        SetOpstine();
        SetUpLabels();
    }

    private void SetOpstine()
    {
        // OPSTINE control setup
        User user = DbService.GetUser();

        lblCurrentOpstina.Text = ConfigParam.GlossaryData.lbls.options[35].term; //"Current responsible administrative body"
        pREGmunicipality.ItemsSource = user.ListaOpstinaNiz;
        pREGmunicipality.SelectedIndex = 0;
    }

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
            await DisplayAlert(ConfigParam.GlossaryData.dm_global.options[3].term, ex.Message + " " + ConfigParam.GlossaryData.lbls.options[42].term, "OK");
        }
    }

    private async Task<List<OLinks>?> GetAllFromWebAsync()
    {
        string serviceUrl = ConfigParam.Host + ConfigParam.ApiGetLinks;

        Model.Opstina opstina = (Model.Opstina)pREGmunicipality.SelectedItem;

        string name = string.IsNullOrEmpty(eName.Text) ? "" : eName.Text;

        serviceUrl = serviceUrl + "?lsgid=" + opstina.Lsg_id.ToString() + "&name=" + Uri.EscapeDataString(name);

        List<OLinks>? LinksList = new List<OLinks>();

        string result = string.Empty;

        HttpClient httpClient = new HttpClient();
        HttpResponseMessage response = await httpClient.GetAsync(serviceUrl);
        response.EnsureSuccessStatusCode();
        result = await response.Content.ReadAsStringAsync();

        try
        {
            LinksList = JsonConvert.DeserializeObject<List<OLinks>>(result);
        }
        catch (Exception ex)
        {
            throw;
        }

        LoadSymbolAllO.IsRunning = false;
        LoadSymbolAllO.IsEnabled = false;
        LoadSymbolAllO.IsVisible = false;
        CLinksList.ItemsSource = LinksList;

        return LinksList;
    }


    private async void LinksList_SelectionChanged(object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
    {
        var model = e.CurrentSelection.FirstOrDefault() as OLinks;
        if (model == null)
            return;
        await Navigation.PushAsync(new DetailedLinksPage(model.linkid));
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        LoadSymbolAllO.IsRunning = true;
        LoadSymbolAllO.IsEnabled = true;
        LoadSymbolAllO.IsVisible = true;

        GetAllFromWeb();
    }

    private void SetUpLabels()
    {
        pREGmunicipality.Title = ConfigParam.GlossaryData.lbls.options[46].term;
        lblFilters.Text = ConfigParam.GlossaryData.lbls.options[27].term;
        lblName.Text = ConfigParam.GlossaryData.lbls.options[28].term;
        btnSearch.Text = ConfigParam.GlossaryData.btns.options[18].term;
    }


}
