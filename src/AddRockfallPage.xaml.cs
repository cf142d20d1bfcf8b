/*
 * Drives a form page that captures one rockfall record. Labels and checkbox ids come from the
 * glossary, the user picks a frequency and an activity by tapping images and ticks one or more
 * triggers, and the validated values become a Model.Rockfall. In add mode the record goes into the
 * in-memory observation's RockfallList, replacing any entry with the same uuid; in edit mode it is
 * read from and written back through DbService. The static fields CheckedFrequency,
 * CheckedActivity and RFGuid hold the form's selection state, and the constructor resets them
 * before loading any existing record.
 */
namespace CalleTia;

public partial class AddRockfallPage : ContentPage
{
	/// <summary>
	/// Glossary id of the selected frequency option, not its position; 0 means nothing picked and
	/// fails RequiredFields.
	/// </summary>
	public static int CheckedFrequency;
    public static int CheckedActivity;

    /// <summary>
    /// Uuid of the rockfall being edited or last saved; null means the next save creates a new
    /// uuid. Being static, it is shared by every instance of this page.
    /// </summary>
    public static Guid? RFGuid;
    /// <summary>
    /// Guards GoNext_Clicked against repeated taps; it is cleared only when validation fails or the
    /// page appears again.
    /// </summary>
    private static bool IsBusy;
	/// <summary>
	/// Alert texts are read once per page instance from fixed positions in the glossary label and
	/// button lists.
	/// </summary>
	private readonly string _requiredfields = Configuration.ConfigParam.GlossaryData.lbls.options[37].term; //"Required Fields";
    private readonly string _requiredfieldsmissing = Configuration.ConfigParam.GlossaryData.lbls.options[38].term; //"You must fill all required fields";
    private readonly string _btnok = Configuration.ConfigParam.GlossaryData.btns.options[24].term; //"Ok";

    /// <param name="isEditForm">flag for send if Commands need edit ot addition</param>
    public AddRockfallPage(object hguid = null, bool isEditForm = false)
	{
		InitializeComponent();
		SetUpLabels();

		// Edit mode shows the Update button group; add mode shows the add/next group.
		AddCommands.IsVisible = !isEditForm;
		EditCommands.IsVisible = isEditForm;

		//Restart Formulaire
		CheckedFrequency = 0;
        CheckedActivity = 0;
        RFGuid = null;
		// SetUpFieldsForEdit overwrites the just-cleared selection state from the stored record,
		// and RFGuid is assigned after the fields are filled.
		if (hguid != null)
		{
			SetUpFieldsForEdit(hguid, isEditForm);
			RFGuid = (Guid)hguid;
		}

        Title = Configuration.ConfigParam.GlossaryData.lbls.options[4].term; // "New Rockfall";
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        IsBusy = false;
    }

