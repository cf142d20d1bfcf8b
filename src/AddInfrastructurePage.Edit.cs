/*
 * Saves edits to an infrastructure damage record and handles photo capture and help pop-ups for
 * the form page. The edit method loads the stored record for the current observation id,
 * overwrites its fields from the page's check boxes and entries, and writes it back through
 * DbService. The photo handler copies a camera capture into the app cache and records its path in
 * the shared ConfigParam.ImagesPaths list. The edit method reads INFGuid.Value before its HasValue
 * check, so it needs an id to be set when it is called.
 */
using BruTile;
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Button = Microsoft.Maui.Controls.Button;
using Color = Microsoft.Maui.Graphics.Color;

namespace CalleTia;

public partial class AddInfrastructurePage : ContentPage

{
    /// <summary>
    /// Builds the affected-road value from the ClassIds of the checked boxes in a fixed order:
    /// roads 1 to 6, then structures 1 to 6, then others 1 to 5. Each checked box appends its id
    /// and a comma, so checking road2 and structure1 gives "road2id,structure1id,".
    /// </summary>
    async void EditInfrastructureToObject()
    {
        Infrastructure editObject = DbService.GetInfrastructure(INFGuid.Value);

        string roadList = string.Empty;

        if (cbINFroad1.IsChecked)
        {
            roadList = roadList + this.cbINFroad1.ClassId + ",";
        }
        if (cbINFroad2.IsChecked)
        {
            roadList = roadList + this.cbINFroad2.ClassId + ",";
        }
        if (cbINFroad3.IsChecked)
        {
            roadList = roadList + this.cbINFroad3.ClassId + ",";
        }
        if (cbINFroad4.IsChecked)
        {
            roadList = roadList + this.cbINFroad4.ClassId + ",";
        }
        if (cbINFroad5.IsChecked)
        {
            roadList = roadList + this.cbINFroad5.ClassId + ",";
        }
        if (cbINFroad6.IsChecked)
        {
            roadList = roadList + this.cbINFroad6.ClassId + ",";
        }
        if (cbINFstructure1.IsChecked)
        {
            roadList = roadList + this.cbINFstructure1.ClassId + ",";
        }
        if (cbINFstructure2.IsChecked)
        {
            roadList = roadList + this.cbINFstructure2.ClassId + ",";
        }
        if (cbINFstructure3.IsChecked)
        {
            roadList = roadList + this.cbINFstructure3.ClassId + ",";
        }
        if (cbINFstructure4.IsChecked)
        {
            roadList = roadList + this.cbINFstructure4.ClassId + ",";
        }
        if (cbINFstructure5.IsChecked)
        {
            roadList = roadList + this.cbINFstructure5.ClassId + ",";
        }
        if (cbINFstructure6.IsChecked)
        {
            roadList = roadList + this.cbINFstructure6.ClassId + ",";
        }
        if (cbINFother1.IsChecked)
        {
            roadList = roadList + this.cbINFother1.ClassId + ",";
        }
        if (cbINFother2.IsChecked)
        {
            roadList = roadList + this.cbINFother2.ClassId + ",";
        }
        if (cbINFother3.IsChecked)
        {
            roadList = roadList + this.cbINFother3.ClassId + ",";
        }
        if (cbINFother4.IsChecked)
        {
            roadList = roadList + this.cbINFother4.ClassId + ",";
        }
        if (cbINFother5.IsChecked)
        {
            roadList = roadList + this.cbINFother5.ClassId + ",";
        }
        // Drops the trailing comma that the last append left, so "a,b," becomes "a,b". An empty
        // string, meaning nothing was checked, is stored as it is.
        editObject.AffectedRoad = roadList.Length > 0 ? roadList.Remove(roadList.Length - 1, 1) : roadList;
        editObject.RoadWidth = Convert.ToDouble(eINFroadwidth.Text);
        // Each optional measure is stored as null when its entry is empty and is otherwise parsed
        // as a double in the current culture.
        editObject.ApshaltLayers = !string.IsNullOrEmpty(eINFapshaltlayers.Text) ? Convert.ToDouble(eINFapshaltlayers.Text) : null;
        editObject.ConcreteLayers = !string.IsNullOrEmpty(eINFconcretelayers.Text) ? Convert.ToDouble(eINFconcretelayers.Text) : null;
        editObject.CobbledStone = !string.IsNullOrEmpty(eINFcobbledstone.Text) ? Convert.ToDouble(eINFcobbledstone.Text) : null;
        editObject.PavementStructure = !string.IsNullOrEmpty(eINFpavementstructure.Text) ? Convert.ToDouble(eINFpavementstructure.Text) : null;
        editObject.EmbankmentHeight = !string.IsNullOrEmpty(eINFembankmentheight.Text) ? Convert.ToDouble(eINFembankmentheight.Text) : null;
        editObject.DrainageElements = !string.IsNullOrEmpty(eINFdrainageelements.Text) ? Convert.ToDouble(eINFdrainageelements.Text) : null;
        editObject.BridgeSurfaceRepair = !string.IsNullOrEmpty(eINFbridgesurfacerepair.Text) ? Convert.ToDouble(eINFbridgesurfacerepair.Text) : null;
        editObject.BridgeStructureRepair = !string.IsNullOrEmpty(eINFbridgestructurerepair.Text) ? Convert.ToDouble(eINFbridgestructurerepair.Text) : null;
        editObject.BridgeLength = !string.IsNullOrEmpty(eINFbridgelength.Text) ? Convert.ToDouble(eINFbridgelength.Text) : null;
        editObject.WallRepairLength = !string.IsNullOrEmpty(eINFwallrepairlength.Text) ? Convert.ToDouble(eINFwallrepairlength.Text) : null;
        editObject.NewWallLength = !string.IsNullOrEmpty(eINFnewwalllength.Text) ? Convert.ToDouble(eINFnewwalllength.Text) : null;
        editObject.DrainageObjects = !string.IsNullOrEmpty(eINFdrainageobjects.Text) ? Convert.ToDouble(eINFdrainageobjects.Text) : null;
        // This field is parsed as an integer, so an entry with a decimal part throws here instead
        // of being rounded.
        editObject.OtherInfrastructure = !string.IsNullOrEmpty(eINFotherinfrastructure.Text) ? Convert.ToInt32(eINFotherinfrastructure.Text) : null;
        editObject.SurfaceCourse = CheckedSurface;

        // The uuid is copied onto the record before UpdateInfrastructure so that the stored row
        // stays tied to the current observation.
        if (INFGuid.HasValue)
        {
            editObject.Observation_uuid = (Guid)INFGuid;
            DbService.UpdateInfrastructure(editObject);
        }
    }

 
    /// <summary>
    /// Does nothing when the device cannot capture or when the user cancels, because the capture
    /// call then returns null. The photo is saved in the cache directory under its own file name.
    /// </summary>
    public async void TakePhoto(object sender, EventArgs e)
    {
        if (MediaPicker.Default.IsCaptureSupported)
        {
            FileResult photo = await MediaPicker.Default.CapturePhotoAsync();

            if (photo != null)
            {
                // save the file into local storage
                string localFilePath = Path.Combine(FileSystem.CacheDirectory,photo.FileName);

                using Stream sourceStream = await photo.OpenReadAsync();
                using FileStream localFileStream = File.OpenWrite(localFilePath);

                // The using declarations close both streams when the block ends, which is after
                // the copy has finished.
                await sourceStream.CopyToAsync(localFileStream);

                // The path is added only after the file is fully written, so other code that reads
                // the list finds a complete image.
                ConfigParam.ImagesPaths.Add(localFilePath);
            }
        }
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        // The button's CommandParameter is an index into the glossary's affected-road options.
        // Convert.ToInt32 accepts it as a string or as a number, so "2" shows the description of
        // the third option.
        var index = ((ImageButton)sender).CommandParameter;
        await DisplayAlert("Info", ConfigParam.GlossaryData.dm_affected_road.options[Convert.ToInt32(index)].description.ToString(), "OK");
    }
}
