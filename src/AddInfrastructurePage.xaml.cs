/*
 * Drives a form that records which parts of a road were affected and the repair quantities, for
 * the observation being built in ConfigParam.NewObservationObject or for one loaded by Guid for
 * editing. The constructor sets all label texts and checkbox ClassIds from the glossary first,
 * then fills the controls from saved data. The user then ticks affected elements, picks one of six
 * surface courses and types quantities. On Next, RequiredFields gates AddInfrastructureToObject,
 * which turns the controls back into an Infrastructure object on the shared observation before the
 * image upload page is pushed. Checkbox handlers show or clear the quantity entry tied to each
 * ticked element.
 */
using System;
using System.Collections.Generic;
using CalleTia.Configuration;
using CalleTia.Model;

namespace CalleTia;

public partial class AddInfrastructurePage : ContentPage
{
    // the chosen surface course (ds_surface_course id, 0 = not chosen) and the saved observation being edited
    int CheckedSurface;
    /// <summary>
    /// Set from hguid whenever it is a real Guid rather than the "infrastructure-edit" marker;
    /// nothing in this file reads it afterwards.
    /// </summary>
    Guid? INFGuid = null;

    /// <summary>
    /// These initializers pick glossary terms by fixed position and run before the constructor
    /// body, so ConfigParam.GlossaryData must already be loaded when the page is created, and
    /// reordering a glossary list changes which text each field holds.
    /// </summary>
    string _landslidetxt = ConfigParam.GlossaryData.d_quantit_processes.options[3].term;
    string _rockfalltxt = ConfigParam.GlossaryData.d_quantit_processes.options[12].term;
    string _floodtxt = ConfigParam.GlossaryData.d_quantit_processes.options[16].term;
    string _flashfloodtxt = ConfigParam.GlossaryData.d_quantit_processes.options[21].term;
    string _traffictxt = ConfigParam.GlossaryData.lbls.options[8].term;
    string _no_hazard = ConfigParam.GlossaryData.lbls_legend.options[7].term;
    string _requiredfields = ConfigParam.GlossaryData.lbls.options[37].term;
    string _requiredfieldsmissing = ConfigParam.GlossaryData.lbls.options[38].term;
    string _btnok = ConfigParam.GlossaryData.btns.options[24].term;
    string _removehazard = ConfigParam.GlossaryData.lbls.options[39].term;
    string _removeConfirmation = ConfigParam.GlossaryData.dm_global.options[7].term;
    string _yes = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
    string _no = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
    string _view = ConfigParam.GlossaryData.btns.options[25].term;
    string _remove = ConfigParam.GlossaryData.btns.options[26].term;

    /// <summary>
    /// hguid is either null, the Guid of a stored record (with isEditForm true), or the marker
    /// string "infrastructure-edit" that means reopening the record still being built.
    /// </summary>
    public AddInfrastructurePage(object hguid = null, bool isEditForm = false)
    {
        InitializeComponent();

        // Must run before SetUpFieldsForEdit, because it assigns the checkbox ClassIds that the
        // saved AffectedRoad ids are matched against.
        SetUpLabels();

        // Add mode shows the Next and Skip commands, edit mode shows the update commands; exactly
        // one of the two groups is visible.
        AddCommands.IsVisible = !isEditForm;
        EditCommands.IsVisible = isEditForm;

        // 0 means no surface chosen yet; RequiredFields rejects the page while it stays 0, and
        // SetUpFieldsForEdit may overwrite it with a stored id.
        CheckedSurface = 0;

        // edit a saved observation (hguid = its Guid), or come back to the one being recorded ("infrastructure-edit")
        if (hguid != null || ConfigParam.NewObservationObject?.Infrastructure != null)
        {
            // Runs when returning to an in-progress record too, so the user's earlier entries
            // reappear.
            SetUpFieldsForEdit(hguid, isEditForm);
            // The marker string must be ruled out before the unboxing cast below, which only
            // succeeds on a boxed Guid.
            if (hguid != null && !hguid.Equals("infrastructure-edit"))
            {
                INFGuid = (Guid)hguid;
            }
        }
        Title = ConfigParam.GlossaryData.lbls.options[9].term;

        // The summary of hazards and traffic already added to the observation is built only in add
        // mode.
        if (!isEditForm)
        {
            ListaSvihUnetih.IsVisible = true;
            ListaHazarda();
        }
        else
        {
            ListaSvihUnetih.IsVisible = false;
        }
    }

