/*
 * Builds a page and fills its DetailedHazards label with a glossary term from shared
 * configuration.
 */
using CalleTia.Configuration;

namespace CalleTia.Views;
public partial class DetailedHazardPage : ContentPage
{
	public DetailedHazardPage()
	{
		InitializeComponent();
		SetUpLabels();
	}

    private void SetUpLabels()
    {
        // Fails during construction if the glossary data is not loaded or has no option 29.
        DetailedHazards.Text = ConfigParam.GlossaryData.lbls.options[29].term;
    }
}
