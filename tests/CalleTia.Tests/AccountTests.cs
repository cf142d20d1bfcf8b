/*
 * Drives the app only through console-screen commands on the shared fixture: each app.Do returns
 * the screen text, which is checked for lines such as "Label name text", "Entry name \"value\""
 * and "ALERT title: message [OK]", while DbService shows what was stored. The "app" collection
 * shares one running app and one server, so each test begins with app.SignedOut() or
 * app.SignedIn() to settle alerts and navigation left by earlier tests. Tests that store another
 * language put English back in a finally block, because later tests expect English text. Register,
 * SetLanguage and Show wrap command sequences that several tests repeat.
 */
using CalleTia.Configuration;
using CalleTia.Services;
using CalleTia.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Screen;
using Xunit;

namespace CalleTia.Tests;

/// <summary>Sign in, register, and the account screens.</summary>
[Collection("app")]
public class AccountTests(AppFixture app)
{
    [Fact]
    public void SignInGoesToHomePageStoresTheUserAndFillsTheFlyoutHeader()
    {
        app.SignedOut();
        app.Do("type eLIuser marko");
        app.Do("type eLIpass Marko123!");

        // Signing in with the seeded credentials navigates away from the login page, so the
        // returned screen starts with the HomePage header.
        Assert.StartsWith("== HomePage:", app.Do("tap bLIsignin"));
        var user = DbService.GetUser(); // a start with a logged-in user goes straight to HomePage
        Assert.True(user.IsLogedIn);
        Assert.Equal("marko", user.Username);
        // ListaOpstina holds the value stored for marko at sign-in, here "1,2".
        Assert.Equal("1,2", user.ListaOpstina);
        // "menu" opens the flyout, so its header labels show up in the screen text.
        var menu = app.Do("menu");
        Assert.Contains("Label headerFullName Marko Petrovic", menu);
        Assert.Contains("Label headerEmail marko.petrovic@example.rs", menu);
        // Signing out again leaves the login page for whichever test runs next.
        app.SignedOut();
    }

    [Fact]
    public void SignInRejectsEmptyFieldsAndShowsTheServersStatus()
    {
        var screen = app.SignedOut();
        screen = app.Do("tap bLIsignin");
        // Empty fields are caught on the page: both required messages show and no ALERT appears.
        Assert.Contains("Label lblErrorUsername Username is required", screen);
        Assert.Contains("Label lblErrorPassword Password is required", screen);
        Assert.DoesNotContain("ALERT", screen);

        // Each tuple is a username, a password and the message expected for it; the trailing
        // comments give the matching status codes.
        foreach (var (user, password, message) in new[]
        {
            ("nobody", "Nobody123!", "User nobody does not exist."),      // 201
            ("marko", "Wrong123!", "The password is incorrect."),        // 202
            ("jelena", "Jelena123!", "Account jelena is not active.")    // 203
        })
        {
            app.Do($"type eLIuser {user}");
            app.Do($"type eLIpass {password}");
            screen = app.Do("tap bLIsignin");
            Assert.StartsWith("== LogInPage:", screen);
            Assert.Contains($"ALERT Login: {message} [OK]", screen);
            // The alert has to be answered before the form takes the next typed values.
            app.Do("answer OK");
            // A rejected sign-in stores no user.
            Assert.Null(DbService.GetUser());
        }
    }

    [Fact]
    public void WithoutTheServerSignInAndRegisterShowTheErrorAndTheFormAgain()
    {
        app.SignedOut();
        app.Do("type eLIuser marko");
        app.Do("type eLIpass Marko123!");
        // Offline points the host at a closed local port, checks the alert and answers it. The
        // screen captured with the alert still shows the sign-in form.
        var screen = app.Offline(() => app.Do("tap bLIsignin"), "Login: Connection refused");
        Assert.Contains("Button bLIsignin Sign in", screen);

        app.Do("tap GoToRegister");
        // Registration fails the same way offline, and the form keeps what was typed, such as the
        // username anaoffline.
        screen = app.Offline(() => Register("ana.offline@example.com", "anaoffline", "Ana12345!"), "Registration: Connection refused");
        Assert.Contains("Entry eREGusername \"anaoffline\"", screen);
        app.Do("back");
    }

