/*
 * Fills the legend page's seven labels, when the page is built, with terms read by position from
 * the configured glossary's legend options.
 */
namespace CalleTia;

public partial class LegendPage : ContentPage
{
    public LegendPage()
    {
        InitializeComponent();

        // Must follow InitializeComponent, which creates the named label fields this method writes
        // to.
        SetUpLabels();
    }

    private void SetUpLabels()
    {
        // Labels are matched to terms only by index 0 to 6, so options needs at least seven
        // entries in this order, or the constructor throws.
        lblVeryLowClass.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[0].term;
        lblLowClass.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[1].term;
        lblModerateClass.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[2].term;
        lblHighClass.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[3].term;
        lblVeryHighClass.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[4].term;
        lblOther.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[5].term;
        lblGeoDeviceNotExported.Text = Configuration.ConfigParam.GlossaryData.lbls_legend.options[6].term;
    }
}
