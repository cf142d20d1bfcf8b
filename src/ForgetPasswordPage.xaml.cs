/*
 * Builds a password-reset screen whose title and texts come from the authentication glossary in
 * ConfigParam, set once at construction.
 */
using CalleTia.Configuration;

namespace CalleTia;

public partial class ForgetPasswordPage : ContentPage
{
	public ForgetPasswordPage()
	{
		InitializeComponent();
        Title = ConfigParam.GlossaryDataAuth.forgot_password;
		// Must follow InitializeComponent, because the named controls that SetLabels writes to
		// exist only after the XAML has loaded.
		SetLabels();
	}
	private void SetLabels()
	{
		var labels = ConfigParam.GlossaryDataAuth;
		// ToUpper uses the current culture, so the header's casing can differ by locale.
		lblFPheader.Text = ConfigParam.GlossaryDataAuth.forgot_password.ToUpper();
		lblForgotMessage.Text = ConfigParam.GlossaryDataAuth.forgot_password_message;
		bFPrequest.Text = ConfigParam.GlossaryDataAuth.request_pass_reset;
		lblFPuser.Text = ConfigParam.GlossaryDataAuth.username;
		lblFPemail.Text = ConfigParam.GlossaryDataAuth.email;
		lblOr.Text = ConfigParam.GlossaryDataAuth.or;
	}
}