    [Fact]
    public void LoginPageSwitchesToSerbianAndBack()
    {
        app.SignedOut();
        // SRBtn switches every login label, the placeholder and both buttons to Serbian.
        var screen = app.Do("tap SRBtn");
        Assert.Contains("Label lblWelcome Dobrodošli", screen);
        Assert.Contains("Entry eLIuser \"\" (Korisničko ime)", screen);
        Assert.Contains("Button bLIsignin Prijavi se", screen);
        Assert.Contains("Button GoToRegister Registruj se", screen);
        // The active language button is bold and the other one plain.
        Assert.Equal(FontAttributes.Bold, LoginButton("SRBtn").FontAttributes);
        Assert.Equal(FontAttributes.None, LoginButton("ENBtn").FontAttributes);
        app.Do("type eLIuser marko");
        app.Do("type eLIpass Wrong123!");
        // The server's message reaches the alert in the chosen language.
        Assert.Contains("ALERT Login: Lozinka nije ispravna. [OK]", app.Do("tap bLIsignin"));
        app.Do("answer OK");

        screen = app.Do("tap ENBtn");
        Assert.Contains("Label lblWelcome Welcome", screen);
        Assert.Contains("Button bLIsignin Sign in", screen);
        Assert.Equal(FontAttributes.Bold, LoginButton("ENBtn").FontAttributes);
    }

    [Fact]
    public void RegisterCreatesTheAccountAndReportsExistingUsernameAndEmail()
    {
        app.SignedOut();
        // The municipality picker lists Kraljevo first and Ivanjica second; Register picks index
        // 1.
        Assert.Contains("[Kraljevo | Ivanjica", app.Do("tap GoToRegister"));

        var screen = Register("ana.peric@example.com", "anaperic", "Ana12345!");
        Assert.Contains("ALERT Registration: You have registered successfully. [OK]", screen);
        // After a successful registration the form is cleared, so the username entry is empty.
        Assert.Contains("Entry eREGusername \"\" ()", screen);
        app.Do("answer OK");

        // The username and e-mail checks are separate: a new e-mail with the taken username fails
        // on the username, and the reverse fails on the e-mail.
        Assert.Contains("ALERT Registration: Username anaperic already exists. [OK]",
            Register("ana.other@example.com", "anaperic", "Ana12345!"));
        app.Do("answer OK");
        Assert.Contains("ALERT Registration: E-mail ana.peric@example.com already exists. [OK]",
            Register("ana.peric@example.com", "anaother", "Ana12345!"));
        app.Do("answer OK");
        app.Do("back");
    }

    [Fact]
    public void RegisterChecksEmptyFieldsEmailAndPasswordAndSendsNothing()
    {
        app.SignedOut();
        app.Do("tap GoToRegister");
        // With every field empty, all six required messages show at once.
        var screen = app.Do("tap bREGregister");
        foreach (var label in new[]
        {
            "lblErrorFName First name is required", "lblErrorLName Last name is required",
            "lblErrorOpstina Municipality is required", "lblErrorEmail E-mail is required",
            "lblErrorUsername Username is required", "lblErrorPassword Password is required"
        })
            Assert.Contains("Label " + label, screen);

        // Each address breaks a different rule: no @, a trailing dot, and no dot after the @.
        foreach (var email in new[] { "ana.example.com", "ana@example.com.", "ana@example" })
        {
            screen = Register(email, "anarules", "Ana12345!");
            Assert.Contains("Label lblErrorEmail The e-mail address is not valid", screen);
            Assert.DoesNotContain("lblErrorPassword", screen);
            Assert.DoesNotContain("ALERT", screen);
        }
        // 8-15 characters with a lowercase and an uppercase letter, a digit and a sign
        foreach (var password in new[] { "Ana123!", "Ana1234567890!xy", "ana12345!", "ANA12345!", "Anabcdef!", "Ana123456" })
        {
            // Each password breaks exactly one rule: 7 characters, 16 characters, no uppercase, no
            // lowercase, no digit, no sign.
            screen = Register("ana.rules@example.com", "anarules", password);
            Assert.Contains("Label lblErrorPassword The password needs 8-15 characters", screen);
            // Only the password error shows, which proves the e-mail passed its check.
            Assert.DoesNotContain("lblErrorEmail", screen);
            Assert.DoesNotContain("ALERT", screen);
        }
        // after a wrong format, an emptied field says it is required
        Register("ana.example.com", "anarules", "Ana123!");
        // Emptying e-mail and password replaces the earlier format errors with required messages.
        screen = Register("", "anarules", "");
        Assert.Contains("Label lblErrorEmail E-mail is required", screen);
        Assert.Contains("Label lblErrorPassword Password is required", screen);
        app.Do("back");
    }

