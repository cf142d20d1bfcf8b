/*
 * Fills the flyout header with a logged-in label taken from glossary data, then the stored user's
 * name and email.
 */
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;

namespace CalleTia;

public partial class FlyoutHeader : StackLayout
{
    public FlyoutHeader()
    {
        InitializeComponent();
        SetUpLabels();
        User user = DbService.GetUser();
        // Without a stored user, the name and email labels keep their XAML values.
        if(user != null)
        {
            headerFullName.Text = user.FirstName + " " + user.LastName;
            headerEmail.Text = user.Email;
        }
    }

    private void SetUpLabels()
    {
        this.loggedIn.Text = ConfigParam.GlossaryData.dm_account.options[32].term;
    }
}
