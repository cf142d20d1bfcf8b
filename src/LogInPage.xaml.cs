/*
 * Runs the sign-in screen. On construction it checks the locally stored user and, if one is logged
 * in, starts navigation to the home route. Otherwise it shows the form. Signing in validates both
 * entries, swaps the form for a spinner and posts the credentials to the configured login URL. It
 * then reads statusId from the JSON reply: "200" saves or updates the user locally and navigates
 * home, while other codes become a localized alert. Language buttons load an embedded JSON
 * glossary into the shared ConfigParam.GlossaryDataAuth and reapply every label and message.
 */
namespace CalleTia;

using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using CalleTia.ViewModels;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Threading.Tasks;

public partial class LogInPage : global::Microsoft.Maui.Controls.ContentPage
{
    // messages for unsuccessful login
    private string _wrongusername = ConfigParam.GlossaryDataAuth.wrong_user;
    /// <summary>
    /// These start from whatever glossary is loaded when the page is built; SetLabels overwrites
    /// them when the language changes.
    /// </summary>
    private string _notexists = ConfigParam.GlossaryDataAuth.not_exists;
    private string _passwordincorrect = ConfigParam.GlossaryDataAuth.pass_incorrect;
    private string _account = ConfigParam.GlossaryDataAuth.account;
    private string _notactive = ConfigParam.GlossaryDataAuth.not_active;
    private string _error403 = ConfigParam.GlossaryDataAuth.error_403;

	public LogInPage(LogInPageViewModel logInPageViewModel)
	{
        // check if the user is logged in
        User user = DbService.GetUser();

        // GoToAsync is not awaited, so the constructor still goes on to build the form below while
        // the navigation runs.
        if (user != null && user.IsLogedIn)
        {
            Shell.Current.FlyoutHeader = new FlyoutHeader();
            Shell.Current.GoToAsync("//HomePage");
        }
        //if log out, continue with login

        InitializeComponent();
        SetLabels();
        
        // initialisation of user interface
        LoadSymbol.IsVisible = false;
        LoadSymbol.IsRunning = false;
        LoadSymbol.IsEnabled = false;
        LoginContent.IsVisible = true;
        SetStartElements();
        // Bindings in the page resolve against the page's own members.
        BindingContext = this;

	}

    // show just login page 
    protected override void OnAppearing()
    {
        // A successful login leaves the spinner showing and the form hidden, so this restores the
        // form and clears both entries each time the page is shown.
        base.OnAppearing();
        LoadSymbol.IsVisible = false;
        LoadSymbol.IsRunning = false;
        LoadSymbol.IsEnabled = false;
        LoginContent.IsVisible = true;
        eLIuser.Text = string.Empty;
        eLIpass.Text = string.Empty;
    }

    // after LogIn button clicked
    private async void GoToLogIn_Clicked(object sender, EventArgs e)
    {
        string loginMsg = string.Empty;
        // Hides errors from an earlier attempt so that only fields missing now are flagged.
        SetStartElements();
        if (!validationCheck())
        {
            return;
        }

        LoginContent.IsVisible = false;
        LoadSymbol.IsVisible = true;
        LoadSymbol.IsRunning = true;
        LoadSymbol.IsEnabled = true;


        // username and password entries
        string _username = eLIuser.Text;
        string password = eLIpass.Text;

        // method for data check
        JObject res = new JObject { ["statusId"] = string.Empty };
        // The default holds an empty statusId, so a failed request or unparsable reply falls into
        // the else branch. No code matches there, so the alert shows the exception message kept in
        // loginMsg.
        try
        {
            res = JObject.Parse(await SignInAsync(_username, password));
        }
        catch (Exception ex)
        {
            loginMsg = ex.Message;
        }

        string statusId = (string)res["statusId"];

        // if result was successful
        if (statusId.Equals("200") )
        {

            // get info from result
            string firstName = (string)res["firstName"];
            string lastName = (string)res["lastName"];
            string email = (string)res["email"];
            string userguid = (string)res["id"];
            string phoneNumber = (string)res["phoneNumber"];

            // write in JSON string all elements from array
            string lsgidArray = string.Join(",", res["lsgid_lst"]);

            // create user object for next page 
            User _user = new User
            {
                Id = userguid,
                FirstName = firstName,
                LastName = lastName,
                Email = email,
                Username = _username,
                PhoneNumber = phoneNumber,
                Status = 0, // hardcoded
                BrojLogovanja = 0, // hardcoded
                ListaOpstina = lsgidArray,
                IsGuest = false,
                IsLogedIn = true
            };

            // add this user in database
            try
            {
                // Usernames are compared exactly and case-sensitively: an existing match is
                // updated, otherwise a new row is added.
                if (DbService.GetUsers().Where(u => u.Username.Equals(_username)).Count() > 0)
                    DbService.UpdateUser(_user);
                else
                    DbService.AddUser(_user);
                
            }
            catch (Exception)
            {
                throw;
            }
            

            Shell.Current.FlyoutHeader = new FlyoutHeader();
            await Shell.Current.GoToAsync("//HomePage");

        }
        else // check wrong result
        {
			// Messages are concatenated without added spaces. For example, 201 for user "ana"
			// gives wrong_user + "ana" + not_exists. A code not listed here leaves loginMsg as it
			// was, either empty or the exception text.
			if( statusId.Equals("201"))
                loginMsg= _wrongusername + _username + _notexists;
                else if (statusId.Equals("202"))
                loginMsg = _passwordincorrect;
                else if (statusId.Equals("203"))
                    loginMsg = _account + _username + _notactive;
                else if (statusId.Equals("403"))
                    loginMsg = _error403;
        

            LoadSymbol.IsVisible = false;
            LoadSymbol.IsRunning = false;
            LoadSymbol.IsEnabled = false;
            LoginContent.IsVisible = true;

            // pop up window - resulting message
            await DisplayAlert("Login", loginMsg, "OK");
        }
    }

