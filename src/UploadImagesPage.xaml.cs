/*
 * Builds a review page for the observation held in the shared ConfigParam.NewObservationObject
 * before it is submitted. It lists the recorded landslide, rockfall, flood and flash flood
 * entries, plus the single traffic and infrastructure records, and each row has a View action and
 * a Remove action. It also shows the photos whose cached file paths are kept in
 * ConfigParam.ImagesPaths. The constructor fills every section once. Removing an entry rebuilds
 * the lists, and capturing or picking a photo copies it into the cache and redraws the image
 * strip. Saving stores the observation through DbService, confirms it to the user and returns to
 * the home route.
 */
using Mapsui.Tiling;
using CalleTia.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using CalleTia.Services;
using Microsoft.Maui.Devices.Sensors;

namespace CalleTia;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UploadImagesPage : ContentPage
{
    /// <summary>
    /// Row titles read once from fixed positions in the loaded glossary, so those indexes must
    /// exist when the page is created. Each hazard row shows its term followed by its running
    /// number, for example the landslide term plus " 2".
    /// </summary>
    private string _landslidetxt = ConfigParam.GlossaryData.d_quantit_processes.options[3].term;
    private string _rockfalltxt = ConfigParam.GlossaryData.d_quantit_processes.options[12].term;
    private string _floodtxt = ConfigParam.GlossaryData.d_quantit_processes.options[16].term;
    private string _flashfloodtxt = ConfigParam.GlossaryData.d_quantit_processes.options[21].term;
    private string _traffictxt = ConfigParam.GlossaryData.lbls.options[8].term;
    private string _infrastructuretxt = ConfigParam.GlossaryData.lbls.options[9].term;

    /// <summary>
    /// Texts for the remove confirmation dialog, its yes and no buttons, the View and Remove row
    /// actions, and the sheet shown after a successful submit.
    /// </summary>
    private string _removehazard = ConfigParam.GlossaryData.lbls.options[39].term;
    private string _removeConfirmation = ConfigParam.GlossaryData.dm_global.options[7].term;
    private string _yes = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
    private string _no = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
    private string _view = ConfigParam.GlossaryData.btns.options[25].term;
    private string _remove = ConfigParam.GlossaryData.btns.options[26].term;
    private string _submitsuccess = ConfigParam.GlossaryData.dm_global.options[9].term;
    private string _successmessage = ConfigParam.GlossaryData.dm_global.options[10].term;


    /// <summary>
    /// Placeholder texts shown in a section when the observation has nothing for it.
    /// </summary>
    private string _no_hazard = ConfigParam.GlossaryData.lbls_legend.options[7].term;
    private string _no_traffic = ConfigParam.GlossaryData.lbls_legend.options[8].term;
    private string _no_infrastructure = ConfigParam.GlossaryData.lbls_legend.options[9].term;


    /// <summary>
    /// InitializeComponent has to run first. The named XAML elements (HazardList, TrafficDataSL,
    /// InfrastructureDataSL, ListaSlika and the labels) exist only after it, and the next calls
    /// fill them.
    /// </summary>
    public UploadImagesPage()
    {
        InitializeComponent();
        SetUpLabels();
        this.Title = ConfigParam.GlossaryData.lbls.options[12].term;
        ListaHazarda();
        ShowImages();

    }

    /// <summary>
    /// DbService.AddObservation takes no argument, so it works on the shared state rather than on a
    /// value passed here. The sheet is awaited, so the user dismisses it before the page leaves.
    /// "//HomePage" is an absolute Shell route, so it replaces the current navigation stack instead
    /// of pushing onto it.
    /// </summary>
    async void Save_Clicked(System.Object sender, System.EventArgs e)
    {
        var NewObject = ConfigParam.NewObservationObject;

        //Save local object
        DbService.AddObservation();
        // Action sheet with the success title, "OK" as its cancel button, no destructive button,
        // and the success message followed by a period as its only option.
        await this.DisplayActionSheet(_submitsuccess, "OK", null, _successmessage + ".");
        
        await Shell.Current.GoToAsync("//HomePage");

    }

