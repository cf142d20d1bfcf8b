/*
 * Builds in code a card view for one flood observation: a Grid holding a bordered Frame, whose
 * vertical StackLayout stacks a title row with an edit button, a dimensions heading, two rows of
 * paired captions and values, a separator and five icon-headed info sections. All text comes from
 * bindings, so nothing shows until a binding context that supplies the Glossary and flood
 * properties reaches the grid. The small helpers below create the icons, labels and separators
 * that LoadDataTemplate puts together, and they read colours from resources when each view is
 * built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CalleTia;

public partial class DetailedObservationTabbedPage : ContentPage
{
    /// <summary>
    /// Returns the grid as object; all of the card's views are built new on every call.
    /// </summary>
    object LoadDataTemplate()
    {
        var grid = new Grid();
        // Each call gets its own name scope attached to the grid, so the same names registered by
        // several built cards do not clash.
        var nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
        Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(grid, nameScope);

        var btnEditFL = new Button();
        var lblFLdimensions = CreateTitleLabel("Glossary.d_quantit_processes.options[4].term");
        var lblFLfloodwaywidth = CreateCaptionLabel("Glossary.d_quantit_processes.options[17].term");
        var lblFLfringewidth = CreateCaptionLabel("Glossary.d_quantit_processes.options[18].term");
        var lblFLlvlaboveroad = CreateCaptionLabel("Glossary.d_quantit_processes.options[20].term");
        var lblFLlvlabovenormal = CreateCaptionLabel("Glossary.d_quantit_processes.options[19].term");
        var lblFLfrequency = CreateTitleLabel("Glossary.frequency");
        var lblFFtrigger = CreateTitleLabel("Glossary.flood_trigger");
        var lblFLactivity = CreateTitleLabel("Glossary.pro_status");
        var lblFLAppDateR = CreateTitleLabel("Glossary.d_quantit_traf_infra.options[20].term");
        var lblFLAppDateEUR = CreateTitleLabel("Glossary.d_quantit_traf_infra.options[21].term");

        // These registrations also copy each name into StyleId when none is set, through the
        // helper below.
        RegisterName(nameScope, "btnEditFL", btnEditFL);
        RegisterName(nameScope, "lblFLdimensions", lblFLdimensions);
        RegisterName(nameScope, "lblFLfloodwaywidth", lblFLfloodwaywidth);
        RegisterName(nameScope, "lblFLfringewidth", lblFLfringewidth);
        RegisterName(nameScope, "lblFLlvlaboveroad", lblFLlvlaboveroad);
        RegisterName(nameScope, "lblFLlvlabovenormal", lblFLlvlabovenormal);
        RegisterName(nameScope, "lblFLfrequency", lblFLfrequency);
        RegisterName(nameScope, "lblFFtrigger", lblFFtrigger);
        RegisterName(nameScope, "lblFLactivity", lblFLactivity);
        RegisterName(nameScope, "lblFLAppDateR", lblFLAppDateR);
        RegisterName(nameScope, "lblFLAppDateEUR", lblFLAppDateEUR);

        var frame = new Frame
        {
            BorderColor = GetResourceColor("AppRenraLiaMain"),
            HasShadow = true,
            Margin = new Thickness(4)
        };
        var content = new StackLayout();

        // Title row with the edit button
        var titleRow = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(0, 0, 0, 20)
        };
        titleRow.Children.Add(CreateIcon("flood_icon.png", 18));
        var lblTitle = CreateTitleLabel("Glossary.d_quantit_processes.options[16].term");
        lblTitle.VerticalTextAlignment = TextAlignment.Center;
        titleRow.Children.Add(lblTitle);

        // The stringFormat wraps the bound glossary term in brackets, so a term "Edit" is shown as
        // "[Edit]".
        btnEditFL.SetBinding(Button.TextProperty, new Binding("Glossary.btns.options[5].term", stringFormat: "[{0}]"));
        btnEditFL.SetBinding(VisualElement.IsVisibleProperty, "IsEditBtnVisible");
        btnEditFL.FontSize = Device.GetNamedSize(NamedSize.Micro, btnEditFL.GetType());
        // EndAndExpand takes up the spare width of the horizontal title row, which pushes the
        // button to its right edge.
        btnEditFL.HorizontalOptions = LayoutOptions.EndAndExpand;
        btnEditFL.Padding = new Thickness(10, 4, 10, 4);
        btnEditFL.HeightRequest = 25;
        btnEditFL.Clicked += EditFlood_Clicked;
        // No Command is assigned, so this bound Flood_uuid value is only reachable as the button's
        // CommandParameter, which the Clicked handler can read from its sender.
        btnEditFL.SetBinding(Button.CommandParameterProperty, "Flood_uuid");
        btnEditFL.BackgroundColor = Colors.Transparent;
        titleRow.Children.Add(btnEditFL);
        content.Children.Add(titleRow);

        // Dimensions
        var dimensionsRow = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Orientation = StackOrientation.Horizontal
        };
        dimensionsRow.Children.Add(CreateIcon("fl_dimesion.png", 18));
        dimensionsRow.Children.Add(lblFLdimensions);
        content.Children.Add(dimensionsRow);

        var widthsRow = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(20, 10, 0, 0)
        };
        var floodwayColumn = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(5, 0, 0, 0)
        };
        var floodwayCaption = new StackLayout { Orientation = StackOrientation.Horizontal };
        floodwayCaption.Children.Add(lblFLfloodwaywidth);
        floodwayColumn.Children.Add(floodwayCaption);
        // Value labels bind to flood properties on the binding context, while the captions above
        // them bind to glossary terms.
        floodwayColumn.Children.Add(CreateValueLabel("FloodwayWidth", new Thickness(0, 0, 0, 0)));
        widthsRow.Children.Add(floodwayColumn);

        var fringeColumn = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(5, 0, 0, 0)
        };
        fringeColumn.Children.Add(lblFLfringewidth);
        fringeColumn.Children.Add(CreateValueLabel("FloodFringeWidth", new Thickness(0, 0, 0, 0)));
        widthsRow.Children.Add(fringeColumn);
        content.Children.Add(widthsRow);

        var levelsRow = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(20, 10, 0, 0)
        };
        var aboveRoadColumn = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(5, 0, 0, 0)
        };
        aboveRoadColumn.Children.Add(lblFLlvlaboveroad);
        aboveRoadColumn.Children.Add(CreateValueLabel("LevelAboveRoad", new Thickness(0, 0, 0, 0)));
        levelsRow.Children.Add(aboveRoadColumn);

        var aboveNormalColumn = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(5, 0, 0, 10)
        };
        aboveNormalColumn.Children.Add(lblFLlvlabovenormal);
        aboveNormalColumn.Children.Add(CreateValueLabel("LevelAboveNormal", new Thickness(0, 0, 0, 0)));
        levelsRow.Children.Add(aboveNormalColumn);
        content.Children.Add(levelsRow);

        content.Children.Add(CreateSeparator());

        // Further details
        content.Children.Add(CreateInfoSection(LayoutOptions.Fill, "fl_frequency.png", lblFLfrequency, "FrequencyString"));
        content.Children.Add(CreateInfoSection(LayoutOptions.Fill, "fl_trigger.png", lblFFtrigger, "FloodTriggerString"));
        content.Children.Add(CreateInfoSection(LayoutOptions.Fill, "fl_activity.png", lblFLactivity, "ProStatusString"));
        content.Children.Add(CreateInfoSection(LayoutOptions.FillAndExpand, "fl_time.png", lblFLAppDateR, "InstallDate"));
        content.Children.Add(CreateInfoSection(LayoutOptions.FillAndExpand, "fl_cost.png", lblFLAppDateEUR, "InstallCost"));

        frame.Content = content;
        grid.Children.Add(frame);
        return grid;
    }

    /// <summary>
    /// The cast to INameScope is needed because NameScope exposes RegisterName through that
    /// interface. An existing StyleId is left alone, and only a null one is set to the name.
    /// </summary>
    static void RegisterName(Microsoft.Maui.Controls.Internals.NameScope nameScope, string name, Element element)
    {
        ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName(name, element);
        if (element.StyleId == null)
            element.StyleId = name;
    }

    Color GetResourceColor(string key)
    {
        // Page resources are checked first, so a key defined there overrides the application-level
        // one. If the key is missing from both, the application indexer throws, and a non-Color
        // value makes the cast throw.
        if (Resources.TryGetValue(key, out var value))
            return (Color)value;
        return (Color)Application.Current.Resources[key];
    }

    /// <summary>
    /// Height is fixed at 18 whatever width is passed, so info-section icons created with width 15
    /// get a 15 by 18 box.
    /// </summary>
    static Image CreateIcon(string file, double width)
    {
        return new Image
        {
            Source = ImageSource.FromFile(file),
            HeightRequest = 18,
            WidthRequest = width
        };
    }

    /// <summary>
    /// Title labels share the bold small font, the FloodsMain colour and a left margin of 5 that
    /// spaces them from the icon before them.
    /// </summary>
    Label CreateTitleLabel(string path)
    {
        var label = new Label
        {
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            Margin = new Thickness(5, 0, 0, 0),
            TextColor = GetResourceColor("FloodsMain"),
            FontAttributes = FontAttributes.Bold
        };
        // The string is used as a binding path on the binding context, so
        // "Glossary.d_quantit_processes.options[4].term" reads term from the element at index 4 of
        // options.
        label.SetBinding(Label.TextProperty, path);
        return label;
    }

    static Label CreateCaptionLabel(string path)
    {
        // Captions use the Micro size, set once when the label is created.
        var label = new Label
        {
            FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
        };
        label.SetBinding(Label.TextProperty, path);
        return label;
    }

    /// <summary>
    /// The margin is passed in because the paired columns use zero indent while info sections
    /// indent their value by 20.
    /// </summary>
    static Label CreateValueLabel(string path, Thickness margin)
    {
        var label = new Label
        {
            TextColor = Colors.Black,
            FontAttributes = FontAttributes.Bold,
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            Margin = margin
        };
        label.SetBinding(Label.TextProperty, path);
        return label;
    }

    StackLayout CreateSeparator()
    {
        // A 1-unit-high StackLayout painted with a background colour draws the line. A new one is
        // made on every call because a view can have only one parent.
        return new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 1,
            BackgroundColor = GetResourceColor("AppRenraLiaSecondary"),
            Margin = new Thickness(20, 5, 0, 0)
        };
    }

    /// <summary>
    /// titleLabel is one of the labels built and registered at the start of LoadDataTemplate, and
    /// it is added here as a child, so it must not already be in another layout. The section stacks
    /// the header, the indented value and a trailing separator, and it uses the given horizontal
    /// options.
    /// </summary>
    StackLayout CreateInfoSection(LayoutOptions horizontalOptions, string iconFile, Label titleLabel, string valuePath)
    {
        var header = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            Orientation = StackOrientation.Horizontal
        };
        // Info-section icons are 15 wide, smaller than the 18 used for the title and dimensions
        // rows.
        header.Children.Add(CreateIcon(iconFile, 15));
        header.Children.Add(titleLabel);

        var section = new StackLayout
        {
            HorizontalOptions = horizontalOptions,
            Margin = new Thickness(0, 10, 0, 0)
        };
        section.Children.Add(header);
        section.Children.Add(CreateValueLabel(valuePath, new Thickness(20, 0, 0, 0)));
        section.Children.Add(CreateSeparator());
        return section;
    }
}