    // method for HTTP request to SignIn user
    private async Task<string> SignInAsync(string username, string password)
    {
        // Host and service path are joined as plain strings, so any separating slash must already
        // be in one of them.
        var url = ConfigParam.Host + ConfigParam.ApiLoginService;
        var userJson = new User
        {
            Username = username,
            Password = password,
            Token = ConfigParam.webApiToken
        };

        // The body is read whatever the HTTP status, because success is judged from the statusId
        // inside it. A non-JSON body makes JObject.Parse throw in the caller.
        HttpClient client = new HttpClient();
        var response = await client.PostAsJsonAsync(url, userJson);
        var content = await response.Content.ReadAsStringAsync();

        return content;
    }
     
    private bool validationCheck()
    {
        // Both fields are checked before returning, so both error labels can appear at once.
        bool test = true;

        if (string.IsNullOrEmpty(eLIuser.Text))
        {
            lblErrorUsername.IsVisible = true;
            test = false;
        }
        if (string.IsNullOrEmpty(eLIpass.Text))
        {
            lblErrorPassword.IsVisible = true;
            test = false;
        }

        return test;
    }
	// hide these elements at start
    private void SetStartElements()
    {
        lblErrorUsername.IsVisible = false;
        lblErrorPassword.IsVisible = false;
    }
   
    private async void GoToReset_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new ForgetPasswordPage());
    }

    private async void GoToRegister_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new RegisterPage());
        
    }


     
    // updating UI after wirh selected language
    private void SetLabels()
    {
        lblWelcome.Text = ConfigParam.GlossaryDataAuth.welcome;
        lblSignInContinue.Text = ConfigParam.GlossaryDataAuth.sign_in_continue; ;
        eLIuser.Placeholder = ConfigParam.GlossaryDataAuth.username;
        lblErrorUsername.Text = ConfigParam.GlossaryDataAuth.username_required;
        eLIpass.Placeholder = ConfigParam.GlossaryDataAuth.password;
        lblErrorPassword.Text = ConfigParam.GlossaryDataAuth.password_required;
        GoToReset.Text = ConfigParam.GlossaryDataAuth.forgot_password_q;
        bLIsignin.Text = ConfigParam.GlossaryDataAuth.sign_in;
        lblNewUser.Text = ConfigParam.GlossaryDataAuth.new_user_q;
        GoToRegister.Text = ConfigParam.GlossaryDataAuth.register;
        // Refreshing the message fields here makes later login alerts use the newly chosen
        // language as well.
        _wrongusername = ConfigParam.GlossaryDataAuth.wrong_user;
        _notexists = ConfigParam.GlossaryDataAuth.not_exists;
        _passwordincorrect = ConfigParam.GlossaryDataAuth.pass_incorrect;
        _account = ConfigParam.GlossaryDataAuth.account;
        _notactive = ConfigParam.GlossaryDataAuth.not_active;
        _error403 = ConfigParam.GlossaryDataAuth.error_403;

    }
    // event handler for language selection
	// set current langage for login page
    private void Lng_Clicked(object sender, EventArgs e)
    {
        // parameter from buttons
        string language = ((Button)sender).CommandParameter as string;

        // Only "sr" bolds the SR button; any other parameter bolds EN.
        if (language.Equals("sr"))
        {
            SRBtn.FontAttributes = FontAttributes.Bold;
            ENBtn.FontAttributes = FontAttributes.None;
        }
        else
        {
            SRBtn.FontAttributes = FontAttributes.None;
            ENBtn.FontAttributes = FontAttributes.Bold;
        }

        SetLanguagesForAuthPage(language);
    }
    // method that changes dictinary and language
    // from json file
	// it depends of button clicked
    private void SetLanguagesForAuthPage(string Lng)
    {
        // The embedded resource name is built as assembly name, folder and file. For example, "sr"
        // gives "<assembly>.Language.sr-auth.json" from the assembly that holds MainPage.
        string name = Lng + "-auth.json";
        string directory = "Language"; ;
        var assembly = typeof(MainPage).GetTypeInfo().Assembly;
        using (var stream = new StreamReader(assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{directory}.{name}")))
        {
            // This replaces the shared glossary object, so anything that reads
            // ConfigParam.GlossaryDataAuth afterwards gets the new language, not only this page.
            ConfigParam.GlossaryDataAuth = JsonConvert.DeserializeObject<GlossaryAuth>(stream.ReadToEnd());
        }
       
        SetLabels();
    }
}
