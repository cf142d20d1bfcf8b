using System;
namespace CalleTia;

using Newtonsoft.Json;
using SQLite;
using CalleTia.Model;
using CalleTia.NamingConvention;
using CalleTia.DataDownload;
using CalleTia.Pages;
using CalleTia.Pages.MRV;
using CalleTia.Pages.MTV;
using CalleTia.Properties;
using Plugin.Media;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Encodings;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics.Text;

public partial class DetailedObservationTabbedPage : ContentPage
{
	public DetailedObservationTabbedPage()
	{
        string id = Preferences.Get("language_id", null);
        Language selected_lang = null;
        if (id != null)
        {
            selected_lang = Source.Languages.Where(n => n.LanguageId == Int32.Parse(id)).ToList()[0];
        }
        else
        {
           selected_lang = Source.Languages.Where(n => n.CountryCode == Source.user.language.alpha2 && n.IsPrimary == 1).ToList()[0];
        };

        switch (selected_lang.LanguageId)
        {

            case 1:
                this.CultureInfo = new CultureInfo("fr-FR");
                CalleTia.Assets.languages.Resources.Culture = this.CultureInfo;
                Source.Assets.languages.Resources.Culture = this.CultureInfo;

                break;

            case 3:
                this.CultureInfo = new CultureInfo("en-US");
                CalleTia.Assets.languages.Resources.Culture = this.CultureInfo;
                Source.Assets.languages.Resources.Culture = this.CultureInfo;

                break;

            default:
                this.CultureInfo = new CultureInfo("en-US");
                CalleTia.Assets.languages.Resources.Culture = this.CultureInfo;
                Source.Assets.languages.Resources.Culture = this.CultureInfo;

                break;
        }

        this.SetBinding(DetailedObservationTabbedPage.BindingContextProperty, new Binding(".",source: CurrentBookmark.Instance));

        InitializeComponent();

		this.Appearing += delegate
		{
		    var bookmark = this.BindingContext as Flashflood;
			var installCost = bookmark?.InstallCost ?? 0;
			var term = bookmark?.Glossary?.d_quantit_traf_infra?.options[getOptionTerm(installCost)]?.term ?? "";
			var option = bookmark?.Glossary?.d_quantit_traf_infra?.options?[21];
			if (option != null)
				option.term = term;
        };
		this.Appearing += DetailedObservationTabbedPage_Appearing;

    }

    private async void DetailedObservationTabbedPage_Appearing(object sender, EventArgs e)
    {
        
        try
        {
            if (CurrentBookmark.Bookmark.Id == default)
            {
                return;
            }

            if (CurrentBookmark.Bookmark != null)
            {
                canvasType.InputTransparent = (CurrentBookmark.Bookmark!.Locked == 1);
                btnRelocation.IsEnabled = !(CurrentBookmark.Bookmark!.Locked == 1);

                if (CurrentBookmark.Bookmark!.Locked != 1)
                {
                    return;
                }

                acceptButtonOverride.IsVisible = true;
                ObservationLockedOverride.IsVisible = true;

                BindingContext = CurrentBookmark.Bookmark;
            }

            //Permission
            if (Source.us == null)
            {
                return;
            }

            var list = Source.us!.permission_observation;
            ToolbarItems.Clear();
            TabContainer.Children.Clear();
            var userPermissionId = Source.us!.role_permission.FirstOrDefault(l => l.bookmark == CurrentBookmark.Bookmark!.Id)?.permission_id ?? 2;

            if (list != null && list.Any(p => p.id == userPermissionId))
            {
                var toolBarButton = TabContainer.Children.OfType<Button>()?.FirstOrDefault();
                var furthetPages = TabContainer.Children.Skip(1).OfType<Button>();
                switch (userPermissionId)
                {
                    case 2: //Swimlane
                        canvasType.InputTransparent = true;
                        btnRelocation.IsEnabled = false;
                        toolBarButton?.AddLogicalChild(getDownloadButton());
                        break;
                    case 3: //Observer
                        foreach (var b in furthetPages)
                            b.IsVisible = false;
                        toolBarButton.IsVisible = false;
                        break;
                    case 4:
                        foreach (var b in furthetPages)
                            b.IsVisible = false;
                        toolBarButton.IsVisible = false;
                        break;
                    case 6: // Galaxy
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("Observation", "Sie haben als Galaxy nicht die Berechtigung Observations zu sehen.", "OK");
                        });
                        this.CurrentPage = this.Children[0];
                        break;
                }
            }
            else if (userPermissionId != 6)
            {
                this.CurrentPage = this.Children.First();
                TabContainer.Children.Clear();
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await DisplayAlert("Observation", "Sie haben nicht die Berechtigung Observations zu sehen.", "OK");
                });
            }
        }
        catch
        {
        }
    }


	private int getOptionTerm(double? installCost) => installCost switch{
        < 10000 => 1,
        >= 10000 and < 20000 => 2,
        >= 20000 and < 30000 => 3,
        >= 30000 and < 40000 => 4,
        >= 40000 and < 50000 => 5,
        >= 50000 and < 60000 => 6,
        >= 60000 and < 70000 => 7,
        >= 70000 and < 80000 => 8,
        >= 80000 and < 90000 => 9,
        >= 90000 and < 100000 => 10,
        >= 100000 => 11,
        _ => 0
    };
}
