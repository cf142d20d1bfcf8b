/*
 * Collects the traffic part of the observation held in ConfigParam.NewObservationObject, either
 * for a new observation or for a saved one when opened as an edit form. Tapping an option records
 * that option's glossary id in a static field and moves the check image onto the tapped option. In
 * edit or revisit mode the fields are first filled from a stored Traffic. Next runs
 * RequiredFields, writes a fresh Traffic into the shared observation and opens
 * AddInfrastructurePage, while Skip opens it without writing anything. In add mode the page also
 * lists the hazards already entered on the observation.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;

namespace CalleTia;

public partial class AddTrafficPage : ContentPage
{
    /// <summary>
    /// The three selections hold glossary option ids, not tap positions, and 0 means nothing
    /// chosen, which is what RequiredFields tests; being static, they are shared by every instance,
    /// so the constructor resets them.
    /// </summary>
    public static int CheckedRoad;
    public static int CheckedInterrupt;
    public static int CheckedFlow;    

    /// <summary>
    /// Field initializers run before the constructor, so the glossary must already be loaded; each
    /// text comes from a fixed list position and throws if that list is shorter.
    /// </summary>
    string _landslidetxt = ConfigParam.GlossaryData.d_quantit_processes.options[3].term;
    string _rockfalltxt = ConfigParam.GlossaryData.d_quantit_processes.options[12].term;
    string _floodtxt = ConfigParam.GlossaryData.d_quantit_processes.options[16].term;
    string _flashfloodtxt = ConfigParam.GlossaryData.d_quantit_processes.options[21].term;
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
    /// Set only when a real id is passed in; the constructor never clears it, so it keeps the last
    /// value assigned.
    /// </summary>
    public static Guid? TRGuid=null;

    public AddTrafficPage(object hguid=null,bool isEditForm=false)
	{
		InitializeComponent();

        SetUpLabels();

        AddCommands.IsVisible = !isEditForm;
        EditCommands.IsVisible = isEditForm;

        CheckedRoad = 0;
        CheckedInterrupt = 0;
        CheckedFlow = 0;

        // Also entered without an id when the observation already carries Traffic, so coming back
        // to this page refills the last saved answers.
        if (hguid!=null || ConfigParam.NewObservationObject.Traffic != null)
        {
            SetUpFieldsForEdit(hguid,isEditForm);
            // The string marker is passed instead of an id; a boxed Guid never equals this string,
            // so any Guid passes the test.
            if (hguid != null && !hguid.Equals("trafic-edit"))
            {
                TRGuid = (Guid)hguid;
            }
        }
        Title = ConfigParam.GlossaryData.lbls.options[8].term;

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
    /// Replaces any earlier Traffic rather than merging. A null length text converts to 0, and
    /// parsing follows the current culture.
    /// </summary>
    private void AddTrafficToObject()
    {
        ConfigParam.NewObservationObject.Traffic = null;

        Traffic trf = new Traffic();
        trf.RoadFunction = CheckedRoad;
        trf.TrafTypeInterrupt = CheckedInterrupt;
        trf.TrafTypeFlow = CheckedFlow;
        trf.AltRoutes = swTRaltroutes.IsToggled;
        trf.EstLength = Convert.ToDouble(trLength.Text);        
        ConfigParam.NewObservationObject.Traffic = trf;
    }

    /// <summary>
    /// Edit mode reads the record from the database by id; otherwise it reads the Traffic already
    /// on the observation.
    /// </summary>
    private void SetUpFieldsForEdit(object hguid,bool isEditForm)
    {
        var trff = new Traffic();
        if (isEditForm)
        {
            trff = DbService.GetTraffic((Guid)hguid);
        }
        else
        {
            trff = ConfigParam.NewObservationObject.Traffic;
        }
                     
        CheckedRoad = trff.RoadFunction;
        // Stored values are ids, but the check images are chosen by list position, so FindIndex
        // maps back: with ids 5, 6, 7, 8, a stored 7 gives position 2 and checks the third image;
        // an id not in the list gives -1 and leaves every image unchecked.
        SetUpPickFunction(ConfigParam.GlossaryData.ds_road_function.options.FindIndex(o => o.id == Convert.ToInt32(CheckedRoad)));
        CheckedInterrupt = trff.TrafTypeInterrupt;
        SetUpPickInterupt(ConfigParam.GlossaryData.ds_traf_intrpt.options.FindIndex(o => o.id == Convert.ToInt32(CheckedInterrupt)));
        CheckedFlow = trff.TrafTypeFlow;
        SetUpPickFlow(ConfigParam.GlossaryData.ds_traf_flow.options.FindIndex(o => o.id == Convert.ToInt32(CheckedFlow)));
        swTRaltroutes.IsToggled = trff.AltRoutes;
        trLength.Text = trff.EstLength.ToString();

    }

    private void ListaHazarda()
    {
        ItemObservation _list = new ItemObservation();
        _list = ConfigParam.NewObservationObject;

        // Clearing before adding keeps the hazard rows from piling up on repeated calls.
        List<Grid> _itemGrid = ListaHazarda(_list);

        HazardList.Children.Clear();

        foreach (Grid gr in _itemGrid)
        {
            HazardList.Children.Add(gr);
        }


    }

    private async void GoToObservation_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PopAsync();
    }
    private async void GoNext_Clicked(System.Object sender, System.EventArgs e)
    {

        // Labels are hidden first so only failures from this attempt stay visible.
        resetErrorMessages();

        if (RequiredFields())
        {

            AddTrafficToObject();

            await Navigation.PushAsync(new AddInfrastructurePage(null, false));
        }
        else
        {
            await DisplayAlert(_requiredfields, _requiredfieldsmissing, _btnok);
        }

    }

    /// <summary>
    /// Nothing is written here, so Traffic stays whatever it was before, possibly a value saved on
    /// an earlier pass.
    /// </summary>
    private async void Skip_Clicked(System.Object sender, System.EventArgs e)
    {
        await Navigation.PushAsync(new AddInfrastructurePage(null,false));
    }

    /// <summary>
    /// Every check runs without returning early, so all missing fields show their error at once;
    /// the length is required only while alternative routes is on.
    /// </summary>
    private bool RequiredFields()
    {
        bool resp = true;

        if (swTRaltroutes.IsToggled && String.IsNullOrEmpty(trLength.Text))
        {

            lblErrorLength.IsVisible = true;
            resp = false;
            
        }

        if (CheckedInterrupt == 0)
        {
            lblErrorInterrupt.IsVisible = true;
            resp = false;
        }

        if (CheckedFlow == 0)
        {
            lblErrorFlow.IsVisible = true;
            resp = false;
        }

        if (CheckedRoad == 0)
        {

            lblErrorRoadFunction.IsVisible = true;
            resp = false;

        }
        
        if (swTRaltroutes.IsToggled && String.IsNullOrEmpty(trLength.Text))
        {
           
            lblErrorLength.IsVisible = true;
            resp = false;
        }

        return resp;

    }

    private void resetErrorMessages()
    {

        lblErrorRoadFunction.IsVisible = false;
        lblErrorInterrupt.IsVisible = false;
        lblErrorFlow.IsVisible = false;       
        lblErrorLength.IsVisible = false;
        
    }

    private void PickFunction_Clicked(System.Object sender, System.EventArgs e)
    {
        
        // The tap parameter is the option's position; it drives the images as text and, converted
        // to an int, picks the option whose id is stored. A parameter of "1" checks the second
        // image and stores options[1].id.
        var param = ((TappedEventArgs)e).Parameter;
        SetUpPickFunction(param);
        
        CheckedRoad = ConfigParam.GlossaryData.ds_road_function.options[Convert.ToInt32(param)].id;
    }

    private void SetUpPickFunction(object _param)
    {
        functionImage1.Source = _param.ToString().Equals("0") ? "tr_check.png" : "ls_ok_unchecked.png";
        functionImage2.Source = _param.ToString().Equals("1") ? "tr_check.png" : "ls_ok_unchecked.png";
        functionImage3.Source = _param.ToString().Equals("2") ? "tr_check.png" : "ls_ok_unchecked.png";
        functionImage4.Source = _param.ToString().Equals("3") ? "tr_check.png" : "ls_ok_unchecked.png";
    }

    private void PickControl_Clicked(System.Object sender, System.EventArgs e)
    {
        
        var param = ((TappedEventArgs)e).Parameter;
        SetUpPickInterupt(param);
        CheckedInterrupt = ConfigParam.GlossaryData.ds_traf_intrpt.options[Convert.ToInt32(param)].id;
    }

    private void SetUpPickInterupt(object _param)
    {
        controlImage1.Source = _param.ToString().Equals("0") ? "tr_check.png" : "ls_ok_unchecked.png";
        controlImage2.Source = _param.ToString().Equals("1") ? "tr_check.png" : "ls_ok_unchecked.png";
        controlImage3.Source = _param.ToString().Equals("2") ? "tr_check.png" : "ls_ok_unchecked.png";
        controlImage4.Source = _param.ToString().Equals("3") ? "tr_check.png" : "ls_ok_unchecked.png";
    }

    private void PickFlow_Clicked(System.Object sender, System.EventArgs e)
    {
        
        var param = ((TappedEventArgs)e).Parameter;
        SetUpPickFlow(param);
        
        CheckedFlow = ConfigParam.GlossaryData.ds_traf_flow.options[Convert.ToInt32(param)].id;
    }

    private void SetUpPickFlow(object _param)
    {
        // Flow has only two options, so positions above 1 check neither image.
        flowImage1.Source = _param.ToString().Equals("0") ? "tr_check.png" : "ls_ok_unchecked.png";
        flowImage2.Source = _param.ToString().Equals("1") ? "tr_check.png" : "ls_ok_unchecked.png";
    }

    private void swTRaltroutes_HandlerChanged(System.Object sender, System.EventArgs e)
    {
        // Turning the switch off also clears the length, so a hidden old value neither passes
        // validation nor gets saved.
        stackAltroutes.IsVisible = swTRaltroutes.IsToggled;
        if (!swTRaltroutes.IsToggled)
        {
            trLength.Text = null;
        }
    }

    private void SetUpLabels()
    {
        lblTRroadfunction.Text = ConfigParam.GlossaryData.road_function;
        // Labels are filled in list order, so the n-th label and image correspond to position n-1
        // used by the tap handlers.
        lblTRroadfunction1.Text = ConfigParam.GlossaryData.ds_road_function.options[0].term;      
        lblTRroadfunction2.Text = ConfigParam.GlossaryData.ds_road_function.options[1].term;
        lblTRroadfunction3.Text = ConfigParam.GlossaryData.ds_road_function.options[2].term;
        lblTRroadfunction4.Text = ConfigParam.GlossaryData.ds_road_function.options[3].term;

        lblTRinterrupt.Text = ConfigParam.GlossaryData.traffic_interruption;
        lblTRinterrupt1.Text = ConfigParam.GlossaryData.ds_traf_intrpt.options[0].term;
        lblTRinterrupt2.Text = ConfigParam.GlossaryData.ds_traf_intrpt.options[1].term;
        lblTRinterrupt3.Text = ConfigParam.GlossaryData.ds_traf_intrpt.options[2].term;
        lblTRinterrupt4.Text = ConfigParam.GlossaryData.ds_traf_intrpt.options[3].term;

        lblTRflow.Text = ConfigParam.GlossaryData.traffic_flow;
        lblTRflow1.Text = ConfigParam.GlossaryData.ds_traf_flow.options[0].term;
        lblTRflow2.Text = ConfigParam.GlossaryData.ds_traf_flow.options[1].term;

        lblTRaltroutes.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[19].term;

        lblTRestlength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[1].term;

        lblYes.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
        lblNo.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;

        btnUpdate.Text = ConfigParam.GlossaryData.btns.options[17].term;

        lblAddedHazards.Text = ConfigParam.GlossaryData.lbls.options[7].term;

        lblErrorRoadFunction.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        // Error labels share texts: the same glossary text serves road function and length, and
        // another serves interruption and flow.
        lblErrorLength.Text = ConfigParam.GlossaryData.lbls.options[17].term;
        lblErrorInterrupt.Text = ConfigParam.GlossaryData.lbls.options[19].term;
        lblErrorFlow.Text = ConfigParam.GlossaryData.lbls.options[19].term;
    }    

    /// <summary>
    /// Builds one row per hazard in a fixed order (landslides, rockfalls, floods, flash floods),
    /// each with its kind's text plus a counter, an icon, a short kind code and the hazard's uuid.
    /// Counters restart per kind: two landslides and one flood give landslide 1, landslide 2, flood
    /// 1.
    /// </summary>
    public List<Grid> ListaHazarda(ItemObservation _list)
    {

        List<Grid> UnetaHazard = new List<Grid>();
        var ispunjeno = false;

        if (_list.LandslideList.Count > 0)
        {
            ispunjeno = true;
            var cntr = 1;
            foreach (Landslide ls in _list.LandslideList)
            {
                UnetaHazard.Add(PopuniUneteHazarde(_landslidetxt+" "+cntr.ToString(), "landslide_icon.png", cntr, "ls",ls.Landslide_uuid));

                cntr++;
            }
        }

        if (_list.RockfallList.Count > 0)
        {
            ispunjeno = true;
            var cntr = 1;
            foreach (Rockfall rf in _list.RockfallList)
            {
                UnetaHazard.Add(PopuniUneteHazarde(_rockfalltxt + " " + cntr.ToString(), "rockfall_icon.png", cntr, "rf", rf.Rockfall_uuid));

                cntr++;
            }
        }

        if (_list.FloodList.Count > 0)
        {
            ispunjeno = true;
            var cntr = 1;
            foreach (Flood fld in _list.FloodList)
            {
                UnetaHazard.Add(PopuniUneteHazarde(_floodtxt+" "+cntr.ToString(), "flood_icon.png", cntr, "fl", fld.Flood_uuid));

                cntr++;
            }
        }

        if (_list.FlashfloodList.Count > 0)
        {
            ispunjeno = true;
            var cntr = 1;
            foreach (Flashflood flf in _list.FlashfloodList)
            {
                UnetaHazard.Add(PopuniUneteHazarde(_flashfloodtxt + " " + cntr.ToString(), "flashflood_icon.png", cntr, "ff", flf.FFlood_uuid));

                cntr++;
            }
        }


        // With no hazard of any kind, a single row carrying a fixed message is returned, so the
        // list is never empty.
        if (!ispunjeno)
        {
            var stacklayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(15, 1, 5, 5),
                BackgroundColor = Color.FromRgba(255, 255, 255, 1),
                Orientation = StackOrientation.Horizontal
            };

            var lblheader = new Label
            {
                Text = "There is no hazards.",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 12,
                FontAttributes = FontAttributes.Italic,

            };

            stacklayout.Children.Add(lblheader);

            Grid noHazard = new Grid();
            noHazard.Add(stacklayout, 0, 0);
            UnetaHazard.Add(noHazard);

        }

        return UnetaHazard;

    }


}
