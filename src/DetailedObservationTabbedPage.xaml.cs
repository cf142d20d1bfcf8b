/*
 * Shows one observation in detail, either from the web or from local storage. The constructor
 * first chains to the parameterless constructor and then calls SetLabels. It then installs item
 * templates for the landslide, rockfall and flood hazard lists before filling the form. For a web
 * observation only the geolocation is set, and the button to add a new observation is shown. For a
 * stored one, the whole observation is read from the database and its images are shown. Landslide
 * items are built in code from term/value label pairs added by AddBoundRow.
 */
using Microsoft.Maui.Storage;
using Microsoft.Maui.Media;
using static CalleTia.App;
using SQLite;
using Mapsui.Projections;
using Location = Microsoft.Maui.Devices.Sensors.Location;
using Microsoft.VisualBasic;
using System.Net;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.ApplicationModel;
using System.Linq.Expressions;
using System.Collections.Concurrent;

namespace CalleTia
{
    using Color = Microsoft.Maui.Graphics.Color;
    using Page = Microsoft.Maui.Controls.Page;
    using System.Net.Mail;
    using System.Net.Http;
    using Newtonsoft.Json;
    using Microsoft.Maui.Controls.Xaml;
    using System.Net.Http.Json;
    using System.Text.Json;
    using System.Runtime.Intrinsics.Arm;
    using Microsoft.Extensions.DependencyInjection.Extensions;
    using System.Timers;
    using static System.Net.WebRequestMethods;

    public partial class DetailedObservationTabbedPage : ContentPage
    {
        public Guid GuidID { get; set; }

        public bool IsFromWeb { get; set; }

        public Model.OGeolocation TempGeoLocation { get; set; }

        public DetailedObservationTabbedPage(Guid guid, bool isFromWeb) : this()
        {
            GuidID = guid;
            IsFromWeb = isFromWeb;
            SetLabels();

            HazardLandslide.ItemTemplate = new DataTemplate(LoadLandslideTemplate);
            // Rockfall items are built by a nested helper that gets a reference back to this page.
            HazardRockFall.ItemTemplate = new DataTemplate(new RockfallTemplate { root = this }.LoadDataTemplate);
            HazardFlood.ItemTemplate = new DataTemplate(LoadDataTemplate);

            // a new observation is added only at the geolocation of a web observation
            BtnAddNewObservation.IsVisible = isFromWeb;

            // The web branch never reads the database. The stored branch loads the observation by
            // guid and calls ShowImages only after the form has been filled.
            if (isFromWeb)
            {
                SetGLFromWeb();
            }
            else
            {
                SetObjectToForm(Services.DbService.GetWholeObservation(guid));
                ShowImages();
            }
        }

        object LoadLandslideTemplate()
        {
            var item = new StackLayout { Margin = new Thickness(4) };
            item.Children.Add(CreateQuantitativeSection());

            var scarp = new VerticalStackLayout();
            // The whole scarp block is shown or hidden through one binding on its IsVisible
            // property, so its rows need no visibility binding of their own.
            scarp.SetBinding(VisualElement.IsVisibleProperty, VisibleScarpBinding());
            AddBoundRow(scarp, OtherProcessesTermBinding(), MainScarpHeightBinding());
            item.Children.Add(scarp);

            // Each row adds two labels bound to the item's binding context, so their texts change
            // with the bound item.
            AddBoundRow(item, GlossaryFrequencyBinding(), FrequencyStringBinding());
            AddBoundRow(item, GlossaryLandslideTriggerBinding(), LandslideTriggerStringBinding());
            AddBoundRow(item, GlossaryActivityBinding(), ActivityStringBinding());
            AddBoundRow(item, RemedialWorksDoneAndDateTermBinding(), RemedDateBinding());
            AddBoundRow(item, RemedialWorksDoneAndDateCostTermBinding(), RemedCostBinding());
            return item;
        }

        /// <summary>
        /// Appends a small term label and then a bold value label to section, keeping that order.
        /// It accepts any Layout, so it serves both the outer StackLayout and the scarp
        /// VerticalStackLayout.
        /// </summary>
        static void AddBoundRow(Layout section, BindingBase termBinding, BindingBase valueBinding)
        {
            var termLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
            termLabel.SetBinding(Label.TextProperty, termBinding);
            section.Children.Add(termLabel);

            var valueLabel = new Label { FontAttributes = FontAttributes.Bold };
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            section.Children.Add(valueLabel);
        }

        private sealed partial class RockfallTemplate
        {
            /// <summary>
            /// Set when the template helper is created, giving it the page that owns the rockfall
            /// list.
            /// </summary>
            internal DetailedObservationTabbedPage root;
        }
    }
}