    /// <summary>
    /// Rebuilds all three sections from the shared observation. Each container is cleared before
    /// new rows are added, so the call can be repeated after a removal without duplicating rows.
    /// </summary>
    private void ListaHazarda()
    {
        
        var _list = ConfigParam.NewObservationObject;

        // Returns one grid per hazard entry, or a single placeholder grid when there are none.
        List<Grid> lr = ListaHazarda(_list);
        HazardList.Children.Clear();

        foreach (Grid i in lr)
        {
            HazardList.Children.Add(i);
        }
        
        //traffic
        TrafficDataSL.Children.Clear();
        // TrafficData and InfrastructureData each return exactly one grid: either the data row or
        // the placeholder.
        Grid tD = TrafficData(_list);
        TrafficDataSL.Children.Add(tD);

        //infrastructure
        InfrastructureDataSL.Children.Clear();
        Grid inF = InfrastructureData(_list);
        InfrastructureDataSL.Children.Add(inF);
    }

    /// <summary>
    /// Section headings and the submit button text. Glossary entries 8 and 9 here are the same
    /// terms used as titles for the traffic and infrastructure rows.
    /// </summary>
    private void SetUpLabels()
    {
        this.lblAddedHazards.Text = ConfigParam.GlossaryData.lbls.options[7].term;
        this.lblAddedTraffic.Text = ConfigParam.GlossaryData.lbls.options[8].term;
        this.lblAddedInfrastructure.Text = ConfigParam.GlossaryData.lbls.options[9].term;
        this.btnSubmitObservation.Text = ConfigParam.GlossaryData.btns.options[16].term;
    }

