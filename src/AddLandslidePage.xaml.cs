/*
 * A form page for recording one landslide's size, scarp, frequency, activity, triggers and
 * remedial works. In add mode, validated values become a Landslide that is put in
 * NewObservationObject.LandslideList, replacing any entry with the same id, before the page pops
 * or moves on to AddTrafficPage. In edit mode, the fields are loaded from DbService and written
 * back through DbService.UpdateLandslide. The chosen frequency, the chosen activity and the
 * landslide id are static fields that the constructor resets, so all instances share one set of
 * values. Area and volume are recomputed while the dimension entries are typed.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using static CalleTia.Configuration.ConfigParam;

namespace CalleTia;

public partial class AddLandslidePage : ContentPage
{
    /// <summary>
    /// Glossary ids of the chosen frequency and activity; 0 means nothing is picked yet, and
    /// RequiredFields rejects that.
    /// </summary>
    public static int CheckedFrequency, CheckedActivity;
    /// <summary>
    /// Null while adding a new landslide. After the first save it holds that landslide's id, so
    /// saving again from this page replaces the same list entry instead of adding a second one.
    /// </summary>
    public static Guid? LSGuid;
    /// <summary>
    /// Alert texts are read from the glossary by fixed index when the page is created.
    /// </summary>
    private string _requiredfields = GlossaryData.lbls.options[37].term;
    private string _requiredfieldsmissing = GlossaryData.lbls.options[38].term;
    private string _btnok = GlossaryData.btns.options[24].term;
     
    /// <summary>
    /// Blocks repeated GoNext taps while a push is in progress; OnAppearing and a failed validation
    /// clear it.
    /// </summary>
    static bool IsBusy;

    /// <summary>
    /// hguid must be a boxed Guid when given. SetUpLabels runs first because SetUpFieldsForEdit
    /// matches stored triggers against the checkbox ClassIds it sets. VolAreaMath runs before the
    /// fields are filled, so loading fires the recompute handlers, and the stored area and volume
    /// then overwrite the computed ones.
    /// </summary>
    public AddLandslidePage(object hguid = null, bool isEditForm = false)
    {
        InitializeComponent();
        SetUpLabels();
        VolAreaMath();
        AddCommands.IsVisible = !isEditForm;
        EditCommands.IsVisible = isEditForm;
        CheckedFrequency = 0;
        CheckedActivity = 0;
        LSGuid = null;
        // LSGuid is set only after the fields are filled, and it is set in both modes.
        if (hguid != null)
        {
            SetUpFieldsForEdit(hguid, isEditForm);
            LSGuid = (Guid)hguid;
        }
        Title = GlossaryData.lbls.options[3].term;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Reset on every return to the page, so GoNext works again after coming back from
        // AddTrafficPage.
        IsBusy = false;
    }

    /// <summary>
    /// Area updates when width or length changes, and volume when any of the three changes.
    /// Example: width 4, length 2.5, depth 2 gives area 10 and volume 20. If a field does not
    /// parse, for example after it is cleared, the target keeps its last value.
    /// </summary>
    private void VolAreaMath()
    {
        //compute Area as Lenght*Width and Vol as Area*Depth
        eLSwidth.TextChanged += (sender, args) =>
        {
            if (double.TryParse(eLSwidth.Text, out double width) && double.TryParse(eLSlength.Text, out double length))
                eLSarea.Text = (width * length).ToString();
        };
        eLSwidth.TextChanged += (sender, args) =>
        {
            if (double.TryParse(eLSwidth.Text, out double width) && double.TryParse(eLSlength.Text, out double length) && double.TryParse(eLSdepth.Text, out double depth))
                eLSvolScarp.Text = (width * length * depth).ToString();
        };
        eLSlength.TextChanged += (sender, args) =>
        {
            if (double.TryParse(eLSwidth.Text, out double width) && double.TryParse(eLSlength.Text, out double length))
                eLSarea.Text = (width * length).ToString();
        };
        eLSlength.TextChanged += (sender, args) =>
        {
            if (double.TryParse(eLSwidth.Text, out double width) && double.TryParse(eLSlength.Text, out double length) && double.TryParse(eLSdepth.Text, out double depth))
                eLSvolScarp.Text = (width * length * depth).ToString();
        };
        eLSdepth.TextChanged += (sender, args) =>
        {
            if (double.TryParse(eLSwidth.Text, out double width) && double.TryParse(eLSlength.Text, out double length) && double.TryParse(eLSdepth.Text, out double depth))
                eLSvolScarp.Text = (width * length * depth).ToString();
        };

    }
    //Populate the landslide object
    private void AddLandslideToObject()
    {
        // RemedCost is parsed as a double and then rounded by Convert.ToInt32 to the nearest even
        // integer on ties: 12.5 becomes 12 and 13.5 becomes 14.
        Landslide newLandslide = new()
        {
            Length = Convert.ToDouble(eLSlength.Text),
            Width = Convert.ToDouble(eLSwidth.Text),
            Depth = string.IsNullOrEmpty(eLSdepth.Text) ? null : Convert.ToDouble(eLSdepth.Text),
            Area = Convert.ToDouble(eLSarea.Text),
            VisibleScarp = swLSscarp.IsToggled,
            MainScarpHeight = string.IsNullOrEmpty(eLSminScarp.Text) ? null : Convert.ToDouble(eLSminScarp.Text),
            Volume = string.IsNullOrEmpty(eLSvolScarp.Text) ? null : Convert.ToDouble(eLSvolScarp.Text),
            Frequency = CheckedFrequency,
            Activity = CheckedActivity,
            RemedDate = eLSAppDateR.Text,
            RemedCost = string.IsNullOrEmpty(eLSAppDateEUR.Text) ? null : Convert.ToInt32(Convert.ToDouble(eLSAppDateEUR.Text))
        };
        // Comma seperated values for multiple triggers
        //for add
        string tlist = string.Empty;
        // Each checked box appends its glossary id and a comma, for example "2,5,". The trailing
        // comma is then dropped to give "2,5".
        if (cbLStrigger1.IsChecked) tlist += cbLStrigger1.ClassId + ",";
        if (cbLStrigger2.IsChecked) tlist += cbLStrigger2.ClassId + ",";
        if (cbLStrigger3.IsChecked) tlist += cbLStrigger3.ClassId + ",";
        if (cbLStrigger4.IsChecked) tlist += cbLStrigger4.ClassId + ",";
        if (cbLStrigger5.IsChecked) tlist += cbLStrigger5.ClassId + ",";
        newLandslide.LandslideTrigger = tlist.Length > 0 ? tlist.Remove(tlist.Length - 1, 1) : tlist;

        // A new id is made only when this page has not saved a landslide yet.
        if (!LSGuid.HasValue)
            newLandslide.Landslide_uuid = Guid.NewGuid();
        else //for update
        {
            // Removing the old entry before adding keeps one entry per id, though the updated
            // entry moves to the end of the list. If nothing matches, nothing is removed.
            var itemToDelete = NewObservationObject.LandslideList.FirstOrDefault(f => f.Landslide_uuid == LSGuid);
            NewObservationObject.LandslideList.Remove(itemToDelete);
            newLandslide.Landslide_uuid = LSGuid!.Value;
        }

        NewObservationObject.LandslideList!.Add(newLandslide);
        // Keeps the id so the next save from this page replaces this entry.
        LSGuid = newLandslide.Landslide_uuid;

    }
    //Populate fields for edit
    private void SetUpFieldsForEdit(object hguid, bool isEditForm)
    {
        // The edit form reads the stored landslide from the database. Otherwise the landslide is
        // taken from the unsaved in-memory list, so an entry added earlier can be reopened.
        Guid _guid = (Guid)hguid;
        Landslide landslide = new();
        if (isEditForm)
        {
            landslide = DbService.GetLandslide(_guid);
        }
        else
        {
            landslide = NewObservationObject.LandslideList.Where(r => r.Landslide_uuid == _guid).FirstOrDefault();
        }
        eLSlength.Text = landslide.Length.ToString();
        eLSwidth.Text = landslide.Width.ToString();
        // Null nullable values turn into an empty string, which leaves the entry blank.
        eLSdepth.Text = landslide.Depth.ToString();
        eLSarea.Text = landslide.Area.ToString();
        swLSscarp.IsToggled = landslide.VisibleScarp;
        eLSminScarp.Text = landslide.MainScarpHeight.ToString();
        eLSvolScarp.Text = landslide.Volume.ToString();
        stackScarp.IsVisible = landslide.VisibleScarp;

        CheckedFrequency = landslide.Frequency;
        // Maps the stored frequency id to its position (0 to 2) for the checked image. An unknown
        // id gives -1, and then no image is checked.
        SetUpPickFrq(GlossaryData.ds_freq.options.FindIndex(o => o.id == Convert.ToInt32(CheckedFrequency)));
        // Comma seperated, Index for Landslide triggers
        foreach (var item in landslide.LandslideTrigger.Split(','))
        {
            if (cbLStrigger1.ClassId == item) cbLStrigger1.IsChecked = true;
            if (cbLStrigger2.ClassId == item) cbLStrigger2.IsChecked = true;
            if (cbLStrigger3.ClassId == item) cbLStrigger3.IsChecked = true;
            if (cbLStrigger4.ClassId == item) cbLStrigger4.IsChecked = true;
            if (cbLStrigger5.ClassId == item) cbLStrigger5.IsChecked = true;
        }
        CheckedActivity = landslide.Activity;
        SetUpPickActivity(GlossaryData.ds_activity.options.FindIndex(o => o.id == Convert.ToInt32(CheckedActivity)));
        eLSAppDateR.Text = landslide.RemedDate;
        eLSAppDateEUR.Text = landslide.RemedCost.ToString();
    }


    private async void GoToObservation_Clicked(object sender, EventArgs e)
    {
        // Goes back without validating or saving anything.
        await Navigation.PopAsync();
    }

    /// <summary>
    /// Validates, saves into the in-memory list, and returns to the previous page.
    /// </summary>
    private async void GoToNewHazard_Clicked(object sender, EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            AddLandslideToObject();
            await Navigation.PopAsync();
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }
    }

    private async void GoNext_Clicked(object sender, EventArgs e)
    {
        if (!IsBusy)
        {
            // Set before awaiting so taps during the push are ignored. It stays true until
            // OnAppearing runs on return.
            IsBusy = true;
            resetErrorMessages();
            if (RequiredFields())
            {
                AddLandslideToObject();
                await Navigation.PushAsync(new AddTrafficPage());
            }
            else
            {
                await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
                // Cleared only on failure, since on success the page is left.
                IsBusy = false;
            }

        };
    }

    private async void Skip_Clicked(object sender, EventArgs e)
    {
        // Moves on without validating or saving.
        await Navigation.PushAsync(new AddTrafficPage());
    }

    /// <summary>
    /// Every rule is checked without stopping early, so all missing fields show their error labels
    /// at once. Depth and remedial works are optional, and the scarp height is required only when
    /// the scarp switch is on.
    /// </summary>
    private bool RequiredFields()
    {
        bool answer = true;

        if (string.IsNullOrEmpty(eLSlength.Text))
        {
            lblErrorLength.IsVisible = true;
            answer = false;
        }
        if (string.IsNullOrEmpty(eLSwidth.Text))
        {
            lblErrorWidth.IsVisible = true;
            answer = false;
        }
        if (string.IsNullOrEmpty(eLSarea.Text))
        {
            lblErrorArea.IsVisible = true;
            answer = false;
        }
        if (string.IsNullOrEmpty(eLSvolScarp.Text))
        {
            lblErrorvolScarp.IsVisible = true;
            answer = false;
        }
        if (!cbLStrigger1.IsChecked && !cbLStrigger2.IsChecked && !cbLStrigger3.IsChecked && !cbLStrigger4.IsChecked && !cbLStrigger5.IsChecked)
        {
            lblErrorTrigger.IsVisible = true;
            answer = false;
        }
        if (CheckedFrequency == 0)//0 if not checked
        {
            lblErrorFrequency.IsVisible = true;
            answer = false;
        }
        if (CheckedActivity == 0)//0 if not checked
        {
            lblErrorActivity.IsVisible = true;
            answer = false;
        }
        if (swLSscarp.IsToggled && string.IsNullOrEmpty(eLSminScarp.Text))
        {
            lblErrorminScarp.IsVisible = true;
            answer = false;
        }

        return answer;
    }

    /// <summary>
    /// Called before each validation so labels from an earlier attempt do not stay visible.
    /// </summary>
    void resetErrorMessages()
    {
        lblErrorLength.IsVisible = false;
        lblErrorWidth.IsVisible = false;
        lblErrorArea.IsVisible = false;
        lblErrorTrigger.IsVisible = false;
        lblErrorFrequency.IsVisible = false;
        lblErrorActivity.IsVisible = false;
        lblErrorvolScarp.IsVisible = false;
        lblErrorminScarp.IsVisible = false;
    }

    /*Pick up value for image checkboxes*/
    private void PickActivity_Clicked(object sender, EventArgs e)
    {
        // The tap parameter is a position "0" to "2", and the glossary id at that position is
        // stored. Example: parameter "1" checks the second image and stores
        // ds_activity.options[1].id.
        var parameter = ((TappedEventArgs)e).Parameter;
        SetUpPickActivity(parameter);
        CheckedActivity = GlossaryData.ds_activity.options[Convert.ToInt32(parameter)].id;
    }

    /// <summary>
    /// Compares the text of _param, so both the string tap parameter and the int index from
    /// FindIndex work. Any other value unchecks all three images.
    /// </summary>
    void SetUpPickActivity(object _param)
    {
        activitiImage1.Source = _param.ToString().Equals("0") ? "ls_ok_checked.png" : "ls_ok_unchecked.png";
        activitiImage2.Source = _param.ToString().Equals("1") ? "ls_ok_checked.png" : "ls_ok_unchecked.png";
        activitiImage3.Source = _param.ToString().Equals("2") ? "ls_ok_checked.png" : "ls_ok_unchecked.png";
    }

    private void PickFrq_Clicked(object sender, EventArgs e)
    {
        var parameter = ((TappedEventArgs)e).Parameter;
        SetUpPickFrq(parameter);
        // Converts the tapped position to the glossary id in the same way as PickActivity_Clicked.
        CheckedFrequency = GlossaryData.ds_freq.options[Convert.ToInt32(parameter)].id;
    }

    void SetUpPickFrq(object _param)
    {
        frqImage1.Source = _param.ToString().Equals("0") ? "ls_ok_checked.png" : "ls_ok_unchecked.png";
        frqImage2.Source = _param.ToString().Equals("1") ? "ls_ok_checked.png" : "ls_ok_unchecked.png";
        frqImage3.Source = _param.ToString().Equals("2") ? "ls_ok_checked.png" : "ls_ok_unchecked.png";
    }

    /// <summary>
    /// Clearing the height when the scarp is hidden means MainScarpHeight is saved as null instead
    /// of a hidden old value.
    /// </summary>
    private void swLSscarp_HandlerChanged(object sender, EventArgs e)
    {
        stackScarp.IsVisible = swLSscarp.IsToggled;
        if (!swLSscarp.IsToggled)
            eLSminScarp.Text = null;                // reset value to nil
    }

    /// <summary>
    /// Texts come from the glossary by fixed index. The trigger checkboxes get the glossary ids as
    /// ClassId, and these ids are the values stored in LandslideTrigger.
    /// </summary>
    private void SetUpLabels()
    {
        lblLSdimensions.Text = GlossaryData.d_quantit_processes.options[4].term; //"Dimensions";
        lblLSlength.Text = GlossaryData.d_quantit_processes.options[5].term; //"Length (m)";
        lblLSwidth.Text = GlossaryData.d_quantit_processes.options[6].term; //"Width (m)";
        lblLSdepth.Text = GlossaryData.d_quantit_processes.options[7].term; //"Depth (m)";
        lblLSscarp.Text = GlossaryData.d_quantit_processes.options[8].term; //"Visible scarp";
        lblLSminScarp.Text = GlossaryData.d_quantit_processes.options[9].term; //"Main scarp height (m)";
        lblLSarea.Text = GlossaryData.d_quantit_processes.options[10].term; //"Area (m²)";
        lblLSvolScarp.Text = GlossaryData.d_quantit_processes.options[11].term; //"Volume (m³)";
        lblLSAppDateR.Text = GlossaryData.d_quantit_traf_infra.options[20].term; //"Remedial works done and date";
        lblLSAppDateEUR.Text = GlossaryData.d_quantit_traf_infra.options[21].term; //"Remedial works cost";
        lblLSfrequency.Text = GlossaryData.frequency; //"Frequency";
        rbtnLSfrequency1.Text = GlossaryData.ds_freq.options[0].term;
        rbtnLSfrequency2.Text = GlossaryData.ds_freq.options[1].term;
        rbtnLSfrequency3.Text = GlossaryData.ds_freq.options[2].term;
        lblLStrigger.Text = GlossaryData.landliside_trigger;
        lblLStrigger1.Text = GlossaryData.dm_trig_lslide.options[0].term;
        cbLStrigger1.ClassId = GlossaryData.dm_trig_lslide.options[0].id.ToString();
        lblLStrigger2.Text = GlossaryData.dm_trig_lslide.options[1].term;
        cbLStrigger2.ClassId = GlossaryData.dm_trig_lslide.options[1].id.ToString();
        lblLStrigger3.Text = GlossaryData.dm_trig_lslide.options[2].term;
        cbLStrigger3.ClassId = GlossaryData.dm_trig_lslide.options[2].id.ToString();
        lblLStrigger4.Text = GlossaryData.dm_trig_lslide.options[3].term;
        cbLStrigger4.ClassId = GlossaryData.dm_trig_lslide.options[3].id.ToString();
        lblLStrigger5.Text = GlossaryData.dm_trig_lslide.options[4].term;
        cbLStrigger5.ClassId = GlossaryData.dm_trig_lslide.options[4].id.ToString();
        lblLSactivity.Text = GlossaryData.activity; //"Activity";
        rbtnLSactive.Text = GlossaryData.ds_activity.options[0].term; //"Active";
        rbtnLSdormhistoric.Text = GlossaryData.ds_activity.options[1].term; //"Dormant / Historic";
        rbtnLSsuspremed.Text = GlossaryData.ds_activity.options[2].term; //"Suspended / Remedied";
        btnUpdate.Text = GlossaryData.btns.options[17].term; //"Update";
        // Every required numeric field shares the same error text.
        lblErrorLength.Text = GlossaryData.lbls.options[17].term;
        lblErrorWidth.Text = GlossaryData.lbls.options[17].term;
        lblErrorArea.Text = GlossaryData.lbls.options[17].term;
        lblErrorvolScarp.Text = GlossaryData.lbls.options[17].term;
        lblErrorminScarp.Text = GlossaryData.lbls.options[17].term;
        lblErrorTrigger.Text = GlossaryData.lbls.options[18].term;
        lblErrorFrequency.Text = GlossaryData.lbls.options[19].term;
        lblErrorActivity.Text = GlossaryData.lbls.options[19].term;
    }

    /// <summary>
    /// Validates in the same way as the add path, then saves to the database instead of the
    /// in-memory list.
    /// </summary>
    private async void UpdateLandslide_Clicked(object sender, EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            EditLandslideToObject();
            await Navigation.PopAsync();
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }
    }

    //Update the stored landslide with the form values
    private void EditLandslideToObject()
    {
        // Loads the stored record by LSGuid and overwrites its fields from the form, so fields
        // this page does not show keep their stored values.
        Landslide landslide = DbService.GetLandslide(LSGuid!.Value);
        landslide.Length = Convert.ToDouble(eLSlength.Text);
        landslide.Width = Convert.ToDouble(eLSwidth.Text);
        landslide.Depth = string.IsNullOrEmpty(eLSdepth.Text) ? null : Convert.ToDouble(eLSdepth.Text);
        landslide.Area = Convert.ToDouble(eLSarea.Text);
        landslide.VisibleScarp = swLSscarp.IsToggled;
        landslide.MainScarpHeight = string.IsNullOrEmpty(eLSminScarp.Text) ? null : Convert.ToDouble(eLSminScarp.Text);
        landslide.Volume = string.IsNullOrEmpty(eLSvolScarp.Text) ? null : Convert.ToDouble(eLSvolScarp.Text);
        landslide.Frequency = CheckedFrequency;
        landslide.Activity = CheckedActivity;
        landslide.RemedDate = eLSAppDateR.Text;
        landslide.RemedCost = string.IsNullOrEmpty(eLSAppDateEUR.Text) ? null : Convert.ToInt32(Convert.ToDouble(eLSAppDateEUR.Text));
        // Comma seperated values for multiple triggers
        string tlist = string.Empty;
        if (cbLStrigger1.IsChecked) tlist += cbLStrigger1.ClassId + ",";
        if (cbLStrigger2.IsChecked) tlist += cbLStrigger2.ClassId + ",";
        if (cbLStrigger3.IsChecked) tlist += cbLStrigger3.ClassId + ",";
        if (cbLStrigger4.IsChecked) tlist += cbLStrigger4.ClassId + ",";
        if (cbLStrigger5.IsChecked) tlist += cbLStrigger5.ClassId + ",";
        // Builds the trigger list in the same form as AddLandslideToObject, for example "1,3".
        landslide.LandslideTrigger = tlist.Length > 0 ? tlist.Remove(tlist.Length - 1, 1) : tlist;

        if (LSGuid.HasValue)
        {
            // The id is set again from LSGuid before the record is saved.
            landslide.Landslide_uuid = LSGuid.Value;
            DbService.UpdateLandslide(landslide);
        }
    }
}
