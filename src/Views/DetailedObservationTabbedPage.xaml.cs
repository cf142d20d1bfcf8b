using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using CalleTia.DB_Access;
using CalleTia.Model;

namespace CalleTia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedObservationTabbedPage : ContentPage
    {
        string FLOOD_UUID = null;
        string USER_UUID = "00000000-0000-0000-0000-000000000000";

        bool disableUpdatingCloud = false;

        int pageDepth = 0;

        double exitPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
        double addPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
        double errorPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;

        Flashflood currentFlashflood;
        bool wasEdited = false;

        void Validate_Main_Data()
        {
            InstallDate.Text = InstallDate.Text.Replace(".", "/");
        }

        void Button_DateValidation(object sender, EventArgs e)
        {
            Validate_Main_Data();
            InstallDate.Text = InstallDate.Text.Replace("/", ".");
        }

        //Previous and next btns

        void code_that_disables_btn_after_some_time(Button btn)
        {
            btn.IsEnabled = false;

            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                btn.IsEnabled = true;
                return false;
            });
        }

        void Next_btn_Clicked(object sender, EventArgs e)
        {
            code_that_disables_btn_after_some_time((Button)sender);

            Validate_Main_Data();

            Carousel.Position++;
        }

        void Prev_btn_Clicked(object sender, EventArgs e)
        {
            code_that_disables_btn_after_some_time((Button)sender);

            if (Carousel.Position == 0)
            {
                Shell.Current.FlyoutIsPresented = false;

                Dispatcher.DispatchAsync(async () =>
                {
                    await AddPanelView.TranslateTo(Shell.Current.FlyoutWidth + 5, 0);
                    await ExitPanelView.TranslateTo(-450, 0);
                    await Task.Delay(350);
                    addPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
                    exitPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
                });
                OpenExitPanelActionHandler();
                return;
            }

            Carousel.Position--;
        }

        //LA and qualitative processes price management

        bool tapped_in_LAprice = false;

        async Task open_LA_processes_labels()
        {
            _ = LevelAboveNormalProcesses.FadeTo(100, 100);
            LevelAboveNormalProcesses.InputTransparent = false;
            LevelAboveNormalProcesses.ScaleY = 0.2;

            _ = LevelAboveNormalProcesses.FadeTo(100, 100);
            await LevelAboveNormalProcesses.ScaleYTo(1, 120);
            LevelAboveNormalProcesses.InputTransparent = false;
        }

        void LevelAbove_PriceManagement(object sender, EventArgs e)
        {
            tapped_in_LAprice = !tapped_in_LAprice;
            if (tapped_in_LAprice)
                _ = open_LA_processes_labels();
            else
            {
                LevelAboveNormalProcesses.InputTransparent = true;
                _ = LevelAboveNormalProcesses.FadeTo(0, 75);
                _ = LevelAboveNormalProcesses.ScaleYTo(0.2, 75);
            }

        }

        bool tapped_in_ALprice = false;

        async Task open_AL_processes_labels()
        {
            _ = levelAboveRoadProcesses.FadeTo(100, 100);
            levelAboveRoadProcesses.InputTransparent = false;
            levelAboveRoadProcesses.ScaleY = 0.2;

            _ = levelAboveRoadProcesses.FadeTo(100, 100);
            await levelAboveRoadProcesses.ScaleYTo(1, 120);
            levelAboveRoadProcesses.InputTransparent = false;
        }

        void LevelAboveRoad_PriceManagement(object sender, EventArgs e)
        {
            tapped_in_ALprice = !tapped_in_ALprice;
            if (tapped_in_ALprice)
                _ = open_AL_processes_labels();
            else
            {
                levelAboveRoadProcesses.InputTransparent = true;
                _ = levelAboveRoadProcesses.FadeTo(0, 75);
                _ = levelAboveRoadProcesses.ScaleYTo(0.2, 75);
            }

        }

        //Detailed Data Updating 

        bool frequencyChanged = false;

        void force_update_frequency(object sender, ValueChangedEventArgs e)
        {
            FrequencyString.Text = FrequencyPicker.Items[(int)e.NewValue];
        }

        void frequency_update_checker(object sender, EventArgs e)
        {
            if (FrequencyPicker.SelectedIndex == 2)
            {
                FrequencyPicker.SelectedIndex = 1;
                FrequencySlider.Value = 1;
                frequencyChanged = true;
            }
        }

        bool flashfloodTriggerChanged = false;

        void force_update_flashfloodtrigger(object sender, ValueChangedEventArgs e)
        {
            FlashfloodTriggerString.Text = FlashfloodTriggerPicker.Items[(int)e.NewValue];
        }

        void flashfloodtrigger_update_checker(object sender, EventArgs e)
        {
            if (FlashfloodTriggerPicker.SelectedIndex == 2)
            {
                FlashfloodTriggerPicker.SelectedIndex = 1;
                FlashfloodTriggerSlider.Value = 1;
                flashfloodTriggerChanged = true;
            }
        }

        bool proStatusChanged = false;

        void force_update_prostatus(object sender, ValueChangedEventArgs e)
        {
            ProStatusString.Text = ProStatusPicker.Items[(int)e.NewValue];
        }

        void prostatus_update_checker(object sender, EventArgs e)
        {
            if (ProStatusPicker.SelectedIndex == 2)
            {
                ProStatusPicker.SelectedIndex = 1;
                ProStatusSlider.Value = 1;
                proStatusChanged = true;
            }
        }

        //Detailed Data Updating 

        void IF_AddObservation_UPDATE_DB(object sender, EventArgs e)
        {
            if (FLOOD_UUID != null)
            {
                update_cloud_edited_flashflood();
            }
        }

        async void save_cloud_flashflood()
        {
            if (!disableUpdatingCloud)
            {
                string _uuidFFLood = null;
                disableUpdatingCloud = true;

                var newFlashflood = Flashflood_Content.fill_cloud_Flashflood(currentFlashflood);
                newFlashflood = FlashFloodManager.filter(newFlashflood);

                string stringData = JsonConvert.SerializeObject(new Dictionary<string, object>
                    {
                        { "data", newFlashflood }
                    });

                await Task.Run(async () =>
                {
                    (var success, _uuidFFLood) = await WebServices.RequestSave_Flashflood(stringData);

                    List<Flashflood_UsageObject> ff_usages = new List<Flashflood_UsageObject>
                    {
                        new Flashflood_UsageObject{ FFlood_uuid = _uuidFFLood }
                    };

                    stringData = JsonConvert.SerializeObject(new Dictionary<string, object>
                    {
                        { "data", ff_usages }
                    });

                    if (success)
                    {
                        Console.WriteLine("Save Flashflood - " + _uuidFFLood);
                        (var sc, _) = await WebServices.RequestSave_UsageData(_uuidFFLood, false, stringData);

                        if (sc)
                            Console.WriteLine("Save Tracking Object - " + _uuidFFLood);
                    }
                });

                await Task.Delay(1000);
                disableUpdatingCloud = false;
            }
        }

        async void update_cloud_edited_flashflood()
        {
            if (!disableUpdatingCloud)
            {
                disableUpdatingCloud = true;

                string _uuidFFLood = null;
                disableUpdatingCloud = true;

                var newFlashflood = Flashflood_Content.fill_cloud_Flashflood(currentFlashflood);
                newFlashflood = FlashFloodManager.filter(newFlashflood);

                newFlashflood.FFlood_uuid = currentFlashflood.FFlood_uuid;

                string stringData = JsonConvert.SerializeObject(new Dictionary<string, object>
                    {
                        { "data", newFlashflood }
                    });

                await Task.Run(async () =>
                {
                    (var success, _uuidFFLood) = await WebServices.RequestPut_Flashflood(stringData, newFlashflood.FFlood_uuid);

                    List<Flashflood_UsageObject> ff_usages = new List<Flashflood_UsageObject>
                    {
                        new Flashflood_UsageObject{ FFlood_uuid = currentFlashflood.FFlood_uuid }
                    };

                    stringData = JsonConvert.SerializeObject(new Dictionary<string, object>
                        {
                            { "data", ff_usages }
                        });

                    if (success)
                    {
                        Console.WriteLine("Update Flashflood - " + _uuidFFLood);
                        (var sc, _) = await WebServices.RequestSave_UsageData(currentFlashflood.FFlood_uuid, false, stringData);

                        if (sc)
                            Console.WriteLine("Saved Tracking Object - " + _uuidFFLood);
                    }
                });

                await Task.Delay(500);
                disableUpdatingCloud = false;
            }
        }

        //Pop up management

        private void ExitPanelView_SizeChanged(object sender, EventArgs e)
        {
            if (exitPanelViewOutWidth != 0)
                exitPanelViewOutWidth = 10 + ExitPanelView.Width;

            OpenExitPanelActionHandler();
        }

        private void AddPanelView_SizeChanged(object sender, EventArgs e)
        {
            if (addPanelViewOutWidth != 0)
                addPanelViewOutWidth = 10 + AddPanelView.Width;
        }

        private void ErrorPanelView_SizeChanged(object sender, EventArgs e)
        {
            if (errorPanelViewOutWidth != 0)
                errorPanelViewOutWidth = 10 + ErrorPanelView.Width;
        }

        bool wereAllFieldsfilled;
        async Task openAndcloseErrorPannel()
        {
            await ErrorPanelView.TranslateTo(-errorPanelViewOutWidth, 0);
            Dispatcher.DispatchAsync(async () =>
            {
                await Task.Delay(350);

                if (wereAllFieldsfilled)
                {
                    await Navigation.PopModalAsync();
                }
                await ErrorPanelView.TranslateTo(errorPanelViewOutWidth, 0);
            });
        }

        async void OpenExitPanelActionHandler()
        {
            await ExitPanelView.TranslateTo(exitPanelViewOutWidth, 0);
        }

        async void OpenAddPanelActionHandler()
        {
            if (Shell.Current.FlyoutIsPresented)
                Shell.Current.FlyoutIsPresented = false;

            await AddPanelView.TranslateTo(0, 0);

            if (wasEdited) //Edit panel
            {
                LocationEntry.Text= currentFlashflood.LocationDescription;
                DescriptionEntry.Text = currentFlashflood.Description;
                FlashfloodDateEntry.Text = currentFlashflood.FFloodDate;
            }
        }

        async void OpenAndClose_AddPanelView(object sender, EventArgs e)
        {
            if (AddPanelView.TranslationX > 100)
                OpenAddPanelActionHandler();
            else
            {
                await AddPanelView.TranslateTo(Shell.Current.FlyoutWidth + 5, 0);
                await ExitPanelView.TranslateTo(-450, 0);
                await Task.Delay(350);
                addPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
                exitPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
            }
        }

        bool acceptedExit = false;

        void OnExitcheck(object sender, EventArgs e)
        {
            if (acceptedExit)
            {
                Dispatcher.DispatchAsync(async () =>
                {
                    await AddPanelView.TranslateTo(Shell.Current.FlyoutWidth + 5, 0);
                    await Task.Delay(350);
                    addPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
                });

                if (wasEdited && FLOOD_UUID != null)
                {
                    FlashFloodManager.loadFlashfloods();
                }
                else
                    Navigation.PopModalAsync();
                return;
            }

            OpenExitPanelActionHandler();
        }

        void OnExitcheck_EndEdit(object sender, EventArgs e)
        {
            acceptedExit = false;

            Dispatcher.DispatchAsync(async () =>
            {
                await AddPanelView.TranslateTo(Shell.Current.FlyoutWidth + 5, 0);
                await Task.Delay(350);
                addPanelViewOutWidth = Shell.Current.FlyoutWidth + 5;
            });

            OpenExitPanelActionHandler();
        }





        //Swipe Methods

        int previousSlideIndex = 0;
        void Page_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            if (e.CurrentPosition > e.PreviousPosition)
            {
                next_slide();
                return;
            }

            if (e.CurrentPosition < e.PreviousPosition)
            {
                prev_slide();
            }

            previousSlideIndex = Carousel.Position;
        }

        public void next_slide()
        {
            if (Title.Text != "End of Registration")
            {
                ((Shape)Indicators.ElementAt(Carousel.Position)).Fill = Color.FromArgb("#FF0d7a3a");
                ((Shape)Indicators.ElementAt(Carousel.Position - 1)).Fill = Color.FromArgb("#FFC8C8C8");

                if (Carousel.Position == 2)
                {
                    Next_btn.Text = "Save";
                    Next_btn.BackgroundColor = Color.FromArgb("#FF0d7a3a");
                    Next_btn.BorderColor = Color.FromArgb("#FF0d7a3a");
                    Title.Text = "Observation Details";
                }
                else if (Carousel.Position == 1)
                    Title.Text = "Event Details";
            }

            pageDepth = Carousel.Position;
            Shell.Current.FlyoutIsPresented = false;
        }
        public void prev_slide()
        {
            if (Title.Text != "End of Registration")
            {
                ((Shape)Indicators.ElementAt(Carousel.Position)).Fill = Color.FromArgb("#FF0d7a3a");
                ((Shape)Indicators.ElementAt(Carousel.Position + 1)).Fill = Color.FromArgb("#FFC8C8C8");

                if (Carousel.Position == 1)
                    Title.Text = "Event Details";
                else if (Carousel.Position == 0)
                    Title.Text = "Main Details";

                FocusManager.Clear();
            }

            pageDepth = Carousel.Position;
        }


        void disable_all()
        {
            InstallDate.IsEnabled = false;
            BriefLocation.IsEnabled = false;
            DescriptionLocation.IsEnabled = false;
            FlashfloodDate.IsEnabled = false;
            WidthValue.IsEnabled = false;
            RunoutValue.IsEnabled = false;
            FrequencySlider.IsEnabled = false;
            FlashfloodTriggerSlider.IsEnabled = false;
            FrequencyPicker.IsEnabled = false;
            FlashfloodTriggerPicker.IsEnabled = false;
            ProStatusSlider.IsEnabled = false;
            ProStatusPicker.IsEnabled = false;

            Carousel.ItemsSource = new List<DetailedObservationPage_1>
            {
                new DetailedObservationPage_1()
            };

            Next_btn.Transformations.Clear();
            Next_btn.Text = "Reset";
            Next_btn.BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent;
            Next_btn.TextColor = Color.FromArgb("#03994D");
            Next_btn.BorderColor = Color.FromArgb("#03994D");
            Next_btn.Padding = new Thickness(25, 5);
            Prev_btn.IsVisible = false;
            Next_btn.Clicked -= Next_btn_Clicked;
            Next_btn.Clicked += this.reset_InstallObservationData;
        }

        double rateSize = 250;
        bool uploadClicked = false;
        async void OnImage_UploadAsync(object sender, EventArgs e)
        {
            if (uploadClicked)
                return;

            uploadClicked = true;

            (MediaFile img, string url, bool success) = await ImageManager.upload_image();

            var imageb = (Border)Child_ImagesStackLayout.Children[ImageManager.selected_btn_index];

            imageb.BackgroundColor = Colors.White;
            imageb.Stroke = Colors.Transparent;

            if (success)
            {
                ((Image)((Border)Child_ImagesStackLayout.Children[ImageManager.selected_btn_index]).Content).Source = url;
                create_image_button(false);
            }

            await Task.Delay(TimeSpan.FromSeconds(0.1));
            uploadClicked = false;
        }

        async void DetailedObservationPage_ToolbarItem_Clicked(System.Object sender, System.EventArgs e)
        {
            var tap = (TapGestureRecognizer)((Border)((Grid)((Border)sender).Content).Children.First()).GestureRecognizers.First();

            await TransitionToDetailedObservation((Guid)tap.CommandParameter);
        }

        async void reset_InstallObservationData(object sender, EventArgs e)
        {
            pageDepth = Carousel.Position;
            save_cloud_flashflood();
            await Task.Delay(800);

            Carousel.ItemsSource = Pages;
            Validate_Main_Data();
            Button_DateValidation(InstallDate, new EventArgs());

            Title.Text = "Main Details";
            Indicators.ElementAt(0).Fill = Color.FromArgb("#FF0d7a3a");
            Indicators.ElementAt(1).Fill = Color.FromArgb("#FFC8C8C8");

            InstallDate.IsEnabled = true;
            BriefLocation.IsEnabled = true;
            DescriptionLocation.IsEnabled = true;
            FlashfloodDate.IsEnabled = true;
            WidthValue.IsEnabled = true;
            RunoutValue.IsEnabled = true;
            FrequencySlider.IsEnabled = true;
            FlashfloodTriggerSlider.IsEnabled = true;
            FrequencyPicker.IsEnabled = true;
            FlashfloodTriggerPicker.IsEnabled = true;
            ProStatusSlider.IsEnabled = true;
            ProStatusPicker.IsEnabled = true;

            BriefLocation.Text = "";
            DescriptionLocation.Text = "";
            FlashfloodDate.Text = "";
            WidthValue.Text = "";
            RunoutValue.Text = "";

            Prev_btn.IsVisible = true;

            reset_fields();

            Next_btn.Text = "Next";
            Next_btn.BackgroundColor = Color.FromArgb("#FF0d7a3a");
            Next_btn.TextColor = Colors.White;
            Next_btn.BorderColor = Color.FromArgb("#FF0d7a3a");
            Next_btn.Padding = new Thickness(30, 5);
            Next_btn.Clicked += Next_btn_Clicked;
            Next_btn.Clicked -= reset_InstallObservationData;

            while (Carousel.Position != 0)
                Carousel.Position--;

            pageDepth = Carousel.Position;
        }





        void color_edibles()
        {
            InstallDate.TextColor = Color.FromArgb("#FF76cf96");
            BriefLocation.TextColor = Color.FromArgb("#FF76cf96");
            DescriptionLocation.TextColor = Color.FromArgb("#FF76cf96");
            FlashfloodDate.TextColor = Color.FromArgb("#FF76cf96");
            WidthValue.TextColor = Color.FromArgb("#FF76cf96");
            RunoutValue.TextColor = Color.FromArgb("#FF76cf96");

            InstallDate.PlaceholderColor = Color.FromArgb("#FF76cf96");
            BriefLocation.PlaceholderColor = Color.FromArgb("#FF76cf96");
            DescriptionLocation.PlaceholderColor = Color.FromArgb("#FF76cf96");
            FlashfloodDate.PlaceholderColor = Color.FromArgb("#FF76cf96");
            WidthValue.PlaceholderColor = Color.FromArgb("#FF76cf96");
            RunoutValue.PlaceholderColor = Color.FromArgb("#FF76cf96");
            FrequencyString.TextColor = Color.FromArgb("#FF76cf96");
            FlashfloodTriggerString.TextColor = Color.FromArgb("#FF76cf96");
            ProStatusString.TextColor = Color.FromArgb("#FF76cf96");

            Main_LevelAboveNormal.TextColor = Color.FromArgb("#FF76cf96");
            Main_levelAboveRoad.TextColor = Color.FromArgb("#FF76cf96");
            Main_moreinfo4.TextColor = Color.FromArgb("#FF76cf96");
            Main_moreinfo5.TextColor = Color.FromArgb("#FF76cf96");
            Main_moreinfo6.TextColor = Color.FromArgb("#FF76cf96");
            Main_moreinfo8.TextColor = Color.FromArgb("#FF76cf96");

            FrequencyPicker.SelectedIndex = 0;
            FlashfloodTriggerPicker.SelectedIndex = 0;
            ProStatusPicker.SelectedIndex = 0;
            LAProcessesPicker.SelectedIndex = 0;
            levelAboveRoadProcesses.SelectedIndex = 0;
        }


        void indicators_instance()
        {
            for (int i = 0; i < ObservationSlider.widths.Length; i++)
            {
                var indicator = new RoundRectangle
                {
                    Stroke = Colors.Transparent,
                    Fill = Color.FromArgb("#FFC8C8C8")
                };
                indicator.ScaleTo(0.08);

                ((Grid)ProgressInd.Content).Add(indicator, i);
                Indicators.Add(indicator);
            }
            ((Shape)Indicators.First()).Fill = Color.FromArgb("#FF0d7a3a");
        }

        void reset_fields()
        {
            color_edibles();

            Thickness indentification = new Thickness(2, 0, 0, 0);

            InstallDate.ClearValue(Entry.FontFamilyProperty);
            BriefLocation.ClearValue(Entry.FontFamilyProperty);
            DescriptionLocation.ClearValue(Entry.FontFamilyProperty);
            FlashfloodDate.ClearValue(Entry.FontFamilyProperty);
            WidthValue.ClearValue(Entry.FontFamilyProperty);
            RunoutValue.ClearValue(Entry.FontFamilyProperty);
            FrequencyString.ClearValue(Label.FontFamilyProperty);
            FlashfloodTriggerString.ClearValue(Label.FontFamilyProperty);
            ProStatusString.ClearValue(Label.FontFamilyProperty);

            Main_LevelAboveNormal.ClearValue(Label.FontFamilyProperty);
            Main_levelAboveRoad.ClearValue(Label.FontFamilyProperty);
            Main_moreinfo4.ClearValue(Label.FontFamilyProperty);
            Main_moreinfo5.ClearValue(Label.FontFamilyProperty);
            Main_moreinfo6.ClearValue(Label.FontFamilyProperty);
            Main_moreinfo8.ClearValue(Label.FontFamilyProperty);

            InstallDate.Margin = indentification;
            BriefLocation.Margin = indentification;
            DescriptionLocation.Margin = indentification;
            FlashfloodDate.Margin = indentification;
            WidthValue.Margin = indentification;
            RunoutValue.Margin = indentification;
            FrequencyString.Margin = indentification;
            FlashfloodTriggerString.Margin = indentification;
            ProStatusString.Margin = indentification;

            Main_LevelAboveNormal.Margin = indentification;
            Main_levelAboveRoad.Margin = indentification;
            Main_moreinfo4.Margin = indentification;
            Main_moreinfo5.Margin = indentification;
            Main_moreinfo6.Margin = indentification;
            Main_moreinfo8.Margin = indentification;

            FrequencyPicker.Margin = indentification;
            FlashfloodTriggerPicker.Margin = indentification;
            ProStatusPicker.Margin = indentification;
            LAProcessesPicker.Margin = indentification;
            levelAboveRoadProcesses.Margin = indentification;

            reset_imageGrid();
        }

        void reset_imageGrid()
        {
            var btn = ((Button)((Border)((Grid)((Border)Child_ImagesStackLayout.Children.Last()).Content).Children.First()).Content);
            if (btn.Transformations.Count > 0)
                btn.Transformations.RemoveAt(0);

            Child_ImagesStackLayout.Children.Clear();
            FirstImageColumnStackLayout.Children.Clear();
            SecondImageColumnStackLayout.Children.Clear();
            ThirdImageColumnStackLayout.Children.Clear();

            FirstImageColumnStackLayout.ForceLayout();
            SecondImageColumnStackLayout.ForceLayout();
            ThirdImageColumnStackLayout.ForceLayout();

            create_image_button();
            ImageManager.clean_photos();
        }

        private void ChildImage_Upload_Action(object sender, TappedEventArgs e)
        {
            OnImage_UploadAsync(sender, new EventArgs());
        }

        void create_image_button(bool _time_ = true)
        {
            if (_time_)
            {
                switch (ImageFinder.get_length(Child_ImagesStackLayout.Children.Count))
                {
                    case 1:
                        FirstImageColumnStackLayout.HeightRequest = FirstImageColumnStackLayout.HeightRequest + rateSize;
                        break;
                    case 2:
                        SecondImageColumnStackLayout.HeightRequest = SecondImageColumnStackLayout.HeightRequest + rateSize;
                        FirstImageColumnStackLayout.HeightRequest = SecondImageColumnStackLayout.HeightRequest;
                        break;
                    case 3:
                        ThirdImageColumnStackLayout.HeightRequest = ThirdImageColumnStackLayout.HeightRequest + rateSize;
                        SecondImageColumnStackLayout.HeightRequest = ThirdImageColumnStackLayout.HeightRequest;
                        FirstImageColumnStackLayout.HeightRequest = ThirdImageColumnStackLayout.HeightRequest;
                        break;
                }
            }
            ImageManager.imageCount++;


            if (Child_ImagesStackLayout.Children.Count > 0)
                Child_ImagesStackLayout.Children.Remove(Child_ImagesStackLayout.Children.Last());

            Child_ImagesStackLayout.Children.Add(new Border
            {
                WidthRequest = 80,
                BackgroundColor = Colors.White,
                Stroke = Colors.Transparent,
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = 15
                },
                Content = new Grid
                {
                    Children =
                        {
                            new Border
                            {
                                Content = new ImageButton
                                {
                                    HeightRequest = 80,
                                    WidthRequest = 80,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    Source = "addimage.jpg",
                                    BackgroundColor = Colors.Transparent,
                                    Aspect = Aspect.AspectFill,
                                    Transformations = ImageManager.btnTransformationl
                                },
                                Padding = new Thickness( 4, 4 ),
                                StrokeShape = new RoundRectangle
                                {
                                    CornerRadius = 15
                                }
                            }
                        }
                }
            });
        }

        void create_editable_image_button(int i, string camera_uuid, int size)
        {
            switch (ImageFinder.get_length(i))
            {
                case 0:
                    FirstImageColumnStackLayout.HeightRequest = FirstImageColumnStackLayout.HeightRequest + rateSize;
                    break;
                case 1:
                    SecondImageColumnStackLayout.HeightRequest = SecondImageColumnStackLayout.HeightRequest + rateSize;
                    FirstImageColumnStackLayout.HeightRequest = SecondImageColumnStackLayout.HeightRequest;
                    break;
                case 2:
                    ThirdImageColumnStackLayout.HeightRequest = ThirdImageColumnStackLayout.HeightRequest + rateSize;
                    SecondImageColumnStackLayout.HeightRequest = ThirdImageColumnStackLayout.HeightRequest;
                    FirstImageColumnStackLayout.HeightRequest = ThirdImageColumnStackLayout.HeightRequest;
                    break;
            }
            ImageManager.imageCount++;


            Child_ImagesStackLayout.Children.Add(new Border
            {
                WidthRequest = 80,
                BackgroundColor = Colors.White,
                Stroke = Colors.Transparent,
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = 15
                },
                Content = new Grid
                {
                    Children =
                        {
                            new Border
                            {
                                Content =new Image
                                {
                                    WidthRequest = 80,
                                    HeightRequest = 80,
                                    Source = ImageSource.FromUri(new Uri( WebServices.BaseAddress + "/media/" + size + "_" + camera_uuid + ".png")),
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    Aspect = Aspect.AspectFill
                                },
                                Padding = new Thickness( 4, 4 ),
                                StrokeShape = new RoundRectangle
                                {
                                    CornerRadius = 15
                                }
                            }
                        }
                }
            });
            create_image_button(false);
        }
    }
}
