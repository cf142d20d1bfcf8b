/*
 * Shows the attributes of one road link, fetched by id from a web service. The constructor builds
 * the XAML controls, sets the caption labels from glossary terms in ConfigParam.GlossaryData, and
 * then starts SetUpLink without awaiting it, so the page can appear before the values arrive.
 * SetUpLink gets the link from GetOneGL, which requests JSON from ConfigParam.Host and
 * deserializes it into OLinks. It then copies each field into its text control, or shows an alert
 * when no link came back.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using Newtonsoft.Json;

namespace CalleTia;

public partial class DetailedLinksPage : ContentPage
{
	public DetailedLinksPage(int id)
	{
		InitializeComponent();
		this.Title = ConfigParam.GlossaryData.lbls_links_sublinks.options[62].term;
		SetUpLabels();
		// SetUpLink is async void, so the constructor returns before the request finishes, and
		// nothing here can await or catch its result.
		SetUpLink(id);
	}

	private async void SetUpLink(int id)
    {
        OLinks _link = null;
        // Any exception from the request or from parsing is swallowed and leaves _link null, so
        // network failures and a missing link share the alert below.
        try
        {
            _link = await GetOneGL(id);
        }
        catch (Exception)
        {
        }
        if (_link == null)
        {
            await DisplayAlert(ConfigParam.GlossaryData.dm_global.options[3].term, ConfigParam.GlossaryData.lbls.options[42].term, "OK");
            return;
        }
        eLinkId.Text = Convert.ToString(_link.linkid);
        eOsmId.Text = _link.osm_id;
        eFClass.Text = _link.fclass;
        eName.Text = _link.name;
        eOneway.Text = _link.oneway;
        eMaxSpeed.Text = Convert.ToString(_link.maxspeed);
        eBridge.Text = _link.bridge;
        eTunnel.Text = _link.tunnel;
        eLength.Text = Convert.ToString(_link.length_km);
        eNormalScore.Text = Convert.ToString(_link.normal_score);
        ePriorityClass.Text = Convert.ToString(_link.priority_class);
        eSumScores.Text = Convert.ToString(_link.sum_scores);
        eNumPoints.Text = Convert.ToString(_link.num_points);
        eRiskBasec.Text = Convert.ToString(_link.risk_basec);
        eFinalClass.Text = Convert.ToString(_link.final_class);
    }

    //Asynchronous request #FIND the Link
    private async Task<OLinks> GetOneGL(int id)
    {
        // The id is appended as a query value: id 42 gives Host + "Geolocation/GetLinkByID?id=42",
        // so Host must end with a slash.
        var ruta = ConfigParam.Host + "Geolocation/GetLinkByID?id=" + id;
        string json = string.Empty;
        HttpClient client = new HttpClient();
        HttpResponseMessage response = await client.GetAsync(ruta);
        json = await response.Content.ReadAsStringAsync();
        OLinks _link = JsonConvert.DeserializeObject<OLinks>(json);
        return _link;
    }

    private void SetUpLabels()
    {
        lblDetails.Text = ConfigParam.GlossaryData.lbls.options[47].term;
        // Captions use glossary entries 63 to 77 in display order, continuing from entry 62 used
        // for the title.
        lblLinkID.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[63].term;
        lblOsmId.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[64].term;
        lblFClass.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[65].term;
        lblName.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[66].term;
        lblOneway.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[67].term;
        lblMaxSpeed.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[68].term;
        lblBridge.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[69].term;
        lblTunnel.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[70].term;
        lblLength.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[71].term;
        lblNormalScore.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[72].term;
        lblPriorityClass.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[73].term;
        lblSumScores.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[74].term;
        lblNumPoints.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[75].term;
        lblRiskBasec.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[76].term;
        lblFinalClass.Text = ConfigParam.GlossaryData.lbls_links_sublinks.options[77].term;
    }
}