    /// <summary>
    /// Rebuilds the infrastructure data from scratch from the current state of the controls instead
    /// of patching the previous object.
    /// </summary>
    void AddInfrastructureToObject()
    {
        // The stored object is dropped first, and the new one is attached only once every field
        // has been read.
        ConfigParam.NewObservationObject.Infrastructure = null;
#nullable enable
        Infrastructure? _infrastructure = new Infrastructure();

        // Collects the ClassId (a dm_affected_road option id) of every ticked box in a fixed
        // order, each followed by a comma.
        string _AffectedRoad = "";

        if (cbINFroad1.IsChecked)
            _AffectedRoad += cbINFroad1.ClassId + ",";

        if (cbINFroad2.IsChecked)
            _AffectedRoad += cbINFroad2.ClassId + ",";

        if (cbINFroad3.IsChecked)
            _AffectedRoad += cbINFroad3.ClassId + ",";

        if (cbINFroad4.IsChecked)
            _AffectedRoad += cbINFroad4.ClassId + ",";

        if (cbINFroad5.IsChecked)
            _AffectedRoad += cbINFroad5.ClassId + ",";

        if (cbINFroad6.IsChecked)
            _AffectedRoad += cbINFroad6.ClassId + ",";

        if (cbINFstructure1.IsChecked)
            _AffectedRoad += cbINFstructure1.ClassId + ",";

        if (cbINFstructure2.IsChecked)
            _AffectedRoad += cbINFstructure2.ClassId + ",";

        if (cbINFstructure3.IsChecked)
            _AffectedRoad += cbINFstructure3.ClassId + ",";

        if (cbINFstructure4.IsChecked)
            _AffectedRoad += cbINFstructure4.ClassId + ",";

        if (cbINFstructure5.IsChecked)
            _AffectedRoad += cbINFstructure5.ClassId + ",";

        if (cbINFstructure6.IsChecked)
            _AffectedRoad += cbINFstructure6.ClassId + ",";

        if (cbINFother1.IsChecked)
            _AffectedRoad += cbINFother1.ClassId + ",";

        if (cbINFother2.IsChecked)
            _AffectedRoad += cbINFother2.ClassId + ",";

        if (cbINFother3.IsChecked)
            _AffectedRoad += cbINFother3.ClassId + ",";

        if (cbINFother4.IsChecked)
            _AffectedRoad += cbINFother4.ClassId + ",";

        if (cbINFother5.IsChecked)
            _AffectedRoad += cbINFother5.ClassId + ",";

        // remove last ','
        _infrastructure.AffectedRoad = _AffectedRoad.Length > 0
            ? _AffectedRoad.Remove(_AffectedRoad.Length - 1, 1)
            : _AffectedRoad;

        _infrastructure.RoadWidth = Convert.ToDouble(eINFroadwidth.Text);
        // Each optional quantity becomes null when its entry is empty; the checkbox handlers clear
        // hidden entries, so a section that was unticked stores null.
        _infrastructure.ApshaltLayers = !String.IsNullOrEmpty(eINFapshaltlayers.Text) ? Convert.ToDouble(eINFapshaltlayers.Text) : null;
        _infrastructure.ConcreteLayers = !String.IsNullOrEmpty(eINFconcretelayers.Text) ? Convert.ToDouble(eINFconcretelayers.Text) : null;
        _infrastructure.CobbledStone = !String.IsNullOrEmpty(eINFcobbledstone.Text) ? Convert.ToDouble(eINFcobbledstone.Text) : null;
        _infrastructure.PavementStructure = !String.IsNullOrEmpty(eINFpavementstructure.Text) ? Convert.ToDouble(eINFpavementstructure.Text) : null;
        _infrastructure.EmbankmentHeight = !String.IsNullOrEmpty(eINFembankmentheight.Text) ? Convert.ToDouble(eINFembankmentheight.Text) : null;
        _infrastructure.DrainageElements = !String.IsNullOrEmpty(eINFdrainageelements.Text) ? Convert.ToDouble(eINFdrainageelements.Text) : null;
        _infrastructure.BridgeSurfaceRepair = !String.IsNullOrEmpty(eINFbridgesurfacerepair.Text) ? Convert.ToDouble(eINFbridgesurfacerepair.Text) : null;
        _infrastructure.BridgeStructureRepair = !String.IsNullOrEmpty(eINFbridgestructurerepair.Text) ? Convert.ToDouble(eINFbridgestructurerepair.Text) : null;
        _infrastructure.BridgeLength = !String.IsNullOrEmpty(eINFbridgelength.Text) ? Convert.ToDouble(eINFbridgelength.Text) : null;
        _infrastructure.WallRepairLength = !String.IsNullOrEmpty(eINFwallrepairlength.Text) ? Convert.ToDouble(eINFwallrepairlength.Text) : null;
        _infrastructure.NewWallLength = !String.IsNullOrEmpty(eINFnewwalllength.Text) ? Convert.ToDouble(eINFnewwalllength.Text) : null;
        _infrastructure.DrainageObjects = !String.IsNullOrEmpty(eINFdrainageobjects.Text) ? Convert.ToDouble(eINFdrainageobjects.Text) : null;
        // Parsed as an integer, unlike the other quantities, which are parsed as double.
        _infrastructure.OtherInfrastructure = !String.IsNullOrEmpty(eINFotherinfrastructure.Text) ? Convert.ToInt32(eINFotherinfrastructure.Text) : null;

        // This is the option id from ds_surface_course, not the tile position tapped.
        _infrastructure.SurfaceCourse = CheckedSurface;

        // save object to observations
        ConfigParam.NewObservationObject.Infrastructure = _infrastructure;
    }

