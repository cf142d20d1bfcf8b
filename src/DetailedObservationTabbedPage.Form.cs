/*
 * Fills a read-only detail view of one observation from an ItemObservation, shows its photos, sets
 * every caption from ConfigParam.GlossaryData and switches between content panes. SetObjectToForm
 * writes location, traffic and infrastructure values into named controls, mapping stored ids to
 * glossary terms and stored codes to yes/no texts and detail rows. Photos come either from
 * DbService records for GuidID or from web paths built from the observation uuid. SetLabels reads
 * captions by fixed list position, so any change to the order of a glossary list changes which
 * text each control shows. The tab handlers each make exactly one of five panes visible.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;

namespace CalleTia;

public partial class DetailedObservationTabbedPage : ContentPage
{
	/// <summary>
	/// Copies one observation into the controls. Edit buttons depend on IsFromWeb and the export
	/// flag, each hazard list is bound to its view, and the traffic and infrastructure sections are
	/// filled only when their objects are non-null, so for a null one those controls keep their
	/// previous content.
	/// </summary>
	private void SetObjectToForm(ItemObservation item)
	{

        eLocation.Text = item.OGeolocation.Location;
        // Looks up the display name by matching the stored Lsgid against each entry returned by
        // DbService.GetOpstine and takes the first match.
        eLsg.Text = DbService.GetOpstine().FirstOrDefault(o => o.Lsg_id == item.OGeolocation.Lsgid).Name;
        // Joins latitude and longitude with one space, e.g. 44.1 and 20.5 become "44.1 20.5";
        // ToString follows the current culture, so the decimal separator can vary.
        eCoor.Text = item.OGeolocation.Lat.ToString() + " " + item.OGeolocation.Lon.ToString();
        // With a null DateAdded the null-conditional call yields null, leaving the field empty;
        // otherwise day and month are two digits each.
        eDate.Text = item.Observation.DateAdded?.ToString("dd/MM/yyyy");
        // Both 0 and null show "undefined"; any other class value is shown as its number, e.g. 2
        // shows "2".
        eClass.Text = item.OGeolocation.Priority_class != 0 && item.OGeolocation.Priority_class != null ? item.OGeolocation.Priority_class.ToString() : "undefined";

        // Edit buttons visibility
        bool editVisibility = true;
        // Entries loaded from the web never get edit buttons; local ones keep them only while not
        // yet exported.
        if (IsFromWeb) {
            editVisibility = false;
        }
        else {
            editVisibility = !item.OGeolocation.IsExported;
        }
        
        // Traffic and infrastructure edit buttons share the same flag in one chained assignment.
        btnEditInfrastructure.IsVisible = btnEditTraffic.IsVisible = editVisibility;
        // The flag is written to each entry before the list is handed to its view, so each row is
        // built with the value already set; the same pattern repeats for all four hazard lists.
        item.RockfallList.ForEach(c => { c.IsEditBtnVisible = editVisibility; });
        HazardRockFall.ItemsSource = item.RockfallList;
        item.FlashfloodList.ForEach(c => { c.IsEditBtnVisible = editVisibility; });
        HazardFlashflood.ItemsSource = item.FlashfloodList;
        item.FloodList.ForEach(c => { c.IsEditBtnVisible = editVisibility; });
        HazardFlood.ItemsSource = item.FloodList;
        item.LandslideList.ForEach(c => { c.IsEditBtnVisible = editVisibility; });
        HazardLandslide.ItemsSource = item.LandslideList;

        // Traffic labels are filled only when a traffic record exists.
        if (item.Traffic != null) {
            // The edit button carries the observation uuid as its command parameter so its handler
            // knows which record to open.
            btnEditTraffic.CommandParameter = item.Traffic.Observation_uuid;
            // Each stored traffic id is turned into display text by taking the first glossary
            // option whose id matches it.
            lblTRinterrupt1.Text = ConfigParam.GlossaryData.ds_traf_intrpt.options.Where(o => o.id == item.Traffic.TrafTypeInterrupt).FirstOrDefault().term;
            lblTRroadfunction1.Text = ConfigParam.GlossaryData.ds_road_function.options.Where(o => o.id == item.Traffic.RoadFunction).FirstOrDefault().term;
            lblTRflow1.Text = ConfigParam.GlossaryData.ds_traf_flow.options.Where(o => o.id == item.Traffic.TrafTypeFlow).FirstOrDefault().term;
            lblEstLength.Text = Convert.ToString(item.Traffic.EstLength);

            // A null AltRoutes is not equal to true, so it takes the else branch, hides the length
            // row and shows option 1 of ds_yes_no.
            if (item.Traffic.AltRoutes == true) {
                trLengthCheck.IsVisible = true;
                lblTRaltroutes1.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
            }
            else {
                trLengthCheck.IsVisible = false;
                lblTRaltroutes1.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            }
        }

        if (item.Infrastructure != null) {
            // As with traffic, the uuid goes to the edit button as its command parameter.
            btnEditInfrastructure.CommandParameter = item.Infrastructure.Observation_uuid;
            lblINFtypesurface1.Text = ConfigParam.GlossaryData.ds_surface_course.options.Where(o => o.id == item.Infrastructure.SurfaceCourse).FirstOrDefault().term;
            eINFroadwidth.Text = Convert.ToString(item.Infrastructure.RoadWidth);

			// Asphalt Layers
            eINFasphaltlayers.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
			// Every block below follows one pattern: the label is first set to option 1 of
			// ds_yes_no, and if AffectedRoad contains the block's code it is switched to option 0,
			// its field and separator line are shown and the matching quantity is written. The
			// fields are only ever switched on here, so when a code is absent their hidden state
			// comes from how the controls start out.
			if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("91"))
			{
				fldINFpavementasphalt.IsVisible = true;
				linePavementasphalt.IsVisible = true;

				eINFasphaltlayers.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
				eINFpavementasphalt.Text = Convert.ToString(item.Infrastructure.ApshaltLayers);
			}

            // Concrete Layers
            eINFpavconcretelayer.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "92", showing the concrete layer quantity.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("92"))
            {
                fldINFpavementconcrete.IsVisible = true;
                linePavementconcrete.IsVisible = true;

                eINFpavconcretelayer.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFconcretelayer.Text = Convert.ToString(item.Infrastructure.ConcreteLayers);
            }

            // Cobbled Stone
            eINFpavcobstone.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "93", showing the cobbled stone quantity.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("93"))
            {
                fldINFpavementstone.IsVisible = true;
                linePavementstone.IsVisible = true;

                eINFpavcobstone.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFcobbledstone.Text = Convert.ToString(item.Infrastructure.CobbledStone);
            }

            // All Layers
            eINFallLayers.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "94", showing the pavement structure quantity.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("94"))
            {
                fldINFallLayers.IsVisible = true;
                lineAlllayers.IsVisible = true;

                eINFallLayers.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFpavementstructure.Text = Convert.ToString(item.Infrastructure.PavementStructure);
            }

            // Embankment
            eINFembankment.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "95", showing the embankment height.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("95"))
            {
                fldINFembankment.IsVisible = true;
                lineEmbankment.IsVisible = true;

                eINFembankment.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFembheight.Text = Convert.ToString(item.Infrastructure.EmbankmentHeight);
            }

            // Drainage
            eINFdrainage.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "96", showing the drainage element quantity.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("96"))
            {
                fldINFdrainage.IsVisible = true;
                lineDrain.IsVisible = true;

                eINFdrainage.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFdrainelements.Text = Convert.ToString(item.Infrastructure.DrainageElements);
            }

            // When any code from "91" to "96" is present, the placeholder for an empty road group
            // is hidden; its text comes from SetLabels.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("91") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("92") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("93") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("94") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("95") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("95") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("96"))
            {
                // When no code in the group matches, this placeholder stays in whatever visibility
                // it already had.
                RoadEmptyCheck.IsVisible = false;
            }

            // Bridge Surface
            eINFbridgesurface.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "97", showing the bridge surface repair value.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("97"))
            {
                fldINFbridgesurface.IsVisible = true;
                lineBridgesurface.IsVisible = true;

                eINFbridgesurface.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFbridgesurfacelem.Text = Convert.ToString(item.Infrastructure.BridgeSurfaceRepair);
            }

            // Bridge Structure
            eINFbridgestructure.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "98", showing the bridge structure repair value.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("98"))
            {
                fldINFbridgestructure.IsVisible = true;
                lineBridgestructure.IsVisible = true;

                eINFbridgestructure.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFbridgestructurenm.Text = Convert.ToString(item.Infrastructure.BridgeStructureRepair);
            }

            // New Bridge
            eINFnewbridge.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "99", showing the bridge length.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("99"))
            {
                fldINFnewbridge.IsVisible = true;
                lineNewbridge.IsVisible = true;

                eINFnewbridge.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFbridgelength.Text = Convert.ToString(item.Infrastructure.BridgeLength);
            }

            // Wall Repair
            eINFwallrepair.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "100", showing the wall repair length.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("100"))
            {
                fldINFwallrepair.IsVisible = true;
                lineWallrepair.IsVisible = true;

                eINFwallrepair.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFwallrepairlength.Text = Convert.ToString(item.Infrastructure.WallRepairLength);
            }

            // New Wall
            eINFnewwall.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "101", showing the new wall length.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("101"))
            {
                fldINFnewwall.IsVisible = true;
                lineNewwall.IsVisible = true;

                eINFnewwall.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFnewwalllength.Text = Convert.ToString(item.Infrastructure.NewWallLength);
            }

            // Drain Repair
            eINFdrainagerepair.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // Same pattern for code "102", showing the drainage object count.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("102"))
            {
                fldINFdrainagerepair.IsVisible = true;
                lineDrainagerepair.IsVisible = true;

                eINFdrainagerepair.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
                eINFdrainobjects.Text = Convert.ToString(item.Infrastructure.DrainageObjects);
            }

            // Codes "97" to "102" decide whether the structure group's empty placeholder is
            // hidden.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("97") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("98") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("99") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("100") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("101") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("102"))
            {
                StructureEmptyCheck.IsVisible = false;
            }
            // 3rd Party
            eINFthirdparty.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            // From code "103" on, the blocks have no quantity and no separator line: only the
            // field and its yes/no text change.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("103"))
            {
                fldINFthirdparty.IsVisible = true;

                eINFthirdparty.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
            }

            // Soil Removal
            eINFsoilremoval.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("104"))
            {
                fldINFsoilremoval.IsVisible = true;

                eINFsoilremoval.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
            }

            // Rock scaling
            eINFrockscaling.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("105"))
            {
                fldINFrockscaling.IsVisible = true;

                eINFrockscaling.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
            }

            // Demaged Housholds
            eINFhouseholds.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("106"))
            {
                fldINFhouseholds.IsVisible = true;

                eINFhouseholds.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
            }

            // Casualties
            eINFcasualties.Text = ConfigParam.GlossaryData.ds_yes_no.options[1].term;
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("107"))
            {
                fldINFcasualties.IsVisible = true;

                eINFcasualties.Text = ConfigParam.GlossaryData.ds_yes_no.options[0].term;
            }

            // Other
            if (item.Infrastructure.OtherInfrastructure != null)
            {
                // The free-text other field is shown whenever OtherInfrastructure is non-null,
                // separately from the coded blocks.
                fldINFotherni.IsVisible = true;

                eINFotherni.Text = Convert.ToString(item.Infrastructure.OtherInfrastructure);
            }


            // Only codes "103" to "107" hide the other group's placeholder, so an
            // OtherInfrastructure text on its own leaves that placeholder visible.
            if (item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("103") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("104") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("105") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("106") || item.Infrastructure.AffectedRoad != null && item.Infrastructure.AffectedRoad.Contains("107"))
            {
                OtherEmptyCheck.IsVisible = false;
            }
        }
    }
    /// <summary>
    /// Shows the locally stored photos for the observation identified by GuidID.
    /// </summary>
    private void ShowImages() {
        // Each record's Path is used directly as the image source.
        List<Model.Multimedija> list1 = DbService.GetMultimedija(GuidID);

        foreach (var item in list1) {
            // Every image gets a fixed height of 150 and a margin of 5.
            Image iImage = new Image() {
                Source = item.Path,
                HeightRequest = 150,
                Margin = 5
            };
            // Images are appended to ListaSlika's existing children in the order the list returns
            // them; nothing is removed first.
            ListaSlika.Children.Add(iImage);
        }
    }
    /// <summary>
    /// Shows photos of an observation loaded from the web, one image per multimediaList entry.
    /// </summary>
    private void ShowImagesFromWeb(ItemObservation _obs)
    {
        foreach (MultimedijaWeb item in _obs.multimediaList)
        {
            // The source is a fixed web base, then the observation uuid, a slash and the entry's
            // name; for uuid U and name "a.jpg" the path ends in "/U/a.jpg".
            Image iImage = new Image()
            {
                Source = "https://observations.example/data/ObservationImages/" + _obs.Observation.Observation_uuid.ToString() + "/" + item.name,
                HeightRequest = 150,
                Margin = 5
            };
            ListaSlika.Children.Add(iImage);
        }
    }

    /// <summary>
    /// Sets every caption from ConfigParam.GlossaryData. Most texts are read by fixed index into an
    /// options list, so these indexes must follow the glossary order; a list shorter than an index
    /// used here makes the indexer throw.
    /// </summary>
    private void SetLabels() {

        // Index 22 of lbls also captions the general section further down, and indexes 7 and 20
        // are reused for the hazard and photo tabs, so these pairs always show the same words.
        btnMain.Text = ConfigParam.GlossaryData.lbls.options[22].term; 
        btnHazards.Text = ConfigParam.GlossaryData.lbls.options[7].term; 
        btnTraffic.Text = ConfigParam.GlossaryData.lbls.options[8].term; 
        btnInfrastructure.Text = ConfigParam.GlossaryData.lbls.options[9].term; 
        btnPhotos.Text = ConfigParam.GlossaryData.lbls.options[20].term; 

        // Both edit buttons show option 5 of btns wrapped in square brackets.
        btnEditTraffic.Text = "[" + ConfigParam.GlossaryData.btns.options[5].term + "]";
        btnEditInfrastructure.Text = "[" + ConfigParam.GlossaryData.btns.options[5].term + "]";
        BtnAddNewObservation.Text = ConfigParam.GlossaryData.lbls.options[10].term;
        TabHazards.Text = ConfigParam.GlossaryData.lbls.options[7].term;
        TabPhotos.Text = ConfigParam.GlossaryData.lbls.options[20].term;

        // Some captions come from plain string properties of the glossary rather than from an
        // options list.
        lblTRflow.Text = ConfigParam.GlossaryData.traffic_flow;
        lblTRtitle.Text = ConfigParam.GlossaryData.lbls.options[8].term;
        lblTRroadfunction.Text = ConfigParam.GlossaryData.road_function;
        lblTRinterrupt.Text = ConfigParam.GlossaryData.traffic_interruption;
        // Options 19 and 1 of d_quantit_traf_infra caption the alternative-route and
        // estimated-length rows.
        lblTRaltroutes.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[19].term;
        lblTRestlength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[1].term;

        lblInfrastructure.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[2].term;
        lblINFtypesurface.Text = ConfigParam.GlossaryData.surface_course;
        lblINFaffectedroad.Text = ConfigParam.GlossaryData.affected_road;
        lblINFroad.Text = ConfigParam.GlossaryData.lbls.options[0].term;

        // From here the infrastructure captions pair a yes/no label from dm_affected_road with a
        // quantity label from d_quantit_traf_infra, matching the coded blocks in SetObjectToForm.
        lblINFroadwidth.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[3].term; ;
        lblINFpavementasphalt.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[4].term; ;
        lblINFpavasphaltlayers.Text = ConfigParam.GlossaryData.dm_affected_road.options[0].term; ;
        lblINFconcretelayer.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[5].term; ;
        lblINFpavconcretelayer.Text = ConfigParam.GlossaryData.dm_affected_road.options[1].term; ;
        lblINFcobbledstone.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[6].term; ;
        lblINFpavcobstone.Text = ConfigParam.GlossaryData.dm_affected_road.options[2].term; ;
        lblINFallLayers.Text = ConfigParam.GlossaryData.dm_affected_road.options[3].term; ;
        lblINFpavementstructure.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[7].term; ;
        lblINFembankment.Text = ConfigParam.GlossaryData.dm_affected_road.options[4].term; ;
        lblINFembheight.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[8].term; ;
        lblINFdrainage.Text = ConfigParam.GlossaryData.dm_affected_road.options[5].term; ;
        lblINFdrainelements.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[9].term; ;

        lblINFstructures.Text = ConfigParam.GlossaryData.lbls.options[1].term;
        // dm_affected_road indexes 6 to 11 caption the structure group, while d_quantit_traf_infra
        // indexes 10 to 15 caption its quantities.
        lblINFbridgestructure.Text = ConfigParam.GlossaryData.dm_affected_road.options[7].term; ;
        lblINFbridgestructurenm.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[11].term; ;
        lblINFnewbridge.Text = ConfigParam.GlossaryData.dm_affected_road.options[8].term; ;
        lblINFwallrepair.Text = ConfigParam.GlossaryData.dm_affected_road.options[9].term;
        lblINFwallrepairlength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[13].term; ;
        lblINFnewwall.Text = ConfigParam.GlossaryData.dm_affected_road.options[10].term;  
        lblINFnewwalllength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[14].term; ;
        lblINFbridgelength.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[12].term; ;
        lblINFbridgesurface.Text = ConfigParam.GlossaryData.dm_affected_road.options[6].term; ;
        lblINFbridgesurfacelem.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[10].term; ;
        lblINFdrainobjects.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[15].term; ;
        lblINFdrainagerepair.Text = ConfigParam.GlossaryData.dm_affected_road.options[11].term;

        lblINFother.Text = ConfigParam.GlossaryData.lbls.options[2].term;
        // dm_affected_road indexes 12 to 16 caption the other group; casualties uses 16 and
        // households 15.
        lblINFthirdparty.Text = ConfigParam.GlossaryData.dm_affected_road.options[12].term;
        lblINFsoilremoval.Text = ConfigParam.GlossaryData.dm_affected_road.options[13].term;
        lblINFrockscaling.Text = ConfigParam.GlossaryData.dm_affected_road.options[14].term;  
        lblINFcasualties.Text = ConfigParam.GlossaryData.dm_affected_road.options[16].term; 
        lblINFhouseholds.Text = ConfigParam.GlossaryData.dm_affected_road.options[15].term; 
        lblINFotherni.Text = ConfigParam.GlossaryData.d_quantit_traf_infra.options[16].term;


        lblGeneral.Text = ConfigParam.GlossaryData.lbls.options[22].term;
        lblLocation.Text = ConfigParam.GlossaryData.lbls.options[23].term;
        lblLSG.Text = ConfigParam.GlossaryData.lsg;
        lblCoor.Text = ConfigParam.GlossaryData.lbls.options[24].term;
        lblDate.Text = ConfigParam.GlossaryData.lbls.options[25].term;
        lblClass.Text = ConfigParam.GlossaryData.lbls.options[26].term;

        // All three empty-group placeholders share option 21 of lbls; SetObjectToForm hides each
        // one when its group has a matching code.
        RoadEmptyCheck.Text = ConfigParam.GlossaryData.lbls.options[21].term;
        StructureEmptyCheck.Text = ConfigParam.GlossaryData.lbls.options[21].term;
        OtherEmptyCheck.Text = ConfigParam.GlossaryData.lbls.options[21].term;
    }

    /// <summary>
    /// Shows the main pane and hides the other four, so exactly one pane is visible.
    /// </summary>
    private void MainItem_Clicked(object sender, EventArgs e) {
        TabContentMain.IsVisible = true;
        TabContentHazards.IsVisible = false;
        TabContentTraffic.IsVisible = false;
        TabContentInfra.IsVisible = false;
        TabContentPhoto.IsVisible = false;
    }
    /// <summary>
    /// Shows only the traffic pane.
    /// </summary>
    private void TRItem_Clicked(object sender, EventArgs e) {
        TabContentMain.IsVisible = false;
        TabContentHazards.IsVisible = false;
        TabContentTraffic.IsVisible = true;
        TabContentInfra.IsVisible = false;
        TabContentPhoto.IsVisible = false;
    }
    /// <summary>
    /// Shows only the infrastructure pane.
    /// </summary>
    private void IFItem_Clicked(object sender, EventArgs e) {
        TabContentMain.IsVisible = false;
        TabContentHazards.IsVisible = false;
        TabContentTraffic.IsVisible = false;
        TabContentInfra.IsVisible = true;
        TabContentPhoto.IsVisible = false;
    }
}
