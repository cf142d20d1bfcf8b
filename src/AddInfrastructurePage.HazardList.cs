/*
 * Drives the hazard and infrastructure parts of the page: checkbox handlers show or hide the
 * detail entry tied to each infrastructure option and clear that entry when it is hidden. The
 * hazard list is built as one two-column Grid row per landslide, rockfall, flood and flash flood
 * of an observation, and traffic gets its own row from TrafficData. Each row carries a short type
 * code ("ls", "rf", "fl", "ff" or "tr") and the item's GUID into tap handlers. Those handlers call
 * EditObject, which opens the matching editor page, or RemoveHazard, which deletes the item from
 * the shared ConfigParam.NewObservationObject after confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using CalleTia;

using CalleTia.Model;
using CalleTia.Configuration;
using CalleTia.ViewModels;

namespace CalleTia
{
    public partial class AddInfrastructurePage : ContentPage
    {
        private void cbINFstructure2_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            slINFbridgestructurerepair.IsVisible = checkBox.IsChecked;
            // Unchecking clears the entry as well as hiding it, so a value typed earlier does not
            // linger unseen in the hidden field; checking again shows an empty entry.
            if(checkBox.IsChecked == false)
                eINFbridgestructurerepair.Text = null;
        }

        private void cbINFstructure3_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            slINFbridgelength.IsVisible = checkBox.IsChecked;
            if(checkBox.IsChecked == false)
                eINFbridgelength.Text = null;
        }

        private void cbINFstructure4_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            slINFwallrepairlength.IsVisible = checkBox.IsChecked;
            if(checkBox.IsChecked == false)
                eINFwallrepairlength.Text = null;
        }

        private void cbINFstructure5_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            slINFnewwalllength.IsVisible = checkBox.IsChecked;
            if(checkBox.IsChecked == false)
                eINFnewwalllength.Text = null;
        }

        private void cbINFstructure6_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            slINFdrainageobjects.IsVisible = checkBox.IsChecked;
            if (checkBox.IsChecked == false)
                eINFdrainageobjects.Text = null;
        }

        private void cbINFother_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // One handler serves all five "other" checkboxes, so it checks them all rather than
            // the sender: unchecking option 2 while option 4 is still checked keeps the panel
            // visible and its text intact.
            if (cbINFother1.IsChecked == true || cbINFother2.IsChecked == true || cbINFother3.IsChecked == true || cbINFother4.IsChecked == true || cbINFother5.IsChecked == true)
            {
                slINFotherinfrastructure.IsVisible = true;
            }
            else
            {
                slINFotherinfrastructure.IsVisible = false;
                // The text is cleared only once every "other" option is unchecked.
                eINFotherinfrastructure.Text = null;
            }
        }

        /// <summary>
        /// Builds one row per hazard in a fixed order: landslides, rockfalls, floods, then flash
        /// floods. Traffic is not part of this list; TrafficData renders it separately. The
        /// returned list is never empty: with no hazards it holds a single placeholder row.
        /// </summary>
        public List<Grid> ListaHazarda(ItemObservation _list)
        {
            List<Grid> hazards = new List<Grid>();

            Boolean list_element_exists = false;

            if (_list.LandslideList.Count > 0)
            {
                list_element_exists = true;
                // Numbering restarts at 1 for each hazard type, so two landslides and one flood
                // give titles ending "1" and "2", then a flood title ending "1".
                int br = 1;
                foreach (Landslide _elem in _list.LandslideList)
                {
                    // The type code passed here must match the codes EditObject and RemoveHazard
                    // test, or taps on this row do nothing.
                    hazards.Add(PopuniUneteHazarde(_landslidetxt + " " + br.ToString(), "landslide_icon.png", br, "ls", _elem.Landslide_uuid) );
                    br++;
                }
            }

            if (_list.RockfallList.Count > 0)
            {
                list_element_exists = true;
                int br = 1;
                foreach (Rockfall _elem in _list.RockfallList)
                {
                    hazards.Add(PopuniUneteHazarde(_rockfalltxt + " " + br.ToString(), "rockfall_icon.png", br, "rf", _elem.Rockfall_uuid));
                    br++;
                }
            }

            if (_list.FloodList.Count > 0)
            {
                list_element_exists = true;
                int br = 1;
                foreach (Flood _elem in _list.FloodList)
                {
                    hazards.Add(PopuniUneteHazarde(_floodtxt + " " + br.ToString(), "flood_icon.png", br, "fl", _elem.Flood_uuid));
                    br++;
                }
            }

            if (_list.FlashfloodList.Count > 0)
            {
                list_element_exists = true;
                int br = 1;
                foreach (Flashflood _elem in _list.FlashfloodList)
                {
                    hazards.Add(PopuniUneteHazarde(_flashfloodtxt + " " + br.ToString(), "flashflood_icon.png", br, "ff", _elem.FFlood_uuid));
                    br++;
                }
            }

            // Reached only when all four lists were empty.
            if(list_element_exists == false)
            {
                StackLayout indicator = new StackLayout
                { 
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(15, 1, 5, 5),
                    BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                    Orientation = StackOrientation.Horizontal
                };

                Label label = new Label
                {
                    Text = _no_hazard,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#FFFFFF"),
                    Margin = new Thickness(5, 0, 0, 0),
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold
                };
                indicator.Children.Add(label);

                Grid noHazard = new Grid();
                noHazard.Add(indicator, 0, 0);
                hazards.Add(noHazard);
            }


            return hazards;
        }

        /// <summary>
        /// Returns one single-row, two-column Grid: the left cell shows the icon and title, the
        /// right cell shows the view and remove links. The type code is captured by the tap
        /// closures, and the GUID travels as the recognizers' CommandParameter.
        /// </summary>
        public Grid PopuniUneteHazarde(string TitleObject, string ImageSrc, int Rbr, string tip, Guid HGuid)
        {
            Grid mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition());
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());

            StackLayout topBox = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal
            };

            Image image = new Image 
            {
                Source = ImageSrc,
                HeightRequest = 14,
                HorizontalOptions = LayoutOptions.Start
            };

            Label label = new Label 
            { 
                Text = TitleObject,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 15
            };

            StackLayout bottomBox = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 10, 0)
            };

            Label labelView = new Label 
            { 
                Text = _view,
                TextColor = Color.FromHex("#FFFFFF"),
                FontSize = 15
            };

            var viewTGR = new TapGestureRecognizer
            {
                CommandParameter = HGuid
            };
            viewTGR.Tapped += (s, e) => {
                var guid = e.Parameter;
                // Opens the editor for this specific item, identified by its type code and GUID.
                EditObject(tip, guid);
            };
            labelView.GestureRecognizers.Add(viewTGR);

            Label labelRemove = new Label 
            { 
                Text = _remove, 
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 15
            };

            var removeTGR = new TapGestureRecognizer
            {
                CommandParameter = HGuid
            };
            removeTGR.Tapped += (s, e) => {
                var guid = e.Parameter;
                // Starts deletion of this item; the confirmation and the actual removal happen in
                // RemoveHazard.
                RemoveHazard(tip, guid);
            };
            labelRemove.GestureRecognizers.Add(removeTGR);

            topBox.Children.Add(image);
            topBox.Children.Add(label);

            mainGrid.Add(topBox, 0, 0);

            bottomBox.Children.Add(labelView);
            bottomBox.Children.Add(labelRemove);

            mainGrid.Add(bottomBox, 1, 0);

            return mainGrid;
        }

        /// <summary>
        /// Maps a type code to its editor page and pushes that page with the given key. An unknown
        /// code matches no branch and nothing is pushed. Being async void, any failure from
        /// PushAsync is not seen by the tap handler that called it.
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
        }

        private async void RemoveHazard(string tip, object hguid)
        {
            // Nothing changes unless the user confirms the dialog.
            var answer = await DisplayAlert(_removehazard, _removeConfirmation, _yes, _no);
            if (answer == true)
            {
                if (tip.Equals("ls"))
                {
                    // Deletes from the shared ConfigParam.NewObservationObject, not from whatever
                    // observation was passed to ListaHazarda. The boxed key is unboxed with a cast
                    // to Guid, so these branches need hguid to hold a Guid; the first item with
                    // that uuid is removed.
                    Landslide value = ConfigParam.NewObservationObject.LandslideList.FirstOrDefault(x => x.Landslide_uuid == (Guid)hguid);
                    ConfigParam.NewObservationObject.LandslideList.Remove(value);
                }
                else if (tip.Equals("rf"))
                {
                    Rockfall value = ConfigParam.NewObservationObject.RockfallList.FirstOrDefault(x => x.Rockfall_uuid == (Guid)hguid);
                    ConfigParam.NewObservationObject.RockfallList.Remove(value);
                }
                else if (tip.Equals("fl"))
                {
                    Flood value = ConfigParam.NewObservationObject.FloodList.FirstOrDefault(x => x.Flood_uuid == (Guid)hguid);
                    ConfigParam.NewObservationObject.FloodList.Remove(value);
                }
                else if (tip.Equals("ff"))
                {
                    Flashflood value = ConfigParam.NewObservationObject.FlashfloodList.FirstOrDefault(x => x.FFlood_uuid == (Guid)hguid);
                    ConfigParam.NewObservationObject.FlashfloodList.Remove(value);
                }
                else if (tip.Equals("tr"))
                {
                    Traffic value = ConfigParam.NewObservationObject.Traffic;
                    // Traffic is a single object rather than a list, so it is removed by setting
                    // it to null, and no key is needed; this is why the traffic remove link passes
                    // null.
                    ConfigParam.NewObservationObject.Traffic = null;
                }

                // Runs after the removal, in both the list and the traffic cases.
                ListaHazarda();
            }
        }

        /// <summary>
        /// Builds the single traffic row using the same two-column layout as the hazard rows. When
        /// the observation has no traffic it shows only a fixed English notice in the left cell and
        /// offers no view or remove links.
        /// </summary>
        public Grid TrafficData(ItemObservation _list)
        {
            Grid mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition());
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());

            StackLayout topBox = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal
            };

            // With no traffic the right cell is never filled, so the row has no actions.
            if(_list.Traffic == null)
            {
                Label indicator = new Label
                {
                    Text = "There is no traffic data.",
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#FFFFFF"),
                    Margin = new Thickness(5, 0, 0, 0),
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold
                };
                topBox.Children.Add(indicator);
            }
            else
            {
                Image image = new Image
                {
                    Source = "traffic_icon.png",
                    HeightRequest = 14,
                    HorizontalOptions = LayoutOptions.Start
                };

                Label label = new Label
                {
                    Text = _traffictxt,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#FFFFFF"),
                    Margin = new Thickness(5, 0, 0, 0),
                    FontSize = 15
                };

                StackLayout bottomBox = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(15, 1, 5, 5),
                    BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 0, 10, 0)
                };

                Label labelView = new Label
                {
                    Text = _view,
                    TextColor = Color.FromHex("#FFFFFF"),
                    FontSize = 15
                };

                var viewTGR = new TapGestureRecognizer
                {
                    CommandParameter = 0
                };
                viewTGR.Tapped += (s, e) => {
                    var guid = e.Parameter;
                    // The traffic editor is always opened with the fixed string key "trafic-edit"
                    // rather than a GUID; the tap parameter is read but not passed on.
                    EditObject("tr", "trafic-edit");
                };
                labelView.GestureRecognizers.Add(viewTGR);

                Label labelRemove = new Label
                {
                    Text = _remove,
                    TextColor = Color.FromHex("#FFFFFF"),
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 15
                };

                var removeTGR = new TapGestureRecognizer();
                removeTGR.Tapped += (s, e) => {
                    // Passes null as the key; the "tr" branch of RemoveHazard never reads it.
                    RemoveHazard("tr", null);
                };
                labelRemove.GestureRecognizers.Add(removeTGR);

                topBox.Children.Add(image);
                topBox.Children.Add(label);

                mainGrid.Add(topBox, 0, 0);

                bottomBox.Children.Add(labelView);
                bottomBox.Children.Add(labelRemove);

                mainGrid.Add(bottomBox, 1, 0);
            }
            return mainGrid;
        }

        /// <summary>
        /// Clears earlier error messages, then validates. Only when validation passes are the
        /// inputs written back with EditInfrastructureToObject and the page popped. Otherwise the
        /// user stays on the page with an alert.
        /// </summary>
        private async void UpdateInfrastructure_Clicked(object sender, EventArgs e)
        {
            resetErrorMessages();

            if (RequiredFields())
            {
                // Runs before PopAsync, so the edits are written back before the page leaves the
                // navigation stack.
                EditInfrastructureToObject();

                await Navigation.PopAsync();
            } 
            else 
            {
                await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
            } 
        }
    }
}