    //Fill Rockfall Model (adding if New or Update if it is Edition)
    private void AddRockfallToObject()
	{
		// Numbers are parsed with float.Parse under the current culture; Runout is required by
		// RequiredFields, and the optional fields become null when empty.
		Model.Rockfall _obj = new Model.Rockfall
		{
			Runout = float.Parse(this.eRFrunout.Text),
			ReleaseHeight = string.IsNullOrEmpty(this.eRFreleaseheight.Text) ? null : float.Parse(this.eRFreleaseheight.Text),
			BlockVolume = string.IsNullOrEmpty(this.eRFblockvolume.Text) ? null : float.Parse(this.eRFblockvolume.Text),

			Frequency = CheckedFrequency
		};

		// Builds a comma-separated list of the ClassIds of ticked boxes in checkbox order. For
		// example, boxes 1 and 4 with ids 3 and 7 give "3,7,", and the trailing comma is then
		// trimmed to "3,7".
		string _temp = string.Empty;
		if (cbRFtrigger1.IsChecked)
			_temp += cbRFtrigger1.ClassId + ",";
		if (cbRFtrigger2.IsChecked)
			_temp += cbRFtrigger2.ClassId + ",";
		if (cbRFtrigger3.IsChecked)
			_temp += cbRFtrigger3.ClassId + ",";
		if (cbRFtrigger4.IsChecked)
			_temp += cbRFtrigger4.ClassId + ",";
		if (cbRFtrigger5.IsChecked)
			_temp += cbRFtrigger5.ClassId + ",";
		if (cbRFtrigger6.IsChecked)
			_temp += cbRFtrigger6.ClassId + ",";

		_obj.RockfallTrigger = _temp.Length > 0 ? _temp.Remove(_temp.Length - 1, 1) : _temp; //Elimina l' utlima virgola

		_obj.Activity = CheckedActivity;
		_obj.RemedDate = this.eRFAppDateR.Text;
		// The cost is parsed as double and then converted to int, rounding to the nearest integer
		// with ties going to the even value, so "12.6" stores 13 and "12.5" stores 12.
		_obj.RemedCost = string.IsNullOrEmpty(this.eRFAppDateEUR.Text) ? null : Convert.ToInt32(Convert.ToDouble(this.eRFAppDateEUR.Text));
        
		if (RFGuid == null)
		{
			_obj.Rockfall_uuid = Guid.NewGuid();
		}
		else //IS NOT NEW. EXIT FROM UPDATE.
		{
			// The old entry with this uuid is removed and the new object takes the same uuid, so
			// the list keeps one entry per uuid.
			Model.Rockfall? _deleteobj = Configuration.ConfigParam.NewObservationObject.RockfallList.Where(f => f.Rockfall_uuid == RFGuid).FirstOrDefault();
			Configuration.ConfigParam.NewObservationObject.RockfallList.Remove(_deleteobj);			
			_obj.Rockfall_uuid = (Guid)RFGuid;
		}	
	    
		Configuration.ConfigParam.NewObservationObject.RockfallList.Add(_obj);		
		// Keeping the uuid means a second save from the same page replaces this entry instead of
		// adding another.
		RFGuid = _obj.Rockfall_uuid;
	}

	//Load the values if it's an edition
	private void SetUpFieldsForEdit(object hguid, bool isEditForm)
	{
		// The caller passes a Guid boxed as object; any other type throws here.
		Guid _guid = (Guid)hguid;

        Model.Rockfall? _query;

        // Edit mode reads the persisted record from the database; add mode looks up the unsaved
        // record in the current observation.
        if (isEditForm)
		{
			_query = Services.DbService.GetRockfall(_guid);
        }
		else
		{
			_query = Configuration.ConfigParam.NewObservationObject.RockfallList.Where(r => r.Rockfall_uuid == _guid).FirstOrDefault();
		}

		this.eRFrunout.Text = _query.Runout.ToString();
		// A null nullable float gives an empty string from ToString, so the entry is left empty.
		this.eRFreleaseheight.Text = string.IsNullOrEmpty(_query.ReleaseHeight.ToString()) ? null : _query.ReleaseHeight.ToString();
		this.eRFblockvolume.Text = string.IsNullOrEmpty(_query.BlockVolume.ToString()) ? null : _query.BlockVolume.ToString();

		CheckedFrequency = _query.Frequency;
		// The stored value is a glossary id. FindIndex turns it into the option's position (0 to
		// 2), which is what SetUpPickFrq compares against; an unknown id gives -1.
		SetUpPickFrq(Configuration.ConfigParam.GlossaryData.ds_freq.options.FindIndex(o => o.id == Convert.ToInt32(CheckedFrequency)));

		CheckedActivity = _query.Activity;
		SetUpPickActivity(Configuration.ConfigParam.GlossaryData.ds_activity.options.FindIndex(o => o.id == Convert.ToInt32(CheckedActivity)));

		// Splits the stored id list and ticks each checkbox whose ClassId matches. SetUpLabels
		// must already have set the ClassIds, which the constructor does before this call.
		string[] _triggers = _query.RockfallTrigger.Split(',');
		foreach (string _trigger in _triggers)
		{
			if (cbRFtrigger1.ClassId == _trigger)
				cbRFtrigger1.IsChecked = true;
			if (cbRFtrigger2.ClassId == _trigger)
				cbRFtrigger2.IsChecked = true;
			if (cbRFtrigger3.ClassId == _trigger)
				cbRFtrigger3.IsChecked = true;
			if (cbRFtrigger4.ClassId == _trigger)
				cbRFtrigger4.IsChecked = true;
			if (cbRFtrigger5.ClassId == _trigger)
				cbRFtrigger5.IsChecked = true;
			if (cbRFtrigger6.ClassId == _trigger)
				cbRFtrigger6.IsChecked = true;
		}

		this.eRFAppDateR.Text = _query.RemedDate;
		this.eRFAppDateEUR.Text = string.IsNullOrEmpty(_query.RemedCost.ToString()) ? null : _query.RemedCost.ToString();
	}