    /*
     * Set up all fields for changing (for editing)
     */
    void SetUpFieldsForEdit(object hguid, bool isEditForm)
    {
        // Chooses the source: the database record for edit mode, otherwise the infrastructure
        // already attached to the observation in progress.
        CalleTia.Model.Infrastructure infrastructure = new Model.Infrastructure();
        
        if (isEditForm)
        {
            // hguid must be a boxed Guid on this path; the constructor only passes isEditForm
            // through, so callers opening edit mode must supply one.
            infrastructure = CalleTia.Services.DbService.GetInfrastructure((Guid)hguid);
        }
        else
        {
            infrastructure = ConfigParam.NewObservationObject.Infrastructure;
        }

        // Reverses the comma join done in AddInfrastructureToObject; each piece is compared with
        // every checkbox ClassId, and an empty AffectedRoad yields one empty piece that ticks
        // nothing.
        string[] targetRoads = infrastructure.AffectedRoad.Split(',');

        // Boxes are only ever ticked here, never unticked, which is enough because the page starts
        // with all of them clear.
        foreach (var targetRoad in targetRoads)
        {
            if (cbINFroad1.ClassId == targetRoad)
                cbINFroad1.IsChecked = true;

            if (cbINFroad2.ClassId == targetRoad)
                cbINFroad2.IsChecked = true;

            if (cbINFroad3.ClassId == targetRoad)
                cbINFroad3.IsChecked = true;

            if (cbINFroad4.ClassId == targetRoad)
                cbINFroad4.IsChecked = true;

            if (cbINFroad5.ClassId == targetRoad)
                cbINFroad5.IsChecked = true;

            if (cbINFroad6.ClassId == targetRoad)
                cbINFroad6.IsChecked = true;

            if (cbINFstructure1.ClassId == targetRoad)
                cbINFstructure1.IsChecked = true;

            if (cbINFstructure2.ClassId == targetRoad)
                cbINFstructure2.IsChecked = true;

            if (cbINFstructure3.ClassId == targetRoad)
                cbINFstructure3.IsChecked = true;

            if (cbINFstructure4.ClassId == targetRoad)
                cbINFstructure4.IsChecked = true;

            if (cbINFstructure5.ClassId == targetRoad)
                cbINFstructure5.IsChecked = true;

            if (cbINFstructure6.ClassId == targetRoad)
                cbINFstructure6.IsChecked = true;

            if (cbINFother1.ClassId == targetRoad)
                cbINFother1.IsChecked = true;

            if (cbINFother2.ClassId == targetRoad)
                cbINFother2.IsChecked = true;

            if (cbINFother3.ClassId == targetRoad)
                cbINFother3.IsChecked = true;

            if (cbINFother4.ClassId == targetRoad)
                cbINFother4.IsChecked = true;

            if (cbINFother5.ClassId == targetRoad)
                cbINFother5.IsChecked = true;
        }

        // The stored value is an option id; FindIndex turns it back into the tile position 0 to 5
        // that SetUpPickTyp expects.
        CheckedSurface = infrastructure.SurfaceCourse;
        // Example: if the stored id belongs to the third option, FindIndex gives 2 and the third
        // image is shown checked; if no option has the id, -1 is passed and all six show
        // unchecked.
        SetUpPickTyp(ConfigParam.GlossaryData.ds_surface_course.options.FindIndex(o => o.id == Convert.ToInt32(CheckedSurface)));

        // A null nullable double prints as an empty string, so missing quantities reappear as
        // empty entries and save back as null.
        eINFroadwidth.Text = infrastructure.RoadWidth.ToString();
        eINFapshaltlayers.Text = infrastructure.ApshaltLayers.ToString();
        eINFconcretelayers.Text = infrastructure.ConcreteLayers.ToString();
        eINFcobbledstone.Text = infrastructure.CobbledStone.ToString();
        eINFpavementstructure.Text = infrastructure.PavementStructure.ToString();
        eINFembankmentheight.Text = infrastructure.EmbankmentHeight.ToString();
        eINFdrainageelements.Text = infrastructure.DrainageElements.ToString();
        eINFbridgesurfacerepair.Text = infrastructure.BridgeSurfaceRepair.ToString();
        eINFbridgestructurerepair.Text = infrastructure.BridgeStructureRepair.ToString();
        eINFbridgelength.Text = infrastructure.BridgeLength.ToString();
        eINFwallrepairlength.Text = infrastructure.WallRepairLength.ToString();
        eINFnewwalllength.Text = infrastructure.NewWallLength.ToString();
        eINFdrainageobjects.Text = infrastructure.DrainageObjects.ToString();
        eINFotherinfrastructure.Text = infrastructure.OtherInfrastructure.ToString();
    
    }

