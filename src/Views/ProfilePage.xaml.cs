/*
 * Fills a profile page whose labels and title come from fixed positions in the glossary held by
 * ConfigParam, and whose fields come from the user that DbService.GetUser returns. The constructor
 * runs InitializeComponent first so the named controls exist before either step writes to them.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using CalleTia.Views;

namespace CalleTia.Views;

public partial class ProfilePage : ContentPage
{
    public ProfilePage()
    {
        InitializeComponent();
        SetUpLabels();
        LoadProfileInfo();
        Title = ConfigParam.GlossaryData.dm_menu.options[4].term;
        
    }
    private void LoadProfileInfo()
    {
        User u = DbService.GetUser();
     
        eREGfirstname.Text = u.FirstName;
        eREGlastname.Text = u.LastName;
        eREGemail.Text = u.Email;
        eREGphoneno.Text = u.PhoneNumber;
        eREGusername.Text = u.Username;
        List<Opstina> ldop = u.ListaOpstinaNiz;
        string listaop = "";
        // Each name is appended with a trailing comma, so two municipalities "A" and "B" give
        // "A,B,".
        foreach(Opstina op in ldop)
        {
            listaop = listaop  + op.Name  + ",";
        }
        // This strips the final comma, turning "A,B," into "A,B". With no municipalities the text
        // stays empty, and the length check keeps Remove from being called with a negative index.
        if (listaop.Length > 0)
            listaop = listaop.Remove(listaop.Length - 1, 1);
        eOpstine.Text = listaop;
    }
    private void SetUpLabels()
    {
        // Each label uses a hard-coded index into a glossary options list, so reordering those
        // lists changes which term appears.
        lblProfile.Text = ConfigParam.GlossaryData.dm_account.options[16].term;
        lblREGfirstname.Text = ConfigParam.GlossaryData.dm_account.options[9].term;
        lblREGlastname.Text = ConfigParam.GlossaryData.dm_account.options[10].term;
        lblREGemail.Text = ConfigParam.GlossaryData.dm_account.options[11].term;
        lblREGusername.Text = ConfigParam.GlossaryData.d_quantit_processes.options[1].term;
        lblREGmunicipality.Text = ConfigParam.GlossaryData.lbls.options[13].term;
        lblREGphoneno.Text = ConfigParam.GlossaryData.lbls.options[14].term;


    }


}