    [Fact]
    public void ForgotPasswordOpensItsScreen()
    {
        app.SignedOut();
        // GoToReset on the login page opens the forgot password screen.
        var screen = app.Do("tap GoToReset");
        Assert.StartsWith("== ForgetPasswordPage: Forgot password ==", screen);
        Assert.Contains("Label lblFPheader FORGOT PASSWORD", screen);
        Assert.Contains("Label lblForgotMessage Enter your username or e-mail", screen);
        Assert.Contains("Label lblFPuser Username", screen);
        Assert.Contains("Label lblOr or", screen);
        Assert.Contains("Label lblFPemail E-mail", screen);
        Assert.Contains("Button bFPrequest Request password reset", screen);
        app.Do("back");
    }

    [Fact]
    public void ProfileShowsTheSignedInUser()
    {
        app.SignedIn();
        var screen = app.Do("menu Profile");
        Assert.StartsWith("== ProfilePage: Profile ==", screen);
        Assert.Contains("Entry eREGfirstname \"Marko\"", screen);
        Assert.Contains("Entry eREGlastname \"Petrovic\"", screen);
        // The municipalities show as names joined by a comma.
        Assert.Contains("Entry eOpstine \"Kraljevo,Ivanjica\"", screen);
        Assert.Contains("Entry eREGemail \"marko.petrovic@example.rs\"", screen);
        Assert.Contains("Entry eREGphoneno \"+381641234567\"", screen);
        Assert.Contains("Entry eREGusername \"marko\"", screen);
    }

    [Fact]
    public void SettingsMakesTheChosenLanguageActive()
    {
        app.SignedIn();
        // The picker line shows the selected item and then every option in brackets; index 1 is
        // Srpski.
        Assert.Contains("Picker pLng English [English | Srpski]", app.Do("menu Settings"));
        try
        {
            app.Do("pick pLng 1");
            var screen = app.Do("tap btnUpdate");
            Assert.Contains("Label MsgInfo Language changed.", screen);
            Assert.Equal("sr", DbService.GetLng().Code); // the next start loads it
            // Exactly one stored language is active after the update.
            Assert.Single(DbService.GetLngs(), l => l.IsActive);
            // The in-memory glossary is reloaded too, so options[9] now holds the Serbian term.
            Assert.Equal("Podešavanja", ConfigParam.GlossaryData.btns.options[9].term);
        }
        finally
        {
            // English is restored even when an assertion fails, so later tests still see English
            // text.
            SetLanguage(0);
        }
        Assert.Equal("en", DbService.GetLng().Code);
        app.SignedOut();
    }

    [Fact]
    public void TheStoredLanguageDecidesThePagesBuiltAfterIt()
    {
        app.SignedIn();
        try
        {
            SetLanguage(1);
            ((App)Application.Current).GetLang(); // what the next start does
            // GetLang loads the stored language into ConfigParam.AppLanguage.
            Assert.Equal("sr", ConfigParam.AppLanguage);
            // Pages built after that point take their text from the Serbian glossary.
            var policy = Show(() => new PolicyPage());
            Assert.Contains("WebView PContent Kao razvojni tim", policy);
            foreach (var section in new[] { "Informacije o lokaciji:", "Kako koristimo vaše informacije:", "Kako delimo vaše informacije:", "Kontaktirajte nas:" })
                Assert.Contains(section, policy);
            // No English section heading is left on the Serbian policy page.
            Assert.DoesNotContain("Location information", policy);
            Assert.Contains("WebView PContent Hvala vam što ste izabrali", Show(() => new TermsPage()));
            Assert.Contains("Label lblVeryLowClass Veoma nizak prioritet (klasa 1)", Show(() => new LegendPage()));
        }
        finally
        {
            SetLanguage(0);
        }
        // With English stored again, a newly built PolicyPage shows the English text.
        Assert.Contains("WebView PContent As the development team", Show(() => new PolicyPage()));
        app.SignedOut();
    }