    /// <summary>
    /// Returns to the observation form by popping this page off the navigation stack.
    /// </summary>
    async void GoToObservation_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PopAsync();
    }

    /// <summary>
    /// Rows come out grouped by type: all landslides, then rockfalls, floods and flash floods, each
    /// group in list order. Numbering restarts at 1 for every type, so two landslides and one flood
    /// give "landslide 1", "landslide 2", "flood 1". Each row carries a two-letter type code and
    /// the entry's Guid, which EditObject and RemoveHazard use to find the entry again.
    /// </summary>
    public List<Grid> ListaHazarda(Model.ItemObservation _list)
    {
        List<Grid> lista = new();

        // Records whether any of the four lists produced a row; it decides whether the placeholder
        // is added.
        bool dodati = false;
        if (_list.LandslideList.Count > 0)
        {
            dodati = true;
            // Display counter only, starting at 1; it is not used to look entries up.
            int Rbr = 1;
            foreach (Model.Landslide i in _list.LandslideList)
            {
                // The "ls" code must match the branches in EditObject and RemoveHazard. The same
                // holds for "rf", "fl" and "ff" below.
                lista.Add(PopuniUneteHazarde(_landslidetxt + " " + Rbr.ToString(), "landslide_icon.png", Rbr, "ls", i.Landslide_uuid));
                Rbr++;
            }

        }
        if (_list.RockfallList.Count > 0)
        {
            dodati = true;
            int Rbr = 1;
            foreach (Model.Rockfall i in _list.RockfallList)
            {
                lista.Add(PopuniUneteHazarde(_rockfalltxt + " " + Rbr.ToString(), "rockfall_icon.png", Rbr, "rf", i.Rockfall_uuid));
                Rbr++;
            }

        }
        if (_list.FloodList.Count > 0)
        {
            dodati = true;
            int Rbr = 1;
            foreach (Model.Flood i in _list.FloodList)
            {
                lista.Add(PopuniUneteHazarde(_floodtxt + " " + Rbr.ToString(), "flood_icon.png", Rbr, "fl", i.Flood_uuid));
                Rbr++;
            }

        }
        if (_list.FlashfloodList.Count > 0)
        {
            dodati = true;
            int Rbr = 1;
            foreach (Model.Flashflood i in _list.FlashfloodList)
            {
                lista.Add(PopuniUneteHazarde(_flashfloodtxt + " " + Rbr.ToString(), "flashflood_icon.png", Rbr, "ff", i.FFlood_uuid));
                Rbr++;
            }

        }


        // Reached only when all four lists are empty. The result then holds one grid with the
        // no-hazard label, so the section never renders blank.
        if (!dodati)
        {
            StackLayout Partner = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal,

            };


           


            Label lblHazard = new Label
            {
                Text = _no_hazard,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
            };


            Partner.Children.Add(lblHazard);

            Grid noHazard = new Grid();
            noHazard.Add(Partner, 0, 0);
            lista.Add(noHazard);
           
        }



        return lista;
    }

    /// <summary>
    /// Builds a one-row, two-column grid. The left column holds the icon and the title, and the
    /// right column holds the View and Remove labels. Both recognizers carry HGuid as
    /// CommandParameter, which arrives in the handler as e.Parameter. The type code tip is captured
    /// by the lambdas.
    /// </summary>
    public Grid PopuniUneteHazarde(string TitleObject, string ImageSrc, int Rbr, string tip, Guid HGuid)
    {

        Grid g = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
                {
                    new RowDefinition()
                },
            ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition()
                }

        };





        StackLayout sl1 = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Margin = new Thickness(15, 1, 5, 5),
            BackgroundColor = Color.FromRgba(255, 255, 255, 1),
            Orientation = StackOrientation.Horizontal,

        };

        Image image = new Image
        {
            Source = ImageSrc,
            HeightRequest = 14,
            HorizontalOptions = LayoutOptions.Start,

        };
        Label titlelabel = new Label
        {
            Text = TitleObject,
            HorizontalOptions = LayoutOptions.Start,
            TextColor = Color.FromHex("#FFFFFF"),
            Margin = new Thickness(5, 0, 0, 0),
            FontSize = 15
        };

        StackLayout sl2 = new StackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            Margin = new Thickness(15, 1, 5, 5),
            BackgroundColor = Color.FromRgba(255, 255, 255, 1),
            Orientation = StackOrientation.Horizontal,
            Padding = new Thickness(0, 0, 10, 0),

        };



        Label label = new Label
        {
            Text = _view,
            TextColor = Color.FromHex("#FFFFFF"),
            FontSize = 15,

        };

        Label removelabel = new Label
        {
            Text = _remove,
            TextColor = Color.FromHex("#FFFFFF"),
            Margin = new Thickness(10, 0, 0, 0),
            FontSize = 15,

        };


        var tapGestureRecognizeredit = new TapGestureRecognizer()
        {
            CommandParameter = HGuid,
        };
        var tapGestureRecognizerremove = new TapGestureRecognizer()
        {
            CommandParameter = HGuid,
        };
        
        // Tapping View opens the matching edit page for this entry.
        tapGestureRecognizeredit.Tapped += (s, e) =>
        {
            // handle the tap
            object hguid = e.Parameter;

            EditObject(tip, hguid);

        };
        // Tapping Remove asks for confirmation before anything is deleted.
        tapGestureRecognizerremove.Tapped += (s, e) =>
        {
            // handle the tap
            object hguid = e.Parameter;
            RemoveHazard(tip, hguid);

        };

        label.GestureRecognizers.Add(tapGestureRecognizeredit);
        removelabel.GestureRecognizers.Add(tapGestureRecognizerremove);

        sl1.Children.Add(image);
        sl1.Children.Add(titlelabel);
        g.Add(sl1, 0, 0);

        sl2.Children.Add(label);
        sl2.Children.Add(removelabel);
        g.Add(sl2, 1, 0);

        return g;


    }

    /// <summary>
    /// Maps a type code to its page and pushes it with the identifier and false. A code not listed
    /// here opens nothing.
    /// </summary>
    private async void EditObject(string tip, object hguid)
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
        else if (tip.Equals("in"))
        {

            await Navigation.PushAsync(new AddInfrastructurePage(hguid, false));
        }
    }
    /// <summary>
    /// Shows a yes/no alert and changes nothing unless yes is chosen. For list types it removes the
    /// first entry whose id equals hguid unboxed to Guid. For "tr" and "in" it sets the single
    /// property to null, and those branches never cast, so their callers can pass null.
    /// </summary>
    private async void RemoveHazard(string tip, object hguid)
    {
        bool answer = await DisplayAlert(_removehazard, _removeConfirmation, _yes, _no);

        if (answer)
        {
            if (tip.Equals("ls"))
            {
                var LSdelete = ConfigParam.NewObservationObject.LandslideList.FirstOrDefault(x => x.Landslide_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.LandslideList.Remove(LSdelete);

            }
            else if (tip.Equals("rf"))
            {
                var RFdelete = ConfigParam.NewObservationObject.RockfallList.FirstOrDefault(x => x.Rockfall_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.RockfallList.Remove(RFdelete);

            }
            else if (tip.Equals("fl"))
            {

                var Fldelete = ConfigParam.NewObservationObject.FloodList.FirstOrDefault(x => x.Flood_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.FloodList.Remove(Fldelete);
            }
            else if (tip.Equals("ff"))
            {

                var FFdelete = ConfigParam.NewObservationObject.FlashfloodList.FirstOrDefault(x => x.FFlood_uuid == (Guid)hguid);
                ConfigParam.NewObservationObject.FlashfloodList.Remove(FFdelete);
            }
            else if (tip.Equals("tr"))
            {
                var Trafficdelete = ConfigParam.NewObservationObject.Traffic;
                ConfigParam.NewObservationObject.Traffic = null;

            }
            else if (tip.Equals("in"))
            {

                var Infrastructuredelete = ConfigParam.NewObservationObject.Infrastructure;
                ConfigParam.NewObservationObject.Infrastructure = null;

            }

            // Redraws all sections, so the removed row disappears and the placeholder appears once
            // a section is empty.
            ListaHazarda();
        }



    }

    /// <summary>
    /// Builds the traffic section as one grid. With no traffic record it shows only the placeholder
    /// label in the first column. Otherwise it uses the same two-column layout as a hazard row,
    /// with the traffic icon and title.
    /// </summary>
    public Grid TrafficData(Model.ItemObservation _list)
    {

        Grid g = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
                {
                    new RowDefinition()
                },
            ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition()
                }

        };





        StackLayout sl1 = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Margin = new Thickness(15, 1, 5, 5),
            BackgroundColor = Color.FromRgba(255, 255, 255, 1),
            Orientation = StackOrientation.Horizontal,

        };

        // Traffic is a single property rather than a list, so null alone means there is nothing to
        // show.
        if (_list.Traffic == null)
        {
            Label trafficdata = new Label
            {
                Text = _no_traffic,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
            };

            sl1.Children.Add(trafficdata);
            g.Add(sl1, 0, 0);
            
        }
        else
        {
            Image image = new Image
            {
                Source = "traffic_icon.png",
                HeightRequest = 14,
                HorizontalOptions = LayoutOptions.Start,

            };
            Label titlelabel = new Label
            {
                Text = _traffictxt,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 15
            };

            StackLayout sl2 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 10, 0),

            };



            Label label = new Label
            {
                Text = _view,
                TextColor = Color.FromHex("#FFFFFF"),
                FontSize = 15,

            };

            Label removelabel = new Label
            {
                Text = _remove,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 15,

            };


            // The edit handler passes the fixed code "tr" and the string "trafic-edit" to
            // EditObject, so the page it opens receives that string as its identifier argument.
            var tapGestureRecognizeredit = new TapGestureRecognizer()
            {
                CommandParameter = 0,
            };
            var tapGestureRecognizerremove = new TapGestureRecognizer();

            tapGestureRecognizeredit.Tapped += (s, e) =>
            {
                // handle the tap
                object hguid = e.Parameter;

                EditObject("tr", "trafic-edit");

            };
            // Passes null as the identifier, which RemoveHazard accepts because the "tr" branch
            // clears the property directly.
            tapGestureRecognizerremove.Tapped += (s, e) =>
            {
                // handle the tap
                RemoveHazard("tr", null);

            };

            label.GestureRecognizers.Add(tapGestureRecognizeredit);
            removelabel.GestureRecognizers.Add(tapGestureRecognizerremove);

            sl1.Children.Add(image);
            sl1.Children.Add(titlelabel);
            g.Add(sl1, 0, 0);

            sl2.Children.Add(label);
            sl2.Children.Add(removelabel);
            g.Add(sl2, 1, 0);
        }
     
      

        return g;


    }

    /// <summary>
    /// Same layout and rules as TrafficData, driven by the Infrastructure property. Its edit action
    /// uses the code "in" with the string "infrastructure-edit", and its remove action passes "in"
    /// with null.
    /// </summary>
    public Grid InfrastructureData(Model.ItemObservation _list)
    {

        Grid g = new Grid
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions =
                {
                    new RowDefinition()
                },
            ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition()
                }

        };





        StackLayout sl1 = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Margin = new Thickness(15, 1, 5, 5),
            BackgroundColor = Color.FromRgba(255, 255, 255, 1),
            Orientation = StackOrientation.Horizontal,

        };

        // A null Infrastructure selects the placeholder; any other value shows the row with View
        // and Remove.
        if (_list.Infrastructure == null)
        {
            Label infrastrudata = new Label
            {
                Text = _no_infrastructure,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
            };


            sl1.Children.Add(infrastrudata);
            g.Add(sl1, 0, 0);
 

        }
        else
        {
            Image image = new Image
            {
                Source = "infrastructure_icon.png",
                HeightRequest = 14,
                HorizontalOptions = LayoutOptions.Start,

            };
            Label titlelabel = new Label
            {
                Text = _infrastructuretxt,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 15
            };

            StackLayout sl2 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 10, 0),

            };



            Label label = new Label
            {
                Text = _view,
                TextColor = Color.FromHex("#FFFFFF"),
                FontSize = 15,

            };

            Label removelabel = new Label
            {
                Text = _remove,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 15,

            };


            var tapGestureRecognizeredit = new TapGestureRecognizer()
            {
                CommandParameter = 0,
            };
            var tapGestureRecognizerremove = new TapGestureRecognizer();

            tapGestureRecognizeredit.Tapped += (s, e) =>
            {
                // handle the tap
                object hguid = e.Parameter;

                EditObject("in", "infrastructure-edit");

            };
            tapGestureRecognizerremove.Tapped += (s, e) =>
            {
                // handle the tap
                RemoveHazard("in", null);

            };

            label.GestureRecognizers.Add(tapGestureRecognizeredit);
            removelabel.GestureRecognizers.Add(tapGestureRecognizerremove);

            sl1.Children.Add(image);
            sl1.Children.Add(titlelabel);
            g.Add(sl1, 0, 0);

            sl2.Children.Add(label);
            sl2.Children.Add(removelabel);
            g.Add(sl2, 1, 0);
        }
        


        return g;


    }

    /// <summary>
    /// Clears the strip and adds one 150-unit-high image per stored path, in list order. It is
    /// called from the constructor and after every capture or pick.
    /// </summary>
    private void ShowImages()
    {

        ListaSlika.Children.Clear();
        foreach (var i in ConfigParam.ImagesPaths)
        {

            Image img = new Image
            {
                Source = i, //slika
                HeightRequest = 150,
                Margin = 5,

            };

            ListaSlika.Children.Add(img);

        }
    }

    /// <summary>
    /// Captures only when the device reports capture support. A cancelled capture returns null, so
    /// nothing is stored, but the strip is still redrawn.
    /// </summary>
    public async void TakePhoto(object sender, EventArgs e)
    {
        if (MediaPicker.Default.IsCaptureSupported)
        {
            // The photo is copied into the app cache directory under its own file name, giving a
            // local path that later code can reopen.
            var photo = await MediaPicker.Default.CapturePhotoAsync();

            if (photo != null)
            {
                // save the file into local storage
                string localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
                using Stream sourceStream = await photo.OpenReadAsync();

                using FileStream localFileStream = File.OpenWrite(localFilePath);

                // The using declarations dispose both streams at the end of this if block, before
                // ShowImages runs.
                await sourceStream.CopyToAsync(localFileStream);
                // File.OpenWrite does not truncate an existing file. Cutting the length at the
                // position after the copy drops leftover bytes, for example when a 3 MB file with
                // the same name is overwritten by a 2 MB photo.
                localFileStream.SetLength(localFileStream.Position);

                // Removing and then adding keeps one entry per path and moves it to the end. A new
                // photo with an existing file name overwrites the cached file and appears only
                // once, in the last position.
                ConfigParam.ImagesPaths.Remove(localFilePath);
                ConfigParam.ImagesPaths.Add(localFilePath);

            }
        }

        ShowImages();
    }

    /// <summary>
    /// Same copy-and-record steps as TakePhoto, but the image is picked from the device gallery and
    /// there is no capability check first.
    /// </summary>
    public async void SelectPhoto(object sender, EventArgs e)
    {
        var photo = await MediaPicker.Default.PickPhotoAsync();

        if (photo != null)
        {
            // save the file into local storage
            string localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            using Stream sourceStream = await photo.OpenReadAsync();

            using FileStream localFileStream = File.OpenWrite(localFilePath);

            // Copies the picked image into the cache file; the length is then trimmed for the same
            // reason as in TakePhoto.
            await sourceStream.CopyToAsync(localFileStream);
            localFileStream.SetLength(localFileStream.Position);

            // Keeps paths unique and puts the latest pick last.
            ConfigParam.ImagesPaths.Remove(localFilePath);
            ConfigParam.ImagesPaths.Add(localFilePath);

        }

        // Runs even when picking was cancelled, which only redraws the current list.
        ShowImages();
    }


}
