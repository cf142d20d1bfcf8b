/*
 * Builds, in code, the card that shows one rockfall record inside a data template: a bordered
 * frame holding a header with icon, title and edit button, rows of measurements, and a stack of
 * titled sections. Every text is set through a binding, so titles come from the Glossary and
 * values come from properties such as Runout or RemedCost on whatever binding context the template
 * receives. LoadDataTemplate drives construction and calls the small factory helpers, handing them
 * one name scope so named labels can be looked up later. Colors are read by key, first from root's
 * resources and then from the application's.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace CalleTia;

public partial class DetailedObservationTabbedPage : ContentPage
{
    private sealed partial class RockfallTemplate
    {
        /// <summary>
        /// Returns a new visual tree on each call, so every templated item gets its own controls;
        /// the result is typed object but is always the Grid built here. Children appear top to
        /// bottom in the order they are added to content.
        /// </summary>
        internal object LoadDataTemplate()
        {
            Grid grid = new Grid();
            // A fresh scope per call means names such as lblRFdimensions are registered once per
            // card and do not collide between repeated items.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(grid, nameScope);

            // GetColor can return null when neither resource dictionary holds the key, and that
            // null is assigned here as is.
            Frame frame = new Frame
            {
                BorderColor = GetColor("AppRenraLiaMain"),
                HasShadow = true,
                Margin = new Thickness(4.0)
            };

            StackLayout content = new StackLayout();

            StackLayout header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0.0, 0.0, 0.0, 20.0)
            };
            header.Children.Add(CreateIcon("rockfall_icon.png", 18.0));

            Label titleLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(5.0, 0.0, 0.0, 0.0),
                TextColor = GetColor("RockfallMain"),
                FontAttributes = FontAttributes.Bold
            };
            // The option index selects which glossary term is shown, so changing 12 changes the
            // title text.
            titleLabel.SetBinding(Label.TextProperty, "Glossary.d_quantit_processes.options[12].term");
            header.Children.Add(titleLabel);

            Button editButton = new Button
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(10.0, 4.0, 10.0, 4.0),
                HeightRequest = 25.0,
                BackgroundColor = Colors.Transparent
            };
            // stringFormat wraps the bound term in brackets, so a term of Edit is displayed as
            // [Edit].
            editButton.SetBinding(Button.TextProperty, new Binding("Glossary.btns.options[5].term", stringFormat: "[{0}]"));
            editButton.SetBinding(VisualElement.IsVisibleProperty, "IsEditBtnVisible");
            // The click handler is attached directly, and the record's Rockfall_uuid is bound onto
            // the button's CommandParameter so it travels with the sender.
            editButton.Clicked += root.EditRockfall_Clicked;
            editButton.SetBinding(Button.CommandParameterProperty, "Rockfall_uuid");
            header.Children.Add(editButton);
            content.Children.Add(header);

            StackLayout dimensionsRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal
            };
            dimensionsRow.Children.Add(CreateIcon("rf_dimesion.png", 12.0));
            Label dimensionsLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Margin = new Thickness(5.0, 0.0, 0.0, 0.0),
                TextColor = GetColor("RockfallMain"),
                FontAttributes = FontAttributes.Bold
            };
            dimensionsLabel.SetBinding(Label.TextProperty, "Glossary.d_quantit_processes.options[4].term");
            RegisterName(nameScope, "lblRFdimensions", dimensionsLabel);
            dimensionsRow.Children.Add(dimensionsLabel);
            content.Children.Add(dimensionsRow);

            // Runout and release height sit side by side; both columns use FillAndExpand so they
            // share the remaining width of the row.
            StackLayout runoutRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0.0, 10.0, 0.0, 0.0)
            };

            StackLayout runoutColumn = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20.0, 0.0, 5.0, 0.0)
            };
            StackLayout runoutTitleRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            runoutTitleRow.Children.Add(CreateCaptionLabel(nameScope, "lblRFrunout", "Glossary.d_quantit_processes.options[13].term"));
            runoutColumn.Children.Add(runoutTitleRow);
            runoutColumn.Children.Add(CreateValueLabel("Runout", new Thickness(0.0, 0.0, 0.0, 0.0)));
            runoutRow.Children.Add(runoutColumn);

            StackLayout releaseHeightColumn = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5.0, 0.0, 0.0, 0.0)
            };
            releaseHeightColumn.Children.Add(CreateCaptionLabel(nameScope, "lblRFreleaseheight", "Glossary.d_quantit_processes.options[14].term"));
            releaseHeightColumn.Children.Add(CreateValueLabel("ReleaseHeight", new Thickness(0.0, 0.0, 0.0, 0.0)));
            runoutRow.Children.Add(releaseHeightColumn);
            content.Children.Add(runoutRow);

            // The row's left margin of 15 plus the column's 5 gives a 20-unit indent, matching the
            // runout column's left margin of 20.
            StackLayout volumeRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15.0, 10.0, 0.0, 0.0)
            };
            StackLayout volumeColumn = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5.0, 0.0, 5.0, 0.0)
            };
            volumeColumn.Children.Add(CreateCaptionLabel(nameScope, "lblRFblockvolume", "Glossary.d_quantit_processes.options[15].term"));
            volumeColumn.Children.Add(CreateValueLabel("BlockVolume", new Thickness(0.0, 0.0, 0.0, 0.0)));
            volumeRow.Children.Add(volumeColumn);
            content.Children.Add(volumeRow);

            // This separator is not part of a section; each section below adds its own trailing
            // separator.
            content.Children.Add(CreateSeparator());

            // The first three sections use Fill and the last two FillAndExpand; each call adds an
            // icon and title row, an indented value and a separator.
            content.Children.Add(CreateSection(nameScope, LayoutOptions.Fill, "rf_frequency.png",
                "Glossary.frequency", "lblRFfrequency", "FrequencyString"));
            content.Children.Add(CreateSection(nameScope, LayoutOptions.Fill, "rf_trigger.png",
                "Glossary.rockfall_trigger", "lblRFtrigger", "RockfallTriggerString"));
            content.Children.Add(CreateSection(nameScope, LayoutOptions.Fill, "rf_activity.png",
                "Glossary.activity", "lblRFactivity", "ActivityString"));
            content.Children.Add(CreateSection(nameScope, LayoutOptions.FillAndExpand, "rf_time.png",
                "Glossary.d_quantit_traf_infra.options[17].term", "lblRFAppDateR", "RemedDate"));
            content.Children.Add(CreateSection(nameScope, LayoutOptions.FillAndExpand, "rf_cost.png",
                "Glossary.d_quantit_traf_infra.options[18].term", "lblRFAppDateEUR", "RemedCost"));

            frame.Content = content;
            grid.Children.Add(frame);
            return grid;
        }

        /// <summary>
        /// Instance method rather than static because the title color and the separator both go
        /// through GetColor, which reads root.
        /// </summary>
        private StackLayout CreateSection(INameScope nameScope, LayoutOptions horizontalOptions, string icon,
            string titlePath, string titleName, string valuePath)
        {
            StackLayout section = new StackLayout
            {
                HorizontalOptions = horizontalOptions,
                Margin = new Thickness(0.0, 10.0, 0.0, 0.0)
            };

            StackLayout titleRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal
            };
            titleRow.Children.Add(CreateIcon(icon, 12.0));

            Label title = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Margin = new Thickness(5.0, 0.0, 0.0, 0.0),
                TextColor = GetColor("RockfallMain")
            };
            title.SetBinding(Label.TextProperty, titlePath);
            RegisterName(nameScope, titleName, title);
            titleRow.Children.Add(title);

            section.Children.Add(titleRow);
            // The 20-unit left margin on the value lines it up with the separator's 20-unit
            // indent.
            section.Children.Add(CreateValueLabel(valuePath, new Thickness(20.0, 0.0, 0.0, 0.0)));
            section.Children.Add(CreateSeparator());
            return section;
        }

        /// <summary>
        /// Captions are registered in the name scope so they can be found by name; they keep the
        /// default text color.
        /// </summary>
        private static Label CreateCaptionLabel(INameScope nameScope, string name, string path)
        {
            Label label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            label.SetBinding(Label.TextProperty, path);
            RegisterName(nameScope, name, label);
            return label;
        }

        /// <summary>
        /// Value labels are not registered in the name scope, so they cannot be found by name, only
        /// through their bindings.
        /// </summary>
        private static Label CreateValueLabel(string path, Thickness margin)
        {
            Label label = new Label
            {
                TextColor = Colors.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = margin
            };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// The line is drawn by a one-unit-high StackLayout whose background color forms the rule.
        /// </summary>
        private StackLayout CreateSeparator()
        {
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 1.0,
                BackgroundColor = GetColor("AppRenraLiaSecondary"),
                Margin = new Thickness(20.0, 5.0, 0.0, 0.0)
            };
        }

        /// <summary>
        /// Width and height are both set to size, so icons are square: 18 for the header, 12
        /// elsewhere.
        /// </summary>
        private static Image CreateIcon(string file, double size)
        {
            return new Image
            {
                Source = ImageSource.FromFile(file),
                HeightRequest = size,
                WidthRequest = size
            };
        }

        /// <summary>
        /// NameScope rejects a name that is already registered, so each name may be used only once
        /// per card.
        /// </summary>
        private static void RegisterName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // A StyleId that is already set is kept; only an unset one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Page resources win over application resources: if both define RockfallMain, root's value
        /// is used. A key whose value is not a Color is skipped, and null is returned when neither
        /// dictionary yields a Color.
        /// </summary>
        private Color GetColor(string key)
        {
            if (root != null && root.Resources.TryGetValue(key, out object pageValue) && pageValue is Color pageColor)
            {
                return pageColor;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue) && appValue is Color appColor)
            {
                return appColor;
            }
            return null;
        }
    }
}