    [Fact]
    public void PrivacyPolicyShowsTheEnglishText()
    {
        app.SignedIn();
        var screen = app.Do("menu Privacy policy");
        Assert.StartsWith("== PolicyPage: Privacy policy ==", screen);
        Assert.Contains("WebView PContent As the development team of the mobile application", screen);
        foreach (var section in new[] { "Information We Collect:", "Information You Provide to Us:", "Device Information:", "Location information:", "How We Use Your Information:", "Contact Us:" })
            Assert.Contains(section, screen);
    }

    [Fact]
    public void TermsOfUseShowsTheEnglishText()
    {
        app.SignedIn();
        var screen = app.Do("menu Terms of use");
        Assert.StartsWith("== TermsPage: Terms of use ==", screen);
        Assert.Contains("WebView PContent Thank you for choosing to use our mobile application!", screen);
    }

    [Fact]
    public void LegendShowsThePriorityClasses()
    {
        app.SignedIn();
        // BaseLayers on the home page opens the legend.
        var screen = app.Do("tap BaseLayers");
        Assert.StartsWith("== LegendPage: Legend ==", screen);
        Assert.Contains("Label lblVeryLowClass Very low priority (class 1)", screen);
        Assert.Contains("Label lblVeryHighClass Very high priority (class 5)", screen);
        Assert.Contains("Label lblOther No priority class", screen);
        Assert.Contains("Label lblGeoDeviceNotExported My observations (on this device)", screen);
        app.Do("back");
    }

    [Fact]
    public void LogOutFromTheFlyoutFooterReturnsToTheLoginPage()
    {
        app.SignedIn();
        // The logout button sits in the flyout footer.
        Assert.Contains("Button btnLogout Log out", app.Do("menu"));

        Assert.StartsWith("== LogInPage: Log In ==", app.Do("tap btnLogout"));
        Assert.Null(DbService.GetUser()); // the next start shows the login page
        // The user row stays in the database, with IsLogedIn cleared.
        Assert.Contains(DbService.GetUsers(), u => u.Username == "marko" && !u.IsLogedIn);
    }

    /// <summary>
    /// Reads a named button on the current page so its font attributes can be checked.
    /// </summary>
    Button LoginButton(string name) => ((Page)Shell.Current.CurrentPage).FindByName<Button>(name);

    /// <summary>
    /// Fills first name, last name and municipality index 1 with fixed values, then taps register
    /// and returns the screen after the tap.
    /// </summary>
    string Register(string email, string username, string password)
    {
        app.Do("type eREGfirstname Ana");
        app.Do("type eREGlastname Peric");
        app.Do("pick pREGmunicipality 1");
        app.Do("type eREGemail " + email);
        app.Do("type eREGusername " + username);
        app.Do("type eREGpass " + password);
        return app.Do("tap bREGregister");
    }

    /// <summary>Settings: picks the language at that index and updates.</summary>
    void SetLanguage(int index)
    {
        // Settle first answers pending alerts and returns to the root, so the menu command works.
        app.Settle();
        app.Do("menu Settings");
        app.Do($"pick pLng {index}");
        app.Do("tap btnUpdate");
    }

    /// <summary>Opens a page built now (as the next start would build it) and returns the screen.</summary>
    string Show(Func<Page> page)
    {
        // page() runs inside Run, so the page is built at that moment, with the language currently
        // loaded; back pops it again after the screen is captured.
        UiSynchronizationContext.Instance.Run(() => Shell.Current.Navigation.PushAsync(page()));
        var screen = app.Do("show");
        app.Do("back");
        return screen;
    }
}
