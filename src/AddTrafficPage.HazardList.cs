/*
 * Builds one row per hazard attached to the observation being recorded, and routes the row's two
 * tap targets to editing or removal using a short type code and the hazard's Guid. The view label
 * opens the matching add page, and the remove label asks the user to confirm, drops the hazard
 * from ConfigParam.NewObservationObject and then calls ListaHazarda. The same partial class also
 * writes edited traffic fields back through DbService before closing the page. It also stores
 * captured photos in the app cache and records each path in ConfigParam.ImagesPaths.
 */
using BruTile;
using Mapsui;
using Mapsui.Layers;
using Mapsui.Projections;
using Mapsui.Providers;
using Mapsui.Styles;
using Mapsui.Tiling;
using Mapsui.UI.Maui;
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Color = Microsoft.Maui.Graphics.Color;

namespace CalleTia;

public partial class AddTrafficPage : ContentPage
{
    /// <summary>
    /// Returns a one-row, two-column grid with the image and title in the left column and the view
    /// and remove labels in the right column.
    /// </summary>
    public Grid PopuniUneteHazarde(string TitleObject, string ImageSrc, int Rbr, string tip, Guid HGuid)
    {
        var grid = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions = { new RowDefinition() },
            ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition()},
        };

        var stackLeft = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Margin = new Thickness(15, 1, 5, 5), 
            BackgroundColor = Color.FromRgba(255, 255, 255, 1),
            Orientation = StackOrientation.Horizontal,
        };
        var imgType = new Image { Source = ImageSrc, HeightRequest = 14, HorizontalOptions = LayoutOptions.Start, };
        var lblname = new Label { Text = TitleObject, HorizontalOptions = LayoutOptions.Start, TextColor = Microsoft.Maui.Graphics.Color.FromHex("#FFFFFF") };

        lblname.Margin = new Thickness(5, 0, 0, 0);
        lblname.FontSize = 15;
        var stackRight = new StackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            Margin = new Thickness(15, 1, 5, 5),
            BackgroundColor = Color.FromRgba(255, 255, 255, 1),
            Orientation = StackOrientation.Horizontal,
            Padding = new Thickness(0, 0, 10, 0)
        };
        var lblview = new Label { Text = _view, TextColor = Microsoft.Maui.Graphics.Color.FromHex("#FFFFFF"), FontSize = 15 };
        var lblremove = new Label { Text = _remove, TextColor = Microsoft.Maui.Graphics.Color.FromHex("#FFFFFF") };
        lblremove.Margin = new Thickness(10, 0, 0, 0);
        lblremove.FontSize = 15;

        // The Guid is set as CommandParameter, so each handler reads it back from e.Parameter,
        // while tip is captured by the closure; every tap therefore acts on the hazard of the row
        // it belongs to.
        var Editpg = new TapGestureRecognizer
        {
            CommandParameter = HGuid
        };

        Editpg.Tapped += (s, e) =>
        {
            object PropObj = e.Parameter;
            EditObject(tip, PropObj);
        };

        lblview.GestureRecognizers.Add(Editpg);


        var removepg = new TapGestureRecognizer
        {
            CommandParameter = HGuid
        };
        removepg.Tapped += (s, e) =>
        {
            object item = e.Parameter;
            RemoveHazard(tip, item);
        };
        lblremove.GestureRecognizers.Add(removepg);

        stackLeft.Children.Add(imgType);
        stackLeft.Children.Add(lblname);

        grid.Add(stackLeft, 0, 0);

        stackRight.Children.Add(lblview);
        stackRight.Children.Add(lblremove);

        grid.Add(stackRight, 1, 0);

        return grid;
    }

    /// <summary>
    /// Picks the page to push from the tip code and passes hguid and false to each constructor
    /// alike. A code other than the five listed pushes nothing.
    /// </summary>
    async void EditObject(string tip, object hguid)
    {
        if (tip.Equals("ls"))
        {
            await Navigation.PushAsync(new AddLandslidePage(hguid, false));
        }
        else if (tip.Equals("rf"))
        {
            await Navigation.PushAsync(new AddRockfallPage(hguid, false));
        }
        else if (tip.Equals("fl"))
        {
            await Navigation.PushAsync(new AddFloodPage(hguid, false));
        }
        else if (tip.Equals("ff"))
        {
            await Navigation.PushAsync(new AddFlashfloodPage(hguid, false));
        }
        else if (tip.Equals("tr"))
        {
            await Navigation.PushAsync(new AddTrafficPage(hguid, false));
        }
    }


    /// <summary>
    /// Nothing changes unless the user confirms. For the four list types, the first entry whose
    /// uuid equals hguid is removed, and hguid must hold a boxed Guid or the cast throws. For tr,
    /// the single Traffic entry is cleared without looking at hguid.
    /// </summary>
    async void RemoveHazard(string tip, object hguid)
    {
        var resremove = await DisplayAlert(_removehazard, _removeConfirmation, _yes, _no);
        if (resremove)
        {

            if (tip.Equals("ls"))
            {
                var lsremove = ConfigParam.NewObservationObject.LandslideList.FirstOrDefault(x => x.Landslide_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.LandslideList.Remove(lsremove);
            }
            else if (tip.Equals("rf"))
            {
                var rfremove = ConfigParam.NewObservationObject.RockfallList.FirstOrDefault(x => x.Rockfall_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.RockfallList.Remove(rfremove);
            }
            else if (tip.Equals("fl"))
            {
                var removefl = ConfigParam.NewObservationObject.FloodList.FirstOrDefault(x => x.Flood_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.FloodList.Remove(removefl);
            }
            else if (tip.Equals("ff"))
            {
                var removeff = ConfigParam.NewObservationObject.FlashfloodList.FirstOrDefault(x => x.FFlood_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.FlashfloodList.Remove(removeff);
            }
            else if (tip.Equals("tr"))
            {
                ConfigParam.NewObservationObject.Traffic = null;
            }
            // Called only after a confirmed removal, for every tip code, including ones that
            // matched no branch.
            ListaHazarda();
        }

    }

    async void UpdateTraffic_Clicked(object sender, EventArgs e)
    {
        resetErrorMessages();
        // Error messages are reset before the check runs. The page is popped only when
        // RequiredFields passes, after EditTrafficToObject returns; otherwise an alert is shown
        // and the page stays open.
        if (RequiredFields())
        {
            EditTrafficToObject();
            await Navigation.PopAsync();
        }
        else
        {
            await this.DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }
    }

    async void EditTrafficToObject()
    {
        var GetObj = DbService.GetTraffic(TRGuid.Value);
        GetObj.RoadFunction = CheckedRoad;
        GetObj.TrafTypeInterrupt = CheckedInterrupt;
        GetObj.TrafTypeFlow = CheckedFlow;
        GetObj.AltRoutes = swTRaltroutes.IsToggled;

        //add length
        GetObj.EstLength = Convert.ToDouble(trLength.Text);

        // Observation_uuid is set to the same TRGuid used for the lookup, and the whole record is
        // then passed to DbService.UpdateTraffic.
        if (TRGuid != null)
        {
            GetObj.Observation_uuid = TRGuid.Value;
            DbService.UpdateTraffic(GetObj);
        }
    }



    public async void TakePhoto(object sender, System.EventArgs e)
    {
        // When the device cannot capture photos, the handler returns without any feedback.
        if (MediaPicker.Default.IsCaptureSupported)
        {
            FileResult photo = await MediaPicker.Default.CapturePhotoAsync();

            // CapturePhotoAsync yields null when the user cancels the camera, so nothing is saved
            // or recorded in that case.
            if (photo != null)
            {
                // save the file into local storage
                string localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                using Stream sourceStream = await photo.OpenReadAsync();
                using FileStream localFileStream = File.OpenWrite(localFilePath);

                // Copies the image into FileSystem.CacheDirectory under its own file name. The
                // path is added to ConfigParam.ImagesPaths only after the copy completes, and both
                // streams are disposed when this block ends.
                await sourceStream.CopyToAsync(localFileStream);
                ConfigParam.ImagesPaths.Add(localFilePath);
            }
        }
    }




}