    /*
     * Prepare added hazards datalist
     */
    void ListaHazarda()
    {
        // Both the hazard rows and the traffic summary are built from the one shared observation
        // object.
        ItemObservation _itemObservation = ConfigParam.NewObservationObject;

        // generates hazard list			    
        List<Grid> _HazardList = ListaHazarda(_itemObservation);

        // just in case ...
        HazardList.Children.Clear();

        // Add elements to scroll view 
        foreach (var item in _HazardList)
        {
            // The container is cleared just before, so calling this again does not duplicate rows.
            HazardList.Children.Add(item);
        }
        
        // take traffic data 
        TrafficDataSL.Children.Clear();
         // generates traffic data
        TrafficDataSL.Children.Add(TrafficData(_itemObservation));
    }
    
    /*
     * Go to edit observation
     */
    async void GoToObservation_Clicked(object sender, EventArgs e)
    {
        // Leaves without saving; whatever was typed on this page is not written to the
        // observation.
        await Navigation.PopAsync();
    }

    /*
     * Go to next page
     */
    async void GoNext_Clicked(object sender, EventArgs e)
    {
        // Errors are hidden first so that only fields still missing after this check are flagged.
        resetErrorMessages();
        if (RequiredFields())
        {
            //prepare object
            AddInfrastructureToObject();
            
            // we are doing add, so lets go to next page - UploadImages
            await Navigation.PushAsync(new UploadImagesPage());
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);               
        }
    }

    /*
    * skip this page
    */
    async void Skip_Clicked(object sender, EventArgs e)
    {
        // go to next    
        await Navigation.PushAsync(new UploadImagesPage());
    }

    
    /*
    * check required fields
    */
    bool RequiredFields()
    {
        // Both checks always run, so the user can see both error labels at once instead of one per
        // attempt.
        bool _result = true;

        if (String.IsNullOrEmpty(eINFroadwidth.Text))
        {
            lblErrorWidth.IsVisible = true;
            _result = false;
        }
        // Tests for the "nothing chosen" value that the constructor sets.
        if (CheckedSurface == 0)
        {
            lblErrorTypeSurface.IsVisible = true;
            _result = false;
        }
        
        return _result;
    }
    
    /*
   * hide all error messages
   */
    void resetErrorMessages()
    {
        // Clears both error labels that RequiredFields can show.
        lblErrorWidth.IsVisible = false;
        lblErrorTypeSurface.IsVisible = false;
    }
    
    /*
     * create page, setup labels.
     */
    void SetUpLabels()
    {
        // Lists
        lblINFaffectedroad.Text = ConfigParam.GlossaryData.affected_road;

        // Positions 0 to 5 of dm_affected_road fill the road group, 6 to 11 the structure group
        // and 12 to 16 the other group, 17 options in total; each ClassId holds the option id that
        // AffectedRoad stores.
        lblINFroad.Text = ConfigParam.GlossaryData.lbls.options[0].term;
        lblINFroad1.Text = ConfigParam.GlossaryData.dm_affected_road.options[0].term;
        cbINFroad1.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[0].id.ToString();
        lblINFroad2.Text = ConfigParam.GlossaryData.dm_affected_road.options[1].term;
        cbINFroad2.ClassId =ConfigParam.GlossaryData.dm_affected_road.options[1].id.ToString();
        lblINFroad3.Text = ConfigParam.GlossaryData.dm_affected_road.options[2].term;
        cbINFroad3.ClassId =ConfigParam.GlossaryData.dm_affected_road.options[2].id.ToString();
        lblINFroad4.Text = ConfigParam.GlossaryData.dm_affected_road.options[3].term;
        cbINFroad4.ClassId =ConfigParam.GlossaryData.dm_affected_road.options[3].id.ToString();
        lblINFroad5.Text = ConfigParam.GlossaryData.dm_affected_road.options[4].term;
        cbINFroad5.ClassId =ConfigParam.GlossaryData.dm_affected_road.options[4].id.ToString();
        lblINFroad6.Text = ConfigParam.GlossaryData.dm_affected_road.options[5].term;
        cbINFroad6.ClassId =ConfigParam.GlossaryData.dm_affected_road.options[5].id.ToString();

        lblINFstructure.Text = ConfigParam.GlossaryData.lbls.options[1].term;
        lblINFstructure1.Text = ConfigParam.GlossaryData.dm_affected_road.options[6].term;
        cbINFstructure1.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[6].id.ToString();
        lblINFstructure2.Text = ConfigParam.GlossaryData.dm_affected_road.options[7].term;
        cbINFstructure2.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[7].id.ToString();
        lblINFstructure3.Text = ConfigParam.GlossaryData.dm_affected_road.options[8].term;
        cbINFstructure3.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[8].id.ToString();
        lblINFstructure4.Text = ConfigParam.GlossaryData.dm_affected_road.options[9].term;
        cbINFstructure4.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[9].id.ToString();
        lblINFstructure5.Text = ConfigParam.GlossaryData.dm_affected_road.options[10].term;
        cbINFstructure5.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[10].id.ToString();
        lblINFstructure6.Text = ConfigParam.GlossaryData.dm_affected_road.options[11].term;
        cbINFstructure6.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[11].id.ToString();

        lblINFother.Text = ConfigParam.GlossaryData.lbls.options[2].term;
        lblINFother1.Text = ConfigParam.GlossaryData.dm_affected_road.options[12].term;
        cbINFother1.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[12].id.ToString();
        lblINFother2.Text = ConfigParam.GlossaryData.dm_affected_road.options[13].term;
        cbINFother2.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[13].id.ToString();
        lblINFother3.Text = ConfigParam.GlossaryData.dm_affected_road.options[14].term;
        cbINFother3.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[14].id.ToString();
        lblINFother4.Text = ConfigParam.GlossaryData.dm_affected_road.options[15].term;
        cbINFother4.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[15].id.ToString();
        lblINFother5.Text = ConfigParam.GlossaryData.dm_affected_road.options[16].term;
        cbINFother5.ClassId = ConfigParam.GlossaryData.dm_affected_road.options[16].id.ToString();
        
        // quantities 
        lblINFroadwidth.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[3].term;
        // Quantity captions come from positions 3 to 16 of d_quantit_traf_infra, in the same order
        // as the entries read in AddInfrastructureToObject.
        lblINFapshaltlayers.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[4].term;
        lblINFconcretelayers.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[5].term;
        lblINFcobbledstone.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[6].term;
        lblINFpavementstructure.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[7].term;
        lblINFembankmentheight.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[8].term;
        lblINFdrainageelements.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[9].term;
        lblINFbridgesurfacerepair.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[10].term;
        lblINFbridgestructurerepair.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[11].term;
        lblINFbridgelength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[12].term;
        lblINFwallrepairlength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[13].term;
        lblINFnewwalllength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[14].term;
        lblINFdrainageobjects.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[15].term;
        lblINFotherinfrastructure.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[16].term;
        
        // pick typ
        lblINFtypesurface.Text = ConfigParam.GlossaryData.surface_course;
        // The six surface tiles follow positions 0 to 5 of ds_surface_course, the same positions
        // PickTyp_Clicked uses to look up the id.
        lblINFtypesurface1.Text = ConfigParam.GlossaryData.ds_surface_course.options[0].term;
        lblINFtypesurface2.Text = ConfigParam.GlossaryData.ds_surface_course.options[1].term;
        lblINFtypesurface3.Text = ConfigParam.GlossaryData.ds_surface_course.options[2].term;
        lblINFtypesurface4.Text = ConfigParam.GlossaryData.ds_surface_course.options[3].term;
        lblINFtypesurface5.Text = ConfigParam.GlossaryData.ds_surface_course.options[4].term;
        lblINFtypesurface6.Text = ConfigParam.GlossaryData.ds_surface_course.options[5].term;

        // buttons
        btnUpdate.Text = ConfigParam.GlossaryData.btns.options[17].term;
        
        // added hazards and traffic
        lblAddedHazards.Text = ConfigParam.GlossaryData.lbls.options[7].term;
        // The traffic caption comes from the same glossary entry as the _traffictxt field.
        lblAddedTraffic.Text = ConfigParam.GlossaryData.lbls.options[8].term;

        // errors
        lblErrorWidth.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        // Error texts come from the labels list; RequiredFields and resetErrorMessages toggle
        // their visibility.
        lblErrorTypeSurface.Text = ConfigParam.GlossaryData.lbls.options[19].term;

    }
    
    /*
   * change image of selected type
   */
    void PickTyp_Clicked(object sender, EventArgs e)
    {
        // The tap parameter is the tile position, converted with Convert.ToInt32 below to index
        // the surface options.
        object _param = ((TappedEventArgs)e).Parameter;

        // The checkmark is redrawn before the id is stored; both use the same tapped position.
        SetUpPickTyp(_param);
        
        // get entity from options
        CheckedSurface = ConfigParam.GlossaryData.ds_surface_course.options[Convert.ToInt32(_param)].id;
        
    }
    
    /// <summary>
    /// Compares the string form of _param, so it accepts both the tap parameter and the int from
    /// FindIndex; any value other than "0" to "5" leaves every tile unchecked.
    /// </summary>
    void SetUpPickTyp(object _param)
    {
        // Exactly one image at most gets the check graphic, which keeps the surface choice single.
        typImage1.Source = _param.ToString().Equals("0") ? "tr_check.png" : "ls_ok_unchecked.png";
        typImage2.Source = _param.ToString().Equals("1") ? "tr_check.png" : "ls_ok_unchecked.png";
        typImage3.Source = _param.ToString().Equals("2") ? "tr_check.png" : "ls_ok_unchecked.png";
        typImage4.Source = _param.ToString().Equals("3") ? "tr_check.png" : "ls_ok_unchecked.png";
        typImage5.Source = _param.ToString().Equals("4") ? "tr_check.png" : "ls_ok_unchecked.png";
        typImage6.Source = _param.ToString().Equals("5") ? "tr_check.png" : "ls_ok_unchecked.png";
    }
    
        
    /// <summary>
    /// Each of these handlers ties one checkbox to its quantity section: asphalt layers, concrete
    /// layers, cobbled stone, pavement structure, embankment height, drainage elements and bridge
    /// surface repair.
    /// </summary>
    void cbINFroad1_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        slINFapshaltlayers.IsVisible = cb.IsChecked;
        // Clearing the entry on untick makes AddInfrastructureToObject store null for that
        // quantity instead of a value from a hidden field.
        if (!cb.IsChecked)
            eINFapshaltlayers.Text = null;
    }

    void cbINFroad2_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        // Same pattern for the concrete layer entry.
        slINFconcretelayers.IsVisible = cb.IsChecked;
        if (!cb.IsChecked)
            eINFconcretelayers.Text = null;
    }

    void cbINFroad3_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        // Same pattern for the cobbled stone entry.
        slINFcobbledstone.IsVisible = cb.IsChecked;
        if (!cb.IsChecked)
            eINFcobbledstone.Text = null;
    }

    void cbINFroad4_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        // Same pattern for the pavement structure entry.
        slINFpavementstructure.IsVisible = cb.IsChecked;
        if (!cb.IsChecked)
            eINFpavementstructure.Text = null;
    }

    void cbINFroad5_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        // Same pattern for the embankment height entry.
        slINFembankmentheight.IsVisible = cb.IsChecked;
        if (!cb.IsChecked)
            eINFembankmentheight.Text = null;
    }

    void cbINFroad6_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        // Same pattern for the drainage elements entry.
        slINFdrainageelements.IsVisible = cb.IsChecked;
        if (!cb.IsChecked)
            eINFdrainageelements.Text = null;
    }

    void cbINFstructure1_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
    {
        var cb = (CheckBox)sender;

        // Same pattern for the bridge surface repair entry, tied to the first structure checkbox.
        slINFbridgesurfacerepair.IsVisible = cb.IsChecked;
        if (!cb.IsChecked)
            eINFbridgesurfacerepair.Text = null;
    }

}
