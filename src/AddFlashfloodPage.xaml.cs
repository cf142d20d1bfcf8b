/*
 * A .NET MAUI page that collects one flash flood record: four measurements, a frequency, an
 * activity status, up to three triggers, and an optional install date and cost. The constructor
 * fills the labels from the glossary, resets the static selection state and, when given a guid,
 * prefills the fields. In add mode, a valid save puts the record into
 * ConfigParam.NewObservationObject.FlashfloodList. In edit mode, the record is loaded and written
 * back through DbService. Every save handler clears the error labels, runs RequiredFields and
 * writes only when it passes.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using System;
using System.IO;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;


namespace CalleTia;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddFlashfloodPage : ContentPage
{
    /// <summary>
    /// Holds the id (not the list index) of the chosen ds_freq option; 0 means nothing is picked
    /// yet, which RequiredFields rejects. Being static, it is shared by every instance of this
    /// page, so the constructor resets it.
    /// </summary>
    public static int CheckedFrequency = 0;

    public static int CheckedActivity = 0;

    /// <summary>
    /// Uuid of the record being edited. It stays null for a new record until the first save, which
    /// sets it so that later saves replace that entry.
    /// </summary>
    public static Guid? FFLGuid;

    /// <summary>
    /// Static guard against a double tap on Next: set in GoNext_Clicked and cleared only on a
    /// failed validation or when a page of this type appears again.
    /// </summary>
    private static bool IsBusy = false;

    /// <summary>
    /// Alert texts read from the glossary by fixed index when the page is built.
    /// </summary>
    private string _requiredfields = ConfigParam.GlossaryData.lbls.options[37].term;
    private string _requiredfieldsmissing = ConfigParam.GlossaryData.lbls.options[38].term;
    private string _btnok = ConfigParam.GlossaryData.btns.options[24].term;

    public AddFlashfloodPage(object hguid = null, bool isEditForm = false)
    {
        InitializeComponent();

        // Must run before SetUpFieldsForEdit, because it assigns the trigger checkboxes' ClassIds
        // that the stored trigger string is matched against.
        SetUpLabels();
        AddCommands.IsVisible = !isEditForm;
        EditCommands.IsVisible = isEditForm;
        CheckedFrequency = 0 ;
        CheckedActivity = 0;
        FFLGuid = null;
        if (hguid != null)
        {
            SetUpFieldsForEdit(hguid, isEditForm);
            // When the page is not in edit mode, a guid passed here reopens a draft entry from
            // FlashfloodList, and AddFlashfloodToObject later swaps that entry out.
            FFLGuid = (Guid)hguid;
        }

        Title = CalleTia.Configuration.ConfigParam.GlossaryData.lbls.options[6].term;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        IsBusy = false;
    }

    private void AddFlashfloodToObject()
    {
        Flashflood fflood = new Flashflood()
        {
            Width = Convert.ToDouble(eFFwidth.Text),
            Runout = Convert.ToDouble(eFFrunout.Text),
            LevelAboveNormal = Convert.ToDouble(eFFlvlabovenormal.Text),
            LevelAboveRoad = Convert.ToDouble(eFFlvlabovebelowroad.Text),
            frequency = CheckedFrequency,
            FlashfloodTrigger = String.Empty,
            ProStatus = CheckedActivity,
            InstallDate = eFFAppDateR.Text,
            InstallCost = !string.IsNullOrEmpty(eFFAppDateEUR.Text) ? Convert.ToInt32(Convert.ToDouble(eFFAppDateEUR.Text)) : null,
        };

        // Joins the ClassIds of the checked boxes with commas. For example, with ids 1 and 3
        // checked, this builds "1,3," and the trailing comma is removed to give "1,3".
        string aLl = String.Empty;
        if (cbFFtrigger1.IsChecked)
        {
            aLl += cbFFtrigger1.ClassId + ",";
        }
        if (cbFFtrigger2.IsChecked)
        {
            aLl += cbFFtrigger2.ClassId + ",";
        }
        if (cbFFtrigger3.IsChecked)
        {
            aLl += cbFFtrigger3.ClassId + ",";
        }
        fflood.FlashfloodTrigger = aLl.Length > 0 ? aLl.Remove(aLl.Length - 1, 1) : aLl;


        if (!FFLGuid.HasValue)
        {
            fflood.FFlood_uuid = Guid.NewGuid();
        }
        else
        {
            // Re-saving the same draft removes the old entry and appends the new one with the same
            // uuid, so the list holds one record per uuid and the edited record moves to the end.
            var ToBeRemoved = ConfigParam.NewObservationObject.FlashfloodList.FirstOrDefault(f => f.FFlood_uuid == FFLGuid);
            ConfigParam.NewObservationObject.FlashfloodList.Remove(ToBeRemoved);
            fflood.FFlood_uuid = FFLGuid.Value;
        }
        ConfigParam.NewObservationObject.FlashfloodList.Add(fflood);
        // Storing the uuid makes a second save from this page, for example after returning from
        // AddTrafficPage, replace this entry instead of adding a duplicate.
        FFLGuid = fflood.FFlood_uuid;
    }

    private void SetUpFieldsForEdit(object hguid, bool isEditForm)
    {

        // In edit mode, the record comes from DbService. Otherwise, it comes from the draft list
        // by uuid.
        Guid _guid = (Guid)hguid;
        Flashflood fflood = new Flashflood();
        if (isEditForm)
        {
            fflood = DbService.GetFlashflood(_guid);
        }
        else
        {
            fflood = ConfigParam.NewObservationObject.FlashfloodList.Where(r => r.FFlood_uuid == _guid).FirstOrDefault();
        }

        eFFwidth.Text = fflood.Width.ToString();
        eFFrunout.Text = fflood.Runout.ToString();
        eFFlvlabovenormal.Text = fflood.LevelAboveNormal.ToString();
        eFFlvlabovebelowroad.Text = fflood.LevelAboveRoad.ToString();

        CheckedFrequency = fflood.frequency;
        // Turns the stored option id back into its list index to highlight the matching image. If
        // FindIndex finds no match, it returns -1, which equals none of "0", "1" or "2", so every
        // image shows as unchecked.
        SetUpPickFrq(ConfigParam.GlossaryData.ds_freq.options.FindIndex(o => o.id == Convert.ToInt32(CheckedFrequency)));
        CheckedActivity = fflood.ProStatus;
        SetUpPickActivity(ConfigParam.GlossaryData.ds_pro_status.options.FindIndex(o => o.id == Convert.ToInt32(CheckedActivity)));

        // Each id in the comma-separated string ticks the checkbox whose ClassId equals it. An
        // empty trigger string splits into one empty entry, which matches no checkbox.
        string[] ids = fflood.FlashfloodTrigger.Split(',');
        foreach (string cbid in ids)
        {
            if (cbFFtrigger1.ClassId == cbid)
            {
                cbFFtrigger1.IsChecked = true;
            }
            if (cbFFtrigger2.ClassId == cbid)
            {
                cbFFtrigger2.IsChecked = true;
            }
            if (cbFFtrigger3.ClassId == cbid)
            {
                cbFFtrigger3.IsChecked = true;
            }
        }
        eFFAppDateR.Text = fflood.InstallDate;
        // A null InstallCost prints as an empty string, so the entry is set to null rather than to
        // empty text.
        eFFAppDateEUR.Text = string.IsNullOrEmpty(fflood.InstallCost.ToString()) ? null : fflood.InstallCost.ToString();
    }

    private async void GoToObservation_Clicked(object sender, EventArgs e)
    {
        // Leaves without validating or saving anything.
        await Navigation.PopAsync();
    }

    private async void GoToNewHazard_Clicked(object sender, EventArgs e)
    {
        // Error labels from an earlier attempt are hidden first, so that only the current failures
        // show.
        resetErrorMessages();
        if (RequiredFields())
        {
            AddFlashfloodToObject();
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
            // IsBusy stays true after a successful push and is cleared in OnAppearing when this
            // page shows again. Any further taps before then do nothing.
            IsBusy = true;
            resetErrorMessages();
            if (RequiredFields())
            {
                AddFlashfloodToObject();
                await Navigation.PushAsync(new AddTrafficPage());
            }
            else
            {
                await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
                IsBusy = false;
            }
        }
    }
    private async void Skip_Clicked(object sender, EventArgs e)
    {
        // Moves on without validating or saving the flash flood fields.
        await Navigation.PushAsync(new AddTrafficPage());
    }

    /// <summary>
    /// Checks every field without stopping at the first failure, so all the missing items show
    /// their error labels at once. Frequency and activity count as missing while their ids are 0.
    /// </summary>
    private bool RequiredFields()
    {
        bool alright = true;
        if (string.IsNullOrEmpty(eFFwidth.Text) )
        {
            lblErrorWidth.IsVisible = true;
            alright = false;
        }
        if (string.IsNullOrEmpty(eFFrunout.Text) )
        {
            lblErrorRunout.IsVisible = true;
            alright = false;
        }
        if (string.IsNullOrEmpty(eFFlvlabovenormal.Text) )
        {
            lblErrorLvlAboveNormal.IsVisible = true;
            alright = false;
        }
        if (string.IsNullOrEmpty(eFFlvlabovebelowroad.Text) )
        {
            lblErrorLvlAboveBelowRoad.IsVisible = true;
            alright = false;
        }
        if (!cbFFtrigger1.IsChecked && !cbFFtrigger2.IsChecked && !cbFFtrigger3.IsChecked) 
        {
            lblErrorTrigger.IsVisible = true;
            alright = false;
        }
        if (CheckedFrequency==0)
        {
            lblErrorFrequency.IsVisible = true;
            alright = false;
        }
        if (CheckedActivity == 0)
        {
            lblErrorActivity.IsVisible = true;
            alright = false;
        }
        return alright;
    }

    private void resetErrorMessages()
    {
        lblErrorRunout.IsVisible = false;
        lblErrorWidth.IsVisible = false;
        lblErrorLvlAboveNormal.IsVisible = false;
        lblErrorLvlAboveBelowRoad.IsVisible = false;
        lblErrorTrigger.IsVisible = false;
        lblErrorFrequency.IsVisible = false;
        lblErrorActivity.IsVisible = false;
    }

    private void PickActivity_Clicked(object sender, EventArgs e)
    {
        // The tap parameter is the option's position (0 to 2). It picks the highlighted image, and
        // the position is then turned into the glossary option id that gets stored.
        var parameter = ((TappedEventArgs)e).Parameter;
        SetUpPickActivity(parameter);
        CheckedActivity = ConfigParam.GlossaryData.ds_pro_status.options[Convert.ToInt32(parameter)].id; 
    }

    private void SetUpPickActivity(object _param)
    {
        // Compares the parameter's string form, so both the int index from SetUpFieldsForEdit and
        // a string tap parameter such as "1" select the same image.
        activitiImage1.Source = _param.ToString().Equals("0") ? "ff_ok_checked.png" : "ls_ok_unchecked.png";
        activitiImage2.Source = _param.ToString().Equals("1") ? "ff_ok_checked.png" : "ls_ok_unchecked.png";
        activitiImage3.Source = _param.ToString().Equals("2") ? "ff_ok_checked.png" : "ls_ok_unchecked.png";
    }

    private void PickFrq_Clicked(object sender, EventArgs e)
    {
        var parameter = ((TappedEventArgs)e).Parameter;
        SetUpPickFrq(parameter);
        CheckedFrequency = ConfigParam.GlossaryData.ds_freq.options[Convert.ToInt32(parameter)].id; 
    }

    private void SetUpPickFrq(object _param)
    {
        frqImage1.Source = _param.ToString().Equals("0") ? "ff_ok_checked.png" : "ls_ok_unchecked.png";
        frqImage2.Source = _param.ToString().Equals("1") ? "ff_ok_checked.png" : "ls_ok_unchecked.png";
        frqImage3.Source = _param.ToString().Equals("2") ? "ff_ok_checked.png" : "ls_ok_unchecked.png";
    }

    private void SetUpLabels()
    {
        // All texts are read from the glossary by fixed position, so these indices must match the
        // glossary's option order.
        lblFFdimensions.Text = ConfigParam.GlossaryData.d_quantit_processes.options[4].term;
        lblFFwidth.Text = ConfigParam.GlossaryData.d_quantit_processes.options[22].term;
        lblFFlvlabovenormal.Text = ConfigParam.GlossaryData.d_quantit_processes.options[19].term;
        lblFFlvlabovebelowroad.Text = ConfigParam.GlossaryData.d_quantit_processes.options[25].term;
        lblFFrunout.Text = ConfigParam.GlossaryData.d_quantit_processes.options[23].term;
        lblFFAppDateR.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[20].term;
        lblFFAppDateEUR.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[21].term;

        lblFFfrequency.Text = ConfigParam.GlossaryData.frequency;
        rbtnFFfrequency1.Text = ConfigParam.GlossaryData.ds_freq.options[0].term;
        rbtnFFfrequency2.Text = ConfigParam.GlossaryData.ds_freq.options[1].term;
        rbtnFFfrequency3.Text = ConfigParam.GlossaryData.ds_freq.options[2].term;

        lblFFtrigger.Text = ConfigParam.GlossaryData.flashflood_trigger;
        lblFFtrigger1.Text = ConfigParam.GlossaryData.dm_trig_fflood.options[0].term;
        // The trigger option id is stored as the checkbox ClassId, and these ids are what the
        // saved trigger string contains.
        cbFFtrigger1.ClassId = ConfigParam.GlossaryData.dm_trig_fflood.options[0].id.ToString();
        lblFFtrigger2.Text = ConfigParam.GlossaryData.dm_trig_fflood.options[1].term;
        cbFFtrigger2.ClassId = ConfigParam.GlossaryData.dm_trig_fflood.options[1].id.ToString();
        lblFFtrigger3.Text = ConfigParam.GlossaryData.dm_trig_fflood.options[2].term;
        cbFFtrigger3.ClassId = ConfigParam.GlossaryData.dm_trig_fflood.options[2].id.ToString();

        lblFFactivity.Text = ConfigParam.GlossaryData.pro_status;
        rbtnProStatus1.Text = ConfigParam.GlossaryData.ds_pro_status.options[0].term;
        rbtnProStatus2.Text = ConfigParam.GlossaryData.ds_pro_status.options[1].term;
        rbtnProStatus3.Text = ConfigParam.GlossaryData.ds_pro_status.options[2].term;
        btnUpdate.Text = ConfigParam.GlossaryData.btns.options[17].term;
        lblErrorRunout.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorWidth.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorLvlAboveNormal.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorLvlAboveBelowRoad.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorTrigger.Text = ConfigParam.GlossaryData.lbls.options[18].term;
        lblErrorFrequency.Text = ConfigParam.GlossaryData.lbls.options[19].term;
        lblErrorActivity.Text = ConfigParam.GlossaryData.lbls.options[19].term;
    }

    private async void UpdateFlashflood_Clicked(object sender, EventArgs e)
    {
        resetErrorMessages();
        if (RequiredFields())
        {
            // This call is not awaited, so the page is popped without waiting for
            // EditFlashfloodToObject to finish.
            EditFlashfloodToObject();
            await Navigation.PopAsync();
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }

    }

    private async void EditFlashfloodToObject()
    {
        // Edit mode reloads the stored record and overwrites its fields, keeping any fields that
        // this page does not show.
        Flashflood fflood = DbService.GetFlashflood(FFLGuid.Value);
        fflood.Width = Convert.ToDouble(eFFwidth.Text);
        fflood.Runout = Convert.ToDouble(eFFrunout.Text);
        fflood.LevelAboveNormal = Convert.ToDouble(eFFlvlabovenormal.Text);
        fflood.LevelAboveRoad = Convert.ToDouble(eFFlvlabovebelowroad.Text);

        fflood.frequency = CheckedFrequency;
        fflood.FlashfloodTrigger = String.Empty;

        // Builds the trigger string in the same comma-joined form as AddFlashfloodToObject, so
        // that SetUpFieldsForEdit can read either one back.
        string aLl = String.Empty;
        if (cbFFtrigger1.IsChecked)
        {
            aLl += cbFFtrigger1.ClassId + ",";
        }
        if (cbFFtrigger2.IsChecked)
        {
            aLl += cbFFtrigger2.ClassId + ",";
        }
        if (cbFFtrigger3.IsChecked)
        {
            aLl += cbFFtrigger3.ClassId + ",";
        }
        fflood.FlashfloodTrigger = aLl.Length > 0 ? aLl.Remove(aLl.Length - 1, 1) : aLl;

        fflood.ProStatus = CheckedActivity;
        fflood.InstallDate = eFFAppDateR.Text;
        fflood.InstallCost = !string.IsNullOrEmpty(eFFAppDateEUR.Text) ? Convert.ToInt32(Convert.ToDouble(eFFAppDateEUR.Text)) : null;


        if (FFLGuid.HasValue)
        {
            fflood.FFlood_uuid = FFLGuid.Value;
            DbService.UpdateFlashflood(fflood);
        }
    }
    /// <summary>
    /// Captures a photo only where the device supports capture. It copies the photo into the app
    /// cache under the photo's own file name and adds that path to ConfigParam.ImagesPaths. If the
    /// capture is cancelled, photo is null and nothing is recorded.
    /// </summary>
    public async void TakePhoto(object sender, EventArgs e)
    {
        if (MediaPicker.Default.IsCaptureSupported)
        {
            FileResult photo = await MediaPicker.Default.CapturePhotoAsync();

            if (photo != null)
            {
                string localFilePath =
                              Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                using Stream sourceStream = await photo.OpenReadAsync();
                using FileStream localFileStream = File.OpenWrite(localFilePath);

                // Both streams are using declarations, so they are disposed when this if block
                // ends, after the copy and the path are recorded.
                await sourceStream.CopyToAsync(localFileStream);
                ConfigParam.ImagesPaths.Add(localFilePath);

            }
        }
       
    }
}
