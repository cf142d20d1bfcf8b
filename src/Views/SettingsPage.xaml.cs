/*
 * Lets the user choose an app language from the database-backed list: saving loads that language's
 * glossary from an embedded JSON resource into the global configuration and moves the active flag
 * in the database. Two other handlers download a fixed image into a folder under the app's base
 * directory and report whether that file exists; each builds the same path on its own.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;

namespace CalleTia.Views;

public partial class SettingsPage : ContentPage
{
   
    public SettingsPage()
    {
        InitializeComponent();
        SetUpLabels();
        Title = ConfigParam.GlossaryData.btns.options[9].term;
        var lngs = DbService.GetLngs();
        pLng.ItemsSource = lngs;
        // Preselects the language row flagged active; if none is flagged, FirstOrDefault returns
        // null and the picker starts empty.
        pLng.SelectedItem = lngs.FirstOrDefault(l => l.IsActive);
        MsgInfo.IsVisible = false;
    }
    private void SetUpLabels()
    {
        lblSettings.Text = ConfigParam.GlossaryData.btns.options[9].term;
        lblLanguage.Text = ConfigParam.GlossaryData.dm_menu.options[2].term;
        btnUpdate.Text = ConfigParam.GlossaryData.btns.options[17].term;
        MsgInfo.Text = ConfigParam.GlossaryData.dm_global.options[8].term;
        pLng.Title = ConfigParam.GlossaryData.lbls.options[46].term;
    }
    private async void OnDownloadButtonClicked(object sender, EventArgs e)
    {
        string url = "https://maps.example/data/logo_login.png";
        // CheckButton_Clicked rebuilds this same path, so the two must change together.
        string directoryPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Tiles");
        string fileName = "slika_test.png";
        string filePath = Path.Combine(directoryPath, fileName);
        try
        {
            // CreateDirectory succeeds without error when the folder already exists.
            Directory.CreateDirectory(directoryPath);
            using HttpClient httpClient = new HttpClient();
            byte[] fileBytes = await httpClient.GetByteArrayAsync(url);
            File.WriteAllBytes(filePath, fileBytes);
            await DisplayAlert("Success", "File downloaded successfully", "OK");
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", "An error occurred: " + ex.Message, "OK");
        }
    }
    private void CheckButton_Clicked(object sender, EventArgs e)
    {
        string directoryPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Tiles");
        string fileName = "slika_test.png";
        string filePath = Path.Combine(directoryPath, fileName);

        if (File.Exists(filePath))
        {
            DisplayAlert("File exists", $"The file {fileName} exists at {filePath}", "OK");
        }
        else
        {
            DisplayAlert("File does not exist", $"The file {fileName} does not exist at {filePath}", "OK");
        }
    }
   
    void btnUpdate_Clicked(System.Object sender, System.EventArgs e)
    {
        // Assumes the picker has a selection; with none, lng is null and reading Code fails.
        var lng = (OLanguage)pLng.SelectedItem;
        ConfigParam.AppLanguage = lng.Code;
        string fn = ConfigParam.AppLanguage + ".json";
        string folderNameLanguage = "Language";
        Assembly assembly = typeof(MainPage).GetTypeInfo().Assembly;
        // The resource name joins the assembly name, folder and file, so code "en" gives
        // "AssemblyName.Language.en.json".
        using (StreamReader sr = new StreamReader(assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{folderNameLanguage}.{fn}")))
        {
            string jsonString = sr.ReadToEnd();
            ConfigParam.GlossaryData = new Glossary();
            ConfigParam.GlossaryData = JsonConvert.DeserializeObject<Glossary>(jsonString);
        }

        // Deactivates the previously active row before activating the chosen one; if both are the
        // same row, the second update leaves it active.
        var olng = DbService.GetLng();
        olng.IsActive = false;
        DbService.UpdateLng(olng);
        lng.IsActive = true;
        DbService.UpdateLng(lng);
        // SetUpLabels runs only in the constructor, so visible labels keep their old text.
        MsgInfo.IsVisible = true;
    }
}
