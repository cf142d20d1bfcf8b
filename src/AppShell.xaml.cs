/*
 * Builds the app's navigation shell: the constructor labels menu items from the configured
 * glossary and registers page routes, and logout clears the stored user's login flag before
 * showing the login page.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using CalleTia.ViewModels;
using CalleTia.Views;

namespace CalleTia;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();

        BindingContext = new AppShellViewModel();

        // Each title is read from a fixed position in a glossary list, so reordering those lists
        // changes the labels shown here.
        this.TitleHome.Title = ConfigParam.GlossaryData.btns.options[14].term;
        this.TitleObservations.Title = ConfigParam.GlossaryData.btns.options[8].term;
        this.TitleLinks.Title = ConfigParam.GlossaryData.lbls_links_sublinks.options[61].term;
        this.TitleProfile.Title = ConfigParam.GlossaryData.dm_account.options[16].term;
        this.TitleSettings.Title = ConfigParam.GlossaryData.btns.options[9].term;
        this.TitlePPolicy.Title = ConfigParam.GlossaryData.btns.options[10].term;
        this.TitleTerms.Title = ConfigParam.GlossaryData.btns.options[11].term;
        this.btnLogout.Text = ConfigParam.GlossaryData.dm_menu.options[6].term;

        DbService.GetUser();

        // Registering each page under its class name lets GoToAsync navigate with nameof(...)
        // strings.
        Routing.RegisterRoute(nameof(HomePage), typeof(HomePage));
        Routing.RegisterRoute(nameof(ObservationsPage), typeof(ObservationsPage));

        Routing.RegisterRoute(nameof(ProfilePage), typeof(ProfilePage));
        Routing.RegisterRoute(nameof(SettingsPage), typeof(SettingsPage));
        Routing.RegisterRoute(nameof(PolicyPage), typeof(PolicyPage));
        Routing.RegisterRoute(nameof(TermsPage), typeof(TermsPage));
        Routing.RegisterRoute(nameof(LogInPage), typeof(LogInPage));
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        DbService.GetUser();
    }
    private void btnLogout_Clicked(object sender, EventArgs e)
    {
        User u = DbService.GetUser();
        // The cleared flag goes through UpdateUser so the logged-out state is saved, not only held
        // in this object.
        u.IsLogedIn = false;
        DbService.UpdateUser(u);

        // The leading "//" makes this an absolute Shell route, so the login page replaces the
        // current navigation stack.
        Shell.Current.GoToAsync($"//{nameof(LogInPage)}");
    }
}
