/*
 * Builds, in code, the quantitative part of a landslide observation view: a vertical stack with a
 * title, an edit button, one label-and-entry row per dimension and a scarp row. Every text is
 * bound to a glossary path and every value to a Landslide property name. Both kinds of path
 * resolve against the same inherited binding context, so that context must supply both the
 * glossary and the landslide fields.
 */
using Microsoft.Maui.Controls;
using CalleTia.Model;

namespace CalleTia
{
  public partial class DetailedObservationTabbedPage : ContentPage 
    {
        private View CreateQuantitativeSection()
        {
            var section = new VerticalStackLayout();

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, "Glossary.d_quantit_processes.options[3].term");
            section.Children.Add(titleLabel);

            var editButton = new Button();
            editButton.SetBinding(Button.TextProperty, "Glossary.btns.options[5].term");
            editButton.SetBinding(VisualElement.IsVisibleProperty, nameof(Landslide.IsEditBtnVisible));
            // The landslide's uuid is bound to CommandParameter, where the Clicked handler can
            // read it from the sender; no Command is bound.
            editButton.SetBinding(Button.CommandParameterProperty, nameof(Landslide.Landslide_uuid));
            editButton.Clicked += EditLandslide_Clicked;
            section.Children.Add(editButton);

            var dimensionsLabel = new Label();
            dimensionsLabel.SetBinding(Label.TextProperty, "Glossary.d_quantit_processes.options[4].term");
            section.Children.Add(dimensionsLabel);

            // Rows appear in call order, not glossary index order: width, area, length, volume,
            // depth.
            AddValueRow(section, "Glossary.d_quantit_processes.options[6].term", nameof(Landslide.Width));
            AddValueRow(section, "Glossary.d_quantit_processes.options[10].term", nameof(Landslide.Area));
            AddValueRow(section, "Glossary.d_quantit_processes.options[5].term", nameof(Landslide.Length));
            AddValueRow(section, "Glossary.d_quantit_processes.options[11].term", nameof(Landslide.Volume));
            AddValueRow(section, "Glossary.d_quantit_processes.options[7].term", nameof(Landslide.Depth));

            var scarpRow = new HorizontalStackLayout();

            var scarpCheckBox = new CheckBox();
            scarpCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(Landslide.VisibleScarp));
            scarpRow.Children.Add(scarpCheckBox);

            var scarpLabel = new Label();
            scarpLabel.SetBinding(Label.TextProperty, "Glossary.d_quantit_processes.options[8].term");
            scarpRow.Children.Add(scarpLabel);

            var scarpSwitch = new Switch();
            // The checkbox and the switch both bind VisibleScarp, whose controls default to
            // two-way bindings, so either one writes the same property.
            scarpSwitch.SetBinding(Switch.IsToggledProperty, nameof(Landslide.VisibleScarp));
            scarpRow.Children.Add(scarpSwitch);

            var yesLabel = new Label();
            // The "yes" text shows only while VisibleScarp is true; there is no matching "no"
            // label.
            yesLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(Landslide.VisibleScarp));
            yesLabel.SetBinding(Label.TextProperty, "Glossary.ds_yes_no.options[0].term");
            scarpRow.Children.Add(yesLabel);

            section.Children.Add(scarpRow);

            return section;
        }

        private static void AddValueRow(VerticalStackLayout section, string termPath, string valuePath)
        {
            var row = new HorizontalStackLayout();

            var termLabel = new Label();
            termLabel.SetBinding(Label.TextProperty, termPath);
            row.Children.Add(termLabel);

            // The numeric keyboard only shapes input; Entry.Text is a string, so a non-string
            // property relies on the binding's type conversion.
            var valueEntry = new Entry { Keyboard = Keyboard.Numeric };
            valueEntry.SetBinding(Entry.TextProperty, valuePath);
            row.Children.Add(valueEntry);

            section.Children.Add(row);
        }
    }
}
