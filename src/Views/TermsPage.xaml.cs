/*
 * Shows the terms-of-use page. The constructor builds the XAML controls, fills the header label
 * and page title from the shared glossary, then loads one of two hard-coded HTML documents into
 * the web view. The label's text, not a separate language setting, decides which document appears,
 * so SetUpLabels has to run before the comparison. Glossary button option 11 feeds both the label
 * and the title.
 */
using CalleTia.Configuration;
using CalleTia.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Linq;

namespace CalleTia.Views;

public partial class TermsPage : ContentPage
{
	public TermsPage()
	{
		// Creates lblTerms and PContent from the XAML; both are null until this call, so it must
		// come first.
		InitializeComponent();
		// Must run before the check below, which reads the text this call sets; otherwise the
		// branch would see the label's XAML default.
		SetUpLabels();
		// Reads the same glossary entry as SetUpLabels, so the title and label match; if options
		// has fewer than twelve entries, the indexer in SetUpLabels throws before this line is
		// reached.
		this.Title = ConfigParam.GlossaryData.btns.options[11].term;

		// Exact, case-sensitive comparison: only the value "Terms of use" selects English, and any
		// other value falls through to the Serbian text. For example, "Terms of Use", a
		// translation or null all show the Serbian page.
		if(lblTerms.Text == "Terms of use")
		{
			// English terms. The verbatim string keeps the source indentation and line breaks, but
			// the web view collapses them as ordinary HTML whitespace, so reformatting the markup
			// does not change the display.
			PContent.Source = new HtmlWebViewSource
			{
				Html = @"<p>Thank you for choosing to use our mobile application! We have established the following Terms of Use to ensure that everyone has a safe and enjoyable experience while using our application. By using our application, you agree to the following terms and conditions:</p>
				<p><b>Privacy Policy:</b> We take your privacy seriously, and we are committed to protecting it. We encourage you to read our Privacy Policy, which outlines how we collect, use, and disclose your personal information.</p>
				<p><b>Use of Application:</b> You are solely responsible for your use of our mobile application. You agree to use our application only for lawful purposes and in accordance with these Terms of Use. You may not use our application in any way that violates any applicable state, local, or international law or regulation.</p>
				<p><b>Intellectual Property:</b> Our mobile application and all of its contents, including but not limited to text, graphics, images, logos and software, are the property of our company or our licensors and are protected by copyright, trademark, and other intellectual property laws . </p>
				<p><b>User Content:</b> Our mobile application may allow you to upload, submit, or otherwise make available content, including but not limited to comments, photos, videos, and other materials. By uploading or submitting such content, you grant our company a non-exclusive, transferable, sub-licensable, royalty-free, worldwide license to use, reproduce, modify, publish, display, distribute, and otherwise exploit such content in any media now known or hereafter developed .</p>
				<p><b>Prohibited Activities:</b> You may not use our mobile application to engage in any activity that is illegal, fraudulent, or harmful to others. You may not engage in any of the following prohibited activities:</p>
				<ul>
				<li>Harass, threaten, or intimidate others;</li>
				<li>Use our application to transmit spam, chain letters, or other unsolicited communications;</li>
				<li>Upload or distribute any viruses or other malicious code;</li>
				<li>Collect or harvest any information from our application;</li>
				<li>Impersonate any person or entity or falsely represent your affiliation with any person or entity;</li>
				<li>Interfere with or disrupt the operation of our application or any servers or networks connected to our application;</li>
				<li>Violate any applicable laws or regulations.</li>
				</ul>
				",
			};
		}else
		{
			// Serbian version of the same sections and list, shown for every label value other
			// than the exact English one; edits to the terms have to be made in both strings to
			// keep them in step.
			PContent.Source = new HtmlWebViewSource
			{
				Html = @"<p>Hvala vam što ste izabrali da koristite našu mobilnu aplikaciju! Uspostavili smo sledeće Uslove korišćenja kako bismo osigurali da svi imaju bezbedno i prijatno iskustvo dok koriste našu aplikaciju. Korišćenjem naše aplikacije prihvatate sledeće uslove i odredbe:</p>
			<p><b>Politika privatnosti:</b> Vašu privatnost shvatamo ozbiljno i posvećeni smo da je zaštitimo. Podstičemo vas da pročitate našu Politiku privatnosti, koja opisuje kako prikupljamo, koristimo i otkrivamo vaše lične podatke.</p>
			<p><b>Korišćenje aplikacije:</b> Vi ste isključivo odgovorni za korišćenje naše mobilne aplikacije. Saglasni ste da koristite našu aplikaciju samo u zakonite svrhe i u skladu sa ovim Uslovima korišćenja. Ne možete koristiti našu aplikaciju na bilo koji način koji krši bilo koji važeći državni, lokalni ili međunarodni zakon ili propis.</p>
			<p><b>Intelektualna svojina:</b> Naša mobilna aplikacija i sav njen sadržaj, uključujući, ali ne ograničavajući se na tekst, grafiku, slike, logotipe i softver, vlasništvo su naše kompanije ili naših davalaca licence i zaštićeni su autorskim pravima, žigom i drugim zakonima o intelektualnoj svojini .</p>
			<p><b>Korisnički sadržaj:</b> Naša mobilna aplikacija vam može omogućiti da otpremite, pošaljete ili na drugi način učinite dostupnim sadržaj, uključujući, ali ne ograničavajući se na komentare, fotografije, video zapise i druge materijale. Otpremanjem ili slanjem takvog sadržaja dajete našoj kompaniji neekskluzivnu, prenosivu, besplatnu, opštu licencu za korišćenje, reprodukciju, modifikovanje, objavljivanje, prikazivanje, distribuciju i na drugi način eksploataciju takvog sadržaja u bilo kom mediju sada poznatim ili dalje razvijenim.</p>
			<p><b>Zabranjene aktivnosti:</b> Ne smete da koristite našu mobilnu aplikaciju da biste učestvovali u bilo kojoj aktivnosti koja je nezakonita, lažna ili štetna za druge. Ne možete se baviti nijednom od sledećih zabranjenih aktivnosti:</p>
			<ul>
			<li>Uznemiravanje, pretnje ili zastrašivanje drugih;</li>
			<li>Koristite našu aplikaciju za prenošenje neželjene pošte, lančanih pisama ili druge neželjene komunikacije;</li>
			<li>Otpremanje ili distribucija virusa ili drugog zlonamernog koda;</li>
			<li>Prikupite ili prikupite sve informacije iz naše aplikacije;</li>
			<li>Lažno predstavljati bilo koju osobu ili entitet ili lažno predstavljati svoju povezanost sa bilo kojom osobom ili entitetom;</li>
			<li>Ometaju ili ometaju rad naše aplikacije ili bilo kojih servera ili mreža povezanih sa našom aplikacijom;</li>
			<li>Kršiti sve važeće zakone ili propise.</li>
			</ul>"
			};
		}
		
	}
	/// <summary>
	/// Copies the term of glossary option 11 into the header label. The constructor's language
	/// check depends on this value, so changing the index or the source here also changes which
	/// HTML document is shown.
	/// </summary>
	void SetUpLabels()
	{
		lblTerms.Text = ConfigParam.GlossaryData.btns.options[11].term;
	}
}
