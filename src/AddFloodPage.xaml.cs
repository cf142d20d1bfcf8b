/*
 * A form page that gathers one flood record (widths, water levels, frequency, triggers, protection
 * status, install date and cost), checks the required inputs, and then saves the record. New and
 * draft records go into the in-memory observation's FloodList; records opened in edit mode are
 * written back through DbService. The constructor fills labels from the glossary, picks the add or
 * edit button set, resets the shared static selection state and, when given a guid, prefills the
 * fields. Tap handlers store the frequency and status choices in static fields, which validation
 * and both save paths then read. Each save clears the error labels, runs RequiredFields, builds
 * the record and then navigates.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;

namespace CalleTia;

public partial class AddFloodPage : ContentPage
{
	/// <summary>
	/// Holds the glossary id of the chosen frequency, not its on-screen index; 0 means nothing is
	/// picked and RequiredFields rejects it. It is static, so the constructor resets it before each
	/// use.
	/// </summary>
	public static int CheckedFrequency;
    public static int CheckedActivity;
    /// <summary>
    /// Uuid of the flood being edited, or of the one last saved from this page. Null makes
    /// AddFloodToObject create a new uuid; once set, further saves replace that entry instead of
    /// adding another.
    /// </summary>
    public static Guid? FLGuid;
    /// <summary>
    /// Blocks repeated Next taps while a save and push are under way; OnAppearing clears it when
    /// the page shows again.
    /// </summary>
    static bool IsBusy;
    /// <summary>
    /// Alert texts for missing fields, read once per page from fixed glossary indexes.
    /// </summary>
    string _requiredfields = ConfigParam.GlossaryData.lbls.options[37].term;
    string _requiredfieldsmissing = ConfigParam.GlossaryData.lbls.options[38].term;
    string _btnok = ConfigParam.GlossaryData.btns.options[24].term;

    /// <summary>
    /// hguid is a boxed Guid or null. With isEditForm true the record comes from the database and
    /// is saved with UpdateFlood; with false and a guid it is a draft in FloodList.
    /// </summary>
    public AddFloodPage(object hguid = null, bool isEditForm = false)
	{
		InitializeComponent();
        SetUpLabels();
        AddCommands.IsVisible = !isEditForm;
        EditCommands.IsVisible = isEditForm;
        // The statics keep values from earlier page instances, so they are cleared before any
        // prefill sets them again.
        CheckedFrequency = 0;
        CheckedActivity = 0;
        FLGuid = null;
        if (hguid != null)
        {
            SetUpFieldsForEdit(hguid, isEditForm);
            // Set after prefill; SetUpFieldsForEdit reads the guid from its argument, not from
            // this field.
            FLGuid = (Guid)hguid;
        }

        this.Title = ConfigParam.GlossaryData.lbls.options[5].term;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Re-enables Next when the user comes back from the traffic page.
        IsBusy = false;
    }

    private void AddFloodToObject()
    {
        var forestLand = new Flood();
        forestLand.FloodwayWidth = Convert.ToDouble(eFLfloodwaywidth.Text);
        forestLand.FloodFringeWidth = Convert.ToDouble(eFLfringewidth.Text);
        forestLand.LevelAboveRoad = Convert.ToDouble(eFLlvlaboveroad.Text);
        forestLand.LevelAboveNormal = Convert.ToDouble(eFLlvlabovenormal.Text);
        forestLand.frequency = CheckedFrequency;
        // Checked boxes are joined as comma-separated glossary ids in box order. For example,
        // boxes 1 and 3 with ids 7 and 9 give "7,9,", which becomes "7,9" below.
        String floodTrigger = String.Empty;
        if (cbFLtrigger1.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger1.ClassId + ",";
        }
        if (cbFLtrigger2.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger2.ClassId + ",";
        }
        if (cbFLtrigger3.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger3.ClassId + ",";
        }
        if (cbFLtrigger4.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger4.ClassId + ",";
        }
        if (cbFLtrigger5.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger5.ClassId + ",";
        }

        // Drops the trailing comma; when no box is checked the string stays empty.
        forestLand.FloodTrigger = floodTrigger.Length > 0 ? floodTrigger.Remove(floodTrigger.Length - 1, 1) : floodTrigger;
        forestLand.ProStatus = CheckedActivity;
        forestLand.InstallDate = eFLAppDateR.Text;
        // Cost is parsed as a double and rounded to an int with banker's rounding, so "12.5"
        // becomes 12 and "13.5" becomes 14; empty text stores null.
        forestLand.InstallCost = !String.IsNullOrEmpty(eFLAppDateEUR.Text) ? Convert.ToInt32(Convert.ToDouble(eFLAppDateEUR.Text)) : null;
        // Without a guid this is a new record. Otherwise the old entry with the same uuid is
        // removed and the new one appended, keeping one entry per uuid but moving it to the end of
        // the list.
        if (!FLGuid.HasValue) {
            forestLand.Flood_uuid = Guid.NewGuid();
        }
        else
        {
            var f = ConfigParam.NewObservationObject.FloodList.Where(f => f.Flood_uuid == FLGuid).FirstOrDefault();
            ConfigParam.NewObservationObject.FloodList.Remove(f);
            forestLand.Flood_uuid = (Guid)FLGuid;
        }
        ConfigParam.NewObservationObject.FloodList.Add(forestLand);
        // Saving again from the same page then replaces this entry instead of duplicating it.
        FLGuid = forestLand.Flood_uuid;
    }

    /// <summary>
    /// Loads the record from the database in edit mode, or otherwise from the draft list, and
    /// copies it into the controls. The stored frequency and status ids are turned back into option
    /// indexes with FindIndex for the check images; an id that is not found gives -1, which leaves
    /// all three images unchecked.
    /// </summary>
    private void SetUpFieldsForEdit(object hguid, bool isEditForm)
    {
        Guid _guid = (Guid)hguid;
        var flood = new Flood();
        if (isEditForm)
        {
            flood = DbService.GetFlood(_guid);
        }
        else
        {
            flood = ConfigParam.NewObservationObject.FloodList.Where(r => r.Flood_uuid == _guid).FirstOrDefault();
        }
        eFLfloodwaywidth.Text = flood.FloodwayWidth.ToString();
        eFLfringewidth.Text = flood.FloodFringeWidth.ToString();
        eFLlvlaboveroad.Text = flood.LevelAboveRoad.ToString();
        eFLlvlabovenormal.Text = flood.LevelAboveNormal.ToString();
        CheckedFrequency = flood.frequency;
        SetUpPickFrq(ConfigParam.GlossaryData.ds_freq.options.FindIndex(o => o.id == Convert.ToInt32(CheckedFrequency)));
        CheckedActivity = flood.ProStatus;
        SetUpPickActivity(ConfigParam.GlossaryData.ds_pro_status.options.FindIndex(o => o.id == Convert.ToInt32(CheckedActivity)));
        // The stored trigger string is split on commas, and each box whose ClassId equals one of
        // the parts is ticked.
        string[] floodTriggerId = flood.FloodTrigger.Split(',');
        foreach (var floodTrigger in floodTriggerId)
        {
            if (cbFLtrigger1.ClassId == floodTrigger)
            {
                cbFLtrigger1.IsChecked = true;
            }
            if (cbFLtrigger2.ClassId == floodTrigger)
            {
                cbFLtrigger2.IsChecked = true;
            }
            if (cbFLtrigger3.ClassId == floodTrigger)
            {
                cbFLtrigger3.IsChecked = true;
            }
            if (cbFLtrigger4.ClassId == floodTrigger)
            {
                cbFLtrigger4.IsChecked = true;
            }
            if (cbFLtrigger5.ClassId == floodTrigger)
            {
                cbFLtrigger5.IsChecked = true;
            }
        }
        eFLAppDateR.Text = flood.InstallDate;
        // A null InstallCost prints as an empty string, so the cost field is left empty.
        eFLAppDateEUR.Text = String.IsNullOrEmpty(flood.InstallCost.ToString()) ? null : flood.InstallCost.ToString();
    }

    /// <summary>
    /// Returns to the previous page without saving.
    /// </summary>
    async void GoToObservation_Clicked(object sender, System.EventArgs e)
    {
        await Navigation.PopAsync();
    }
    /// <summary>
    /// Saves and returns to the previous page; on failure the alert shows and the red labels mark
    /// the gaps.
    /// </summary>
    async void GoToNewHazard_Clicked(object sender, System.EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            AddFloodToObject();
            await Navigation.PopAsync();
            return;
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }
    }
    /// <summary>
    /// Saves and moves on to the traffic page. On success IsBusy stays true until OnAppearing, so
    /// taps made during navigation are ignored.
    /// </summary>
    async void GoNext_Clicked(object sender, System.EventArgs e)
	{
        if (!IsBusy)
        {
            IsBusy = true;
            resetErrorMessages();
            if (RequiredFields())
            {
                AddFloodToObject();
                await Navigation.PushAsync(new AddTrafficPage());
                return;
            }
            else
            {
                await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Moves on without checking fields and without saving anything.
    /// </summary>
    async void Skip_Clicked(object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new AddTrafficPage());
    }

    /// <summary>
    /// Returns true when every required input is present, despite the variable name. It checks
    /// every field rather than stopping at the first gap, so all missing labels show at once.
    /// Install date and cost are optional.
    /// </summary>
    bool RequiredFields()
    {
        bool hasError = true;
        if (String.IsNullOrEmpty(eFLfloodwaywidth.Text))
        {
            lblErrorFwWidth.IsVisible = true;
            hasError = false;
        }

        if (String.IsNullOrEmpty(eFLfringewidth.Text))
        {
            lblErrorFringe.IsVisible = true;
            hasError = false;
        }

        if (String.IsNullOrEmpty(eFLlvlaboveroad.Text))
        {
            lblErrorLvlAboveRoad.IsVisible = true;
            hasError = false;
        }

        if (String.IsNullOrEmpty(eFLlvlabovenormal.Text))
        {
            lblErrorLvlAboveNormal.IsVisible = true;
            hasError = false;
        }

        if (!cbFLtrigger1.IsChecked && !cbFLtrigger2.IsChecked && !cbFLtrigger3.IsChecked && !cbFLtrigger4.IsChecked && !cbFLtrigger5.IsChecked)
        {
            lblErrorTrigger.IsVisible = true;
            hasError = false;
        }

        if (CheckedFrequency == 0)
        {
            lblErrorFrequency.IsVisible = true;
            hasError = false;
        }

        if (CheckedActivity == 0)
        {
            lblErrorActivity.IsVisible = true;
            hasError = false;
        }
        return hasError;
    }

    /// <summary>
    /// Hides every error label so only the current gaps show after RequiredFields runs.
    /// </summary>
    void resetErrorMessages()
    {
        lblErrorFwWidth.IsVisible = false;
        lblErrorFringe.IsVisible = false;
        lblErrorLvlAboveRoad.IsVisible = false;
        lblErrorLvlAboveNormal.IsVisible = false;
        lblErrorTrigger.IsVisible = false;
        lblErrorFrequency.IsVisible = false;
        lblErrorActivity.IsVisible = false;
    }

    /// <summary>
    /// The tap parameter is the option index, 0 to 2. It drives the images, while the stored value
    /// is the glossary id at that index.
    /// </summary>
    private void PickActivity_Clicked(object sender, EventArgs e)
    {
        var param = ((TappedEventArgs)e).Parameter;
        SetUpPickActivity(param);
        CheckedActivity = ConfigParam.GlossaryData.ds_pro_status.options[Convert.ToInt32(param)].id;
    }

    /// <summary>
    /// Compares the parameter's string form, so both a boxed int from FindIndex and a string tap
    /// parameter work; any other value, such as -1, unchecks all three.
    /// </summary>
    void SetUpPickActivity(object _param)
    {
        activitiImage1.Source = _param.ToString().Equals("0") ? "fl_ok_checked.png" : "ls_ok_unchecked.png";
        activitiImage2.Source = _param.ToString().Equals("1") ? "fl_ok_checked.png" : "ls_ok_unchecked.png";
        activitiImage3.Source = _param.ToString().Equals("2") ? "fl_ok_checked.png" : "ls_ok_unchecked.png";
    }

    /// <summary>
    /// Same pattern as PickActivity_Clicked, for the frequency options.
    /// </summary>
    private void PickFrq_Clicked(object sender, EventArgs e)
    {
        var param = ((TappedEventArgs)e).Parameter;
        SetUpPickFrq(param);
        CheckedFrequency = ConfigParam.GlossaryData.ds_freq.options[Convert.ToInt32(param)].id;
    }

    void SetUpPickFrq(object _param)
    {
        frqImage1.Source = _param.ToString().Equals("0") ? "fl_ok_checked.png" : "ls_ok_unchecked.png";
        frqImage2.Source = _param.ToString().Equals("1") ? "fl_ok_checked.png" : "ls_ok_unchecked.png";
        frqImage3.Source = _param.ToString().Equals("2") ? "fl_ok_checked.png" : "ls_ok_unchecked.png";
    }

    /// <summary>
    /// Texts come from fixed glossary indexes. The ClassIds set here are the ids that the save
    /// methods join and SetUpFieldsForEdit matches, so the constructor runs this before any
    /// prefill.
    /// </summary>
    void SetUpLabels()
    {
        lblFLdimensions.Text = ConfigParam.GlossaryData.d_quantit_processes.options[4].term;
        lblFLfloodwaywidth.Text = ConfigParam.GlossaryData.d_quantit_processes.options[17].term;
        lblFLfringewidth.Text = ConfigParam.GlossaryData.d_quantit_processes.options[18].term;
        lblFLlvlabovenormal.Text = ConfigParam.GlossaryData.d_quantit_processes.options[19].term;
        lblFLlvlaboveroad.Text = ConfigParam.GlossaryData.d_quantit_processes.options[20].term;
        lblFLAppDateR.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[20].term;
        lblFLAppDateEUR.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[21].term;
        lblFLfrequency.Text = ConfigParam.GlossaryData.frequency;
        rbtnFLfrequency1.Text = ConfigParam.GlossaryData.ds_freq.options[0].term;
        rbtnFLfrequency2.Text = ConfigParam.GlossaryData.ds_freq.options[1].term;
        rbtnFLfrequency3.Text = ConfigParam.GlossaryData.ds_freq.options[2].term;
        lblFLtrigger.Text = ConfigParam.GlossaryData.flood_trigger;
        lblFLtrigger1.Text = ConfigParam.GlossaryData.dm_trig_flood.options[0].term;
        cbFLtrigger1.ClassId = ConfigParam.GlossaryData.dm_trig_flood.options[0].id.ToString();
        lblFLtrigger2.Text = ConfigParam.GlossaryData.dm_trig_flood.options[1].term;
        cbFLtrigger2.ClassId = ConfigParam.GlossaryData.dm_trig_flood.options[1].id.ToString();
        lblFLtrigger3.Text = ConfigParam.GlossaryData.dm_trig_flood.options[2].term;
        cbFLtrigger3.ClassId = ConfigParam.GlossaryData.dm_trig_flood.options[2].id.ToString();
        lblFLtrigger4.Text = ConfigParam.GlossaryData.dm_trig_flood.options[3].term;
        cbFLtrigger4.ClassId = ConfigParam.GlossaryData.dm_trig_flood.options[3].id.ToString();
        lblFLtrigger5.Text = ConfigParam.GlossaryData.dm_trig_flood.options[4].term;
        cbFLtrigger5.ClassId = ConfigParam.GlossaryData.dm_trig_flood.options[4].id.ToString();
        lblFLactivity.Text = ConfigParam.GlossaryData.pro_status;
        rbtnProStatus1.Text = ConfigParam.GlossaryData.ds_pro_status.options[0].term;
        rbtnProStatus2.Text = ConfigParam.GlossaryData.ds_pro_status.options[1].term;
        rbtnProStatus3.Text = ConfigParam.GlossaryData.ds_pro_status.options[2].term;
        btnUpdate.Text = ConfigParam.GlossaryData.btns.options[17].term;
        lblErrorFwWidth.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorFringe.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorLvlAboveRoad.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorLvlAboveNormal.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorTrigger.Text = ConfigParam.GlossaryData.lbls.options[18].term;
        lblErrorFrequency.Text = ConfigParam.GlossaryData.lbls.options[19].term;
        lblErrorActivity.Text = ConfigParam.GlossaryData.lbls.options[19].term;
    }

    /// <summary>
    /// Edit-mode counterpart of GoToNewHazard_Clicked; it writes to the database instead of the
    /// draft list.
    /// </summary>
    private async void UpdateFlood_Clicked(object sender, System.EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            EditFloodToObject();
            await Navigation.PopAsync();
            return;
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }
    }

    /// <summary>
    /// Fetches the stored record by FLGuid, overwrites the same fields that AddFloodToObject sets,
    /// and writes it back with UpdateFlood. FLGuid must be set, which the constructor does when a
    /// guid is passed.
    /// </summary>
    private async void EditFloodToObject()
    {
        var forestLand = DbService.GetFlood(FLGuid.Value);
        forestLand.FloodwayWidth = Convert.ToDouble(eFLfloodwaywidth.Text);
        forestLand.FloodFringeWidth = Convert.ToDouble(eFLfringewidth.Text);
        forestLand.LevelAboveRoad = Convert.ToDouble(eFLlvlaboveroad.Text);
        forestLand.LevelAboveNormal = Convert.ToDouble(eFLlvlabovenormal.Text);
        forestLand.frequency = CheckedFrequency;
        String floodTrigger = String.Empty;
        if (cbFLtrigger1.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger1.ClassId + ",";
        }
        if (cbFLtrigger2.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger2.ClassId + ",";
        }
        if (cbFLtrigger3.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger3.ClassId + ",";
        }
        if (cbFLtrigger4.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger4.ClassId + ",";
        }
        if (cbFLtrigger5.IsChecked)
        {
            floodTrigger = floodTrigger + cbFLtrigger5.ClassId + ",";
        }

        forestLand.FloodTrigger = floodTrigger.Length > 0 ? floodTrigger.Remove(floodTrigger.Length - 1, 1) : floodTrigger;
        forestLand.ProStatus = CheckedActivity;
        forestLand.InstallDate = eFLAppDateR.Text;
        forestLand.InstallCost = !String.IsNullOrEmpty(eFLAppDateEUR.Text) ? Convert.ToInt32(Convert.ToDouble(eFLAppDateEUR.Text)) : null;
        if (FLGuid.HasValue)
        {
            forestLand.Flood_uuid = (Guid)FLGuid;
            DbService.UpdateFlood(forestLand);
        }
    }
}
