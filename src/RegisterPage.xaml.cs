/*
 * Runs a registration form page: the constructor fills every label from a glossary, hides the
 * spinner and loads the municipality picker. A click first validates all fields, showing the error
 * label of each one that fails. Only if every check passes does it swap the form for the spinner
 * and post a User as JSON to the registration endpoint. The response body, or an exception
 * message, picks the alert text, and then the form comes back. A successful registration also
 * clears every input.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Microsoft.Maui.Controls;

namespace CalleTia
{
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// These texts are read once, when the page is created, and are reused to build the alert
        /// messages.
        /// </summary>
        private string _registersuccess = ConfigParam.GlossaryDataAuth.register_success;
        private string _email = ConfigParam.GlossaryDataAuth.email;
        private string _username = ConfigParam.GlossaryDataAuth.username;
        private string _alreadyexists = ConfigParam.GlossaryDataAuth.already_exists;
        private string _error403 = ConfigParam.GlossaryDataAuth.error_403;
        private string _error405 = ConfigParam.GlossaryDataAuth.error_405;
        private string _registration = ConfigParam.GlossaryDataAuth.registration;
        private string _emailformat = ConfigParam.GlossaryDataAuth.email_wrong_format;
        private string _passformat = ConfigParam.GlossaryDataAuth.pass_wrong_format;

        public RegisterPage()
        {
            InitializeComponent();
            SetLabels();
            Title = ConfigParam.GlossaryDataAuth.register;
            // The spinner starts hidden and the form starts visible. GoToSignUp_Clicked flips
            // these same four properties while the request runs, then flips them back.
            LoadSymbol.IsVisible = false;
            LoadSymbol.IsRunning = false;
            LoadSymbol.IsEnabled = false;
            LoginContent.IsVisible = true;
            SetStartElements();
            // The click handler casts SelectedItem to Opstina, so this list must hold Opstina
            // items.
            pREGmunicipality.ItemsSource = DbService.GetOpstine();
            BindingContext = this;
        }

        private async void GoToSignUp_Clicked(object sender, EventArgs e)
        {
            // Hides the error labels left from an earlier attempt, so ValidationCheck shows only
            // the fields that still fail.
            SetStartElements();
            if (!ValidationCheck())
            {
                return;
            }

            LoginContent.IsVisible = false;
            LoadSymbol.IsVisible = true;
            LoadSymbol.IsRunning = true;
            LoadSymbol.IsEnabled = true;

            string firstName = eREGfirstname.Text;
            string lastName = eREGlastname.Text;
            string email = eREGemail.Text;
            string phoneNumber = eREGphoneno.Text;
            // This is a one-element list holding the chosen municipality's Lsg_id. ValidationCheck
            // has already rejected SelectedIndex -1, so an item is selected here.
            List<int> opstinaIds = new List<int>() { ((Opstina)pREGmunicipality.SelectedItem).Lsg_id };
            string username = eREGusername.Text;
            string password = eREGpass.Text;

            string result;
            string message = string.Empty;
            try
            {
                result = await SignUpAsync(firstName, lastName, email, phoneNumber, opstinaIds, username, password);
            }
            catch (Exception ex)
            {
                // If the post throws, the exception text becomes both result and message. No
                // branch below matches it, so the alert shows that text.
                result = message = ex.Message;
            }
            // The body is compared as plain text. Any body other than these five codes leaves
            // message empty, so the alert shows only its title and OK.
            if (result.Equals("200"))
            {
                message = _registersuccess;
                ClearTextValues();
            }
            else if (result.Equals("201"))
            {
                message = _email + " " + email + _alreadyexists;
            }
            else if (result.Equals("202"))
            {
                message = _username + " " + username + _alreadyexists;
            }
            else if (result.Equals("403"))
            {
                message = _error403;
            }
            else if (result.Equals("405"))
            {
                message = _error405;
            }

            LoadSymbol.IsVisible = false;
            LoadSymbol.IsRunning = false;
            LoadSymbol.IsEnabled = false;
            LoginContent.IsVisible = true;
            // The alert is not awaited, so the handler returns while the alert is still open.
            DisplayAlert(_registration, message, "OK");
        }

        /// <summary>
        /// Names, email and username are trimmed, but phone and password are sent as typed. The
        /// result is the raw response body whatever the HTTP status, so the caller reads codes from
        /// the body rather than from response.StatusCode.
        /// </summary>
        private async Task<string> SignUpAsync(string firstName, string lastName, string email, string phoneNumber, List<int> opstinaId, string username, string password)
        {
            string url = ConfigParam.Host + ConfigParam.ApiRegistrationService;
            User user = new User()
            {
                FirstName = firstName.Trim(),
                LastName = lastName.Trim(),
                Email = email.Trim(),
                ListaOpstinaID = opstinaId,
                PhoneNumber = phoneNumber,
                Username = username.Trim(),
                Password = password,
                Token = ConfigParam.webApiToken
            };

            HttpResponseMessage response = await new HttpClient().PostAsJsonAsync(url, user);
            return await response.Content.ReadAsStringAsync();
        }

        private void SetStartElements()
        {
            lblErrorFName.IsVisible = false;
            lblErrorLName.IsVisible = false;
            lblErrorOpstina.IsVisible = false;
            lblErrorEmail.IsVisible = false;
            lblErrorUsername.IsVisible = false;
            lblErrorPassword.IsVisible = false;
        }

        private void ClearTextValues()
        {
            eREGfirstname.Text = string.Empty;
            eREGlastname.Text = string.Empty;
            eREGemail.Text = string.Empty;
            eREGphoneno.Text = string.Empty;
            eREGusername.Text = string.Empty;
            eREGpass.Text = string.Empty;
            // Index -1 clears the picker, so the next validation flags the municipality again.
            pREGmunicipality.SelectedIndex = -1;
        }

        /// <summary>
        /// Every check runs without stopping at the first failure, so all errors show at once. The
        /// email and password labels each have two texts. The required text is set first, and the
        /// format text replaces it only when the field is non-empty but malformed.
        /// </summary>
        private bool ValidationCheck()
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(eREGfirstname.Text))
            {
                lblErrorFName.IsVisible = true;
                isValid = false;
            }
            if (string.IsNullOrEmpty(eREGlastname.Text))
            {
                lblErrorLName.IsVisible = true;
                isValid = false;
            }
            if (pREGmunicipality.SelectedIndex == -1)
            {
                lblErrorOpstina.IsVisible = true;
                isValid = false;
            }
            if (string.IsNullOrEmpty(eREGemail.Text))
            {
                lblErrorEmail.IsVisible = true;
                lblErrorEmail.Text = ConfigParam.GlossaryDataAuth.email_required;
                isValid = false;
            }
            if (string.IsNullOrEmpty(eREGusername.Text))
            {
                lblErrorUsername.IsVisible = true;
                isValid = false;
            }
            if (string.IsNullOrEmpty(eREGpass.Text))
            {
                lblErrorPassword.IsVisible = true;
                lblErrorPassword.Text = ConfigParam.GlossaryDataAuth.password_required;
                isValid = false;
            }
            if (!string.IsNullOrEmpty(eREGemail.Text) && !checkEmail())
            {
                lblErrorEmail.IsVisible = true;
                lblErrorEmail.Text = _emailformat;
                isValid = false;
            }
            if (!string.IsNullOrEmpty(eREGpass.Text) && !checkPswd())
            {
                lblErrorPassword.IsVisible = true;
                lblErrorPassword.Text = _passformat;
                isValid = false;
            }
            return isValid;
        }

        private bool checkPswd()
        {
            string password = eREGpass.Text;
            // The password needs a lowercase letter, an uppercase letter, a digit and a character
            // that is neither a digit nor an ASCII letter, with 8 to 15 characters in all.
            // Abcdef1! passes at 8 characters, while abcdef1! fails because it has no uppercase
            // letter.
            Regex pattern = new Regex("^(?=.*[a-z])(?=.*[A-Z])(?=.*\\d)(?=.*[^\\da-zA-Z]).{8,15}$");
            return pattern.IsMatch(password);
        }

        private bool checkEmail()
        {
            string email = eREGemail.Text.Trim();
            // These quick checks require an @ and a dot and reject a trailing dot. For example,
            // a@b is rejected here before MailAddress is tried.
            if (email.EndsWith(".") || !email.Contains("@") || !email.Contains("."))
            {
                return false;
            }
            try
            {
                MailAddress address = new MailAddress(email);
                return address.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Error labels start with their required texts. ValidationCheck may replace the email and
        /// password texts with format texts and later set them back.
        /// </summary>
        private void SetLabels()
        {
            lblREGheader.Text = ConfigParam.GlossaryDataAuth.new_user;
            lblREGfirstname.Text = ConfigParam.GlossaryDataAuth.first_name;
            lblErrorFName.Text = ConfigParam.GlossaryDataAuth.first_name_required;
            lblREGlastname.Text = ConfigParam.GlossaryDataAuth.last_name;
            lblErrorLName.Text = ConfigParam.GlossaryDataAuth.last_name_required;
            lblErrorPassword.Text = ConfigParam.GlossaryDataAuth.password_required;
            lblREGmunicipality.Text = ConfigParam.GlossaryDataAuth.local_self_government;
            pREGmunicipality.Title = ConfigParam.GlossaryDataAuth.choose_one;
            lblErrorOpstina.Text = ConfigParam.GlossaryDataAuth.municipality_required;
            lblREGemail.Text = ConfigParam.GlossaryDataAuth.email;
            lblErrorEmail.Text = ConfigParam.GlossaryDataAuth.email_required;
            lblREGphoneno.Text = ConfigParam.GlossaryDataAuth.phone_no;
            lblREGusername.Text = ConfigParam.GlossaryDataAuth.username;
            lblErrorUsername.Text = ConfigParam.GlossaryDataAuth.username_required;
            lblREGpass.Text = ConfigParam.GlossaryDataAuth.password;
            lblErrorPassword.Text = ConfigParam.GlossaryDataAuth.password_required;
            bREGregister.Text = ConfigParam.GlossaryDataAuth.register;
        }
    }
}