	private async void GoToObservation_Clicked(object sender, EventArgs e)
	{
		await Navigation.PopAsync();
	}

	/// <summary>
	/// Validates, saves into the in-memory list and returns to the previous page; on failure the
	/// error labels stay visible and an alert is shown.
	/// </summary>
	private async void GoToNewHazard_Clicked(object sender, EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            AddRockfallToObject();
            await Navigation.PopAsync();
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }
    }
	/// <summary>
	/// Saves the same way as GoToNewHazard_Clicked but moves forward to a new AddTrafficPage.
	/// IsBusy stays true after a successful push, blocking further taps until OnAppearing clears it
	/// when the user comes back.
	/// </summary>
	private async void GoNext_Clicked(object sender, EventArgs e)
	{
        if (!IsBusy)
        {
            IsBusy = true;

            resetErrorMessages();
            if (RequiredFields())
            {
                AddRockfallToObject();
                
                await Navigation.PushAsync(new AddTrafficPage(null, false)); 
            }
            else
            {
                await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Moves on without validating or saving anything.
    /// </summary>
    private async void Skip_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new AddTrafficPage(null, false));
    }

    /// <summary>
    /// Checks every rule instead of stopping at the first failure, so all relevant error labels
    /// show together. It expects resetErrorMessages to have hidden them first.
    /// </summary>
    private bool RequiredFields()
    {
        bool _ok = true;

        if (string.IsNullOrEmpty(this.eRFrunout.Text))
        {
            lblErrorRunout.IsVisible = true;
            _ok = false;
        }

        if (!cbRFtrigger1.IsChecked && !cbRFtrigger2.IsChecked && !cbRFtrigger3.IsChecked && !cbRFtrigger4.IsChecked && !cbRFtrigger5.IsChecked && !cbRFtrigger6.IsChecked)
        {
            lblErrorTrigger.IsVisible = true;
            _ok = false;
        }

        if (CheckedFrequency == 0)
        {
            lblErrorFrequency.IsVisible = true;
            _ok = false;
        }

        if (CheckedActivity == 0)
        {
            lblErrorActivity.IsVisible = true;
            _ok = false;
        }

        return _ok;
    }

    private void resetErrorMessages()
    {
        lblErrorRunout.IsVisible = false;
        lblErrorTrigger.IsVisible = false;
        lblErrorFrequency.IsVisible = false;
        lblErrorActivity.IsVisible = false;
    }

    private void PickFrq_Clicked(object sender, TappedEventArgs e)
	{
		var param = e.Parameter;
		SetUpPickFrq(param);
		// The tap parameter is the option's position. The images use the position, while the
		// stored value is the option's id; for example, parameter "1" highlights the second image
		// and stores options[1].id.
		CheckedFrequency = Configuration.ConfigParam.GlossaryData.ds_freq.options[Convert.ToInt32(param)].id;
	}

	private void SetUpPickFrq(object _param)
	{
		// Only the image whose position matches is shown checked; any other value, such as -1,
		// leaves all three unchecked.
		frqImage1.Source = _param.ToString().Equals("0") ? "rf_ok_checked.png" : "ls_ok_unchecked.png";
		frqImage2.Source = _param.ToString().Equals("1") ? "rf_ok_checked.png" : "ls_ok_unchecked.png";
		frqImage3.Source = _param.ToString().Equals("2") ? "rf_ok_checked.png" : "ls_ok_unchecked.png";
	}

	private void PickActivity_Clicked(object sender, TappedEventArgs e)
	{
		var param = e.Parameter;
		SetUpPickActivity(param);
		CheckedActivity = Configuration.ConfigParam.GlossaryData.ds_activity.options[Convert.ToInt32(param)].id;
	}

	/// <summary>
	/// Works the same way as SetUpPickFrq, for the three activity images.
	/// </summary>
	private void SetUpPickActivity(object _param)
	{
		activitiImage1.Source = _param.ToString().Equals("0") ? "rf_ok_checked.png" : "ls_ok_unchecked.png";
		activitiImage2.Source = _param.ToString().Equals("1") ? "rf_ok_checked.png" : "ls_ok_unchecked.png";
		activitiImage3.Source = _param.ToString().Equals("2") ? "rf_ok_checked.png" : "ls_ok_unchecked.png";
	}

    private void SetUpLabels()
    {
        // Each text and checkbox id is taken from a fixed index in the loaded glossary, so those
        // lists must be at least long enough for the highest index used.
        lblRFdimensions.Text = Configuration.ConfigParam.GlossaryData.d_quantit_processes.options[4].term; //"Block Dimension";
        lblRFrunout.Text = Configuration.ConfigParam.GlossaryData.d_quantit_processes.options[13].term; // "Runout distance (m)";
        lblRFreleaseheight.Text = Configuration.ConfigParam.GlossaryData.d_quantit_processes.options[14].term; // "Release height (m)";
        lblRFblockvolume.Text = Configuration.ConfigParam.GlossaryData.d_quantit_processes.options[15].term; // "Block volume (m³)";
        lblRFAppDateR.Text = Configuration.ConfigParam.GlossaryData.d_quantit_traf_infra.options[17].term; // "Last Remediation application date";
        lblRFAppDateEUR.Text = Configuration.ConfigParam.GlossaryData.d_quantit_traf_infra.options[18].term; // "Next Remediation application date";
        lblRFfrequency.Text = Configuration.ConfigParam.GlossaryData.frequency; //"Frequency";
        rbtnRFfrequency1.Text = Configuration.ConfigParam.GlossaryData.ds_freq.options[0].term; //"Single event";
        rbtnRFfrequency2.Text = Configuration.ConfigParam.GlossaryData.ds_freq.options[1].term; //"Isolated Block Falls";
        rbtnRFfrequency3.Text = Configuration.ConfigParam.GlossaryData.ds_freq.options[2].term; //"Major Rockfall Event";
        lblRFtrigger.Text = Configuration.ConfigParam.GlossaryData.rockfall_trigger;
        lblRFtrigger1.Text = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[0].term; //"Freeze/thaw";
        // The ClassId carries the trigger's glossary id, which is what gets saved and later
        // matched when editing.
        cbRFtrigger1.ClassId = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[0].id.ToString();
        lblRFtrigger2.Text = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[1].term; //"Hydration/dehydration";
        cbRFtrigger2.ClassId = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[1].id.ToString();
        lblRFtrigger3.Text = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[2].term; //"Erosion/undercutting";
        cbRFtrigger3.ClassId = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[2].id.ToString();
        lblRFtrigger4.Text = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[3].term; //"Water action";
        cbRFtrigger4.ClassId = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[3].id.ToString();
        lblRFtrigger5.Text = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[4].term; //"Earthquake";
        cbRFtrigger5.ClassId = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[4].id.ToString();
        lblRFtrigger6.Text = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[5].term; //"Vegetation growth";
        cbRFtrigger6.ClassId = Configuration.ConfigParam.GlossaryData.dm_trig_rfall.options[5].id.ToString();
        lblRFactivity.Text = Configuration.ConfigParam.GlossaryData.activity;
        rbtnRFactive.Text = Configuration.ConfigParam.GlossaryData.ds_activity.options[0].term; //"Active";
        rbtnRFdormhistoric.Text = Configuration.ConfigParam.GlossaryData.ds_activity.options[1].term; //"Dormant / Historic";
        rbtnRFsuspremed.Text = Configuration.ConfigParam.GlossaryData.ds_activity.options[2].term; //"Suspended / Remedied";
        btnUpdate.Text = Configuration.ConfigParam.GlossaryData.btns.options[17].term; //"Update";

        lblErrorRunout.Text = Configuration.ConfigParam.GlossaryData.lbls.options[17].term; //"Error message 1";
        lblErrorTrigger.Text = Configuration.ConfigParam.GlossaryData.lbls.options[18].term;
        lblErrorFrequency.Text = Configuration.ConfigParam.GlossaryData.lbls.options[19].term; //"Error message 1";
        lblErrorActivity.Text = Configuration.ConfigParam.GlossaryData.lbls.options[19].term; //"Error message 1";
    }

    /// <summary>
    /// Same flow as GoToNewHazard_Clicked, except the record is written to the database instead of
    /// the in-memory list.
    /// </summary>
    private async void UpdateRockfall_Clicked(object sender, EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            EditRockfallToObject();
            await Navigation.PopAsync();
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }        
    }

    //Update the stored Rockfall with the form values
    private async void EditRockfallToObject()
    {
        // Re-reads the record from the database by RFGuid, overwrites its fields from the form and
        // writes it back. RFGuid must be set, which it is when the page is opened with a uuid.
        Model.Rockfall? _obj = Services.DbService.GetRockfall((Guid)RFGuid);

        _obj.Runout = float.Parse(this.eRFrunout.Text);
        _obj.ReleaseHeight = string.IsNullOrEmpty(this.eRFreleaseheight.Text) ? null : float.Parse(this.eRFreleaseheight.Text);
        _obj.BlockVolume = string.IsNullOrEmpty(this.eRFblockvolume.Text) ? null : float.Parse(this.eRFblockvolume.Text);

        _obj.Frequency = CheckedFrequency;

        // Same trigger serialisation as in AddRockfallToObject, so stored lists have one format in
        // both modes.
        string _temp = string.Empty;
        if (cbRFtrigger1.IsChecked)
            _temp += cbRFtrigger1.ClassId + ",";
        if (cbRFtrigger2.IsChecked)
            _temp += cbRFtrigger2.ClassId + ",";
        if (cbRFtrigger3.IsChecked)
            _temp += cbRFtrigger3.ClassId + ",";
        if (cbRFtrigger4.IsChecked)
            _temp += cbRFtrigger4.ClassId + ",";
        if (cbRFtrigger5.IsChecked)
            _temp += cbRFtrigger5.ClassId + ",";
        if (cbRFtrigger6.IsChecked)
            _temp += cbRFtrigger6.ClassId + ",";

        _obj.RockfallTrigger = _temp.Length > 0 ? _temp.Remove(_temp.Length - 1, 1) : _temp; //Elimina l' utlima virgola

        _obj.Activity = CheckedActivity;
        _obj.RemedDate = this.eRFAppDateR.Text;
        _obj.RemedCost = string.IsNullOrEmpty(this.eRFAppDateEUR.Text) ? null : Convert.ToInt32(Convert.ToDouble(this.eRFAppDateEUR.Text));

        if (RFGuid != null)
        {            
            _obj.Rockfall_uuid = (Guid)RFGuid;
            Services.DbService.UpdateRockfall(_obj);
        }
    }

    public async void TakePhoto(object sender, EventArgs e)
    {
        if (MediaPicker.Default.IsCaptureSupported)
        {
            FileResult photo = await MediaPicker.Default.CapturePhotoAsync();
            // A cancelled capture yields null and nothing is stored. Otherwise the photo is copied
            // into the app cache directory under its own file name, and that path is added to
            // ImagesPaths.
            if (photo != null)
            {
                // save the file into local storage
                string localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
                using (Stream sourceStream = await photo.OpenReadAsync())
                using (FileStream localFileStream = File.OpenWrite(localFilePath))
                {
                    await sourceStream.CopyToAsync(localFileStream);
                    Configuration.ConfigParam.ImagesPaths.Add(localFilePath);
                }
            }
        }
    }
}
