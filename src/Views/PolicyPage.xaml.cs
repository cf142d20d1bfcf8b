/*
 * Shows the privacy policy as HTML in a web view, in English or Serbian, and titles the page from
 * a glossary entry in the app configuration. The constructor builds the XAML controls, fills the
 * heading label and page title from the same glossary term, then prepares both HTML versions. It
 * picks one by checking whether that term is the exact English text "Privacy policy". The language
 * therefore follows whatever glossary is loaded in ConfigParam when the page is constructed, and a
 * glossary that changes later does not affect a page that already exists.
 */
using CalleTia.Configuration;

namespace CalleTia.Views;

public partial class PolicyPage : ContentPage
{
	/// <summary>
	/// All setup runs once, here; nothing reloads the text or the HTML when the page reappears.
	/// </summary>
	public PolicyPage()
	{
		// Must run first, because it creates lblPrivacyPolicy and PContent, which every later step
		// reads or writes.
		InitializeComponent();
        // Must come before the language check below, which reads the label text this sets; before
        // it runs the label holds only its XAML value.
        SetUpLabels();
        // Uses the same glossary entry as the label, index 10 of the button options, so the list
        // needs at least eleven entries for this page to open.
        this.Title = ConfigParam.GlossaryData.btns.options[10].term;
        // Both sources are always built, but only one is assigned to the web view.
        HtmlWebViewSource serbianSource = new HtmlWebViewSource();
        HtmlWebViewSource englishSource = new HtmlWebViewSource();
        // In this verbatim string a doubled quote ("") gives one literal quote mark, and line
        // breaks are kept as written; the web view ignores them when it renders the HTML.
        serbianSource.Html = @"<p>Kao razvojni tim mobilne aplikacije, Studio Primer i Fondacija Zamisao, razumemo važnost vaše privatnosti i posvećeni smo zaštiti vaših ličnih podataka. Ova Politika privatnosti opisuje vrste informacija koje možemo da prikupimo od vas ili koje možete da pružite kada preuzmete i koristite našu mobilnu aplikaciju, kao i naše prakse za prikupljanje, korišćenje, održavanje, zaštitu i otkrivanje tih informacija.</p>
<p><b>Informacije koje prikupljamo:</b> Kada preuzmete i koristite našu mobilnu aplikaciju, možemo prikupiti određene informacije o vama, kao što su: tip mobilnog uređaja i operativni sistem koji koristite. </p>
<p><b>Informacije koje nam dajete:</b>  Možemo da prikupljamo informacije koje nam date kada se registrujete za nalog, popunite obrazac ili na drugi način komunicirate sa nama, kao što su vaše ime, adresa e-pošte i druge kontakt informacije. Lozinka je šifrovana u bazi podataka.</p>
<p><b>Informacije o korišćenju:</b> Možemo da prikupljamo informacije o tome kako koristite našu mobilnu aplikaciju, kao što su funkcije koje koristite, stranice koje posećujete i vreme i trajanje vaših poseta.</p>
<p><b>Informacije o uređaju:</b>  Možemo da prikupljamo informacije o vašem mobilnom uređaju, uključujući tip uređaja, operativni sistem i identifikatore uređaja.</p>
<p><b>Informacije o lokaciji:</b> Možemo da prikupljamo informacije o vašoj lokaciji; potrebno je da na svom mobilnom uređaju uključite usluge lokacije.</p>
<p><b>Kako koristimo vaše informacije:</b> Informacije koje prikupimo od vas možemo da koristimo u sledeće svrhe:</p>
<ul>
<li>Da bismo vam pružili usluge i funkcije naše mobilne aplikacije.</li>
<li>Da bismo poboljšali i prilagodili našu mobilnu aplikaciju.</li>
<li>Da bismo komunicirali sa vama o našoj mobilnoj aplikaciji i o informacijama koje bi vas mogle zanimati.</li>
<li>Da bismo se uskladili sa zakonskim i regulatornim zahtevima.</li>
<li>Da bismo zaštitili naša prava i prava naših korisnika.</li>
</ul>
<p><b>Kako delimo vaše informacije:</b> Vaše informacije možemo da podelimo sa trećim stranama u sledećim okolnostima:</p>
<ul>
<li>Uz vašu saglasnost: Vaše informacije možemo da podelimo sa trećim stranama ako ste nam za to dali saglasnost.</li>
<li>Pružaoci usluga: Vaše informacije možemo da podelimo sa pružaocima usluga koji u naše ime obavljaju usluge kao što su hosting, analiza podataka i korisnička podrška.</li>
<li>Zakonski zahtevi: Vaše informacije možemo da otkrijemo ako to zahteva zakon ili kao odgovor na sudski poziv ili drugi pravni zahtev.</li>
<li>Poslovni prenosi: Vaše informacije možemo da otkrijemo u vezi sa poslovnim prenosom, kao što je spajanje ili preuzimanje.</li>
</ul>
<p><b>Kako štitimo vaše informacije:</b> Preduzimamo razumne mere da zaštitimo vaše informacije od neovlašćenog pristupa, korišćenja, otkrivanja ili uništenja. Međutim, nijedan prenos podataka putem interneta ili bilo koje bežične mreže ne može biti 100% bezbedan. Zato ne možemo da garantujemo bezbednost vaših informacija.</p>
<p><b>Vaši izbori:</b> Možete da izaberete da nam ne pružite određene informacije, ali to može da ograniči vašu mogućnost korišćenja naše mobilne aplikacije ili pojedinih njenih funkcija.</p>
<p><b>Izmene naše Politike privatnosti:</b> Našu Politiku privatnosti možemo povremeno da ažuriramo. O svim izmenama obavestićemo vas objavljivanjem nove Politike privatnosti na ovoj stranici i ažuriranjem datuma ""Poslednje ažuriranje"" na vrhu ove Politike privatnosti.</p>
<p><b>Kontaktirajte nas:</b> Ako imate pitanja o našoj Politici privatnosti, možete nas kontaktirati na [kontakt informacije].</p>

";
        // The $ makes this interpolated as well as verbatim, so any literal brace added to this
        // HTML must be doubled ({{ or }}) or the string will not compile; doubled quotes work as
        // in the Serbian text.
        englishSource.Html = $@"<p>As the development team of the mobile application, Studio Primer and Fondacija Zamisao, we understand the importance of your privacy and are committed to protecting your personal data. This Privacy Policy describes the types of information we may collect from you or that you may provide when you download and use our mobile application, and our practices for collecting, using, maintaining, protecting and disclosing that information.</p>
<p><b>Information We Collect:</b> When you download and use our mobile application, we may collect certain information about you, such as the type of mobile device and the operating system you use.</p>
<p><b>Information You Provide to Us:</b> We may collect information that you provide to us when you register for an account, fill in a form or otherwise communicate with us, such as your name, e-mail address and other contact information. The password is encrypted in the database.</p>
<p><b>Usage Information:</b> We may collect information about how you use our mobile application, such as the features you use, the pages you visit and the time and duration of your visits.</p>
<p><b>Device Information:</b> We may collect information about your mobile device, including the device type, operating system and device identifiers.</p>
<p><b>Location information:</b> We may collect information about your location, it is required that you enable location services in your mobile device.</p>
<p><b>How We Use Your Information:</b> We may use the information we collect from you for the following purposes:</p>
<ul>
<li>To provide you with the services and features of our mobile application.</li>
<li>To improve and customize our mobile application.</li>
<li>To communicate with you about our mobile application and information that may be of interest to you.</li>
<li>To comply with legal and regulatory requirements.</li>
<li>To protect our rights and the rights of our users.</li>
</ul>
<p><b>How We Share Your Information:</b> We may share your information with third parties in the following circumstances:</p>
<ul>
<li>With your consent: We may share your information with third parties if you have given us your consent to do so.</li>
<li>Service providers: We may share your information with third-party service providers who perform services on our behalf, such as hosting, data analysis, and customer service.</li>
<li>Legal requirements: We may disclose your information if required to do so by law or in response to a subpoena or other legal request.</li>
<li>Business transfers: We may disclose your information in connection with a business transfer, such as a merger or acquisition.</li>
</ul>
<p><b>How We Protect Your Information:</b> We take reasonable measures to protect your information from unauthorized access, use, disclosure, or destruction. However, no data transmission over the internet or any wireless network can be guaranteed to be 100% secure. Therefore, we cannot guarantee the security of your information.</p>
<p><b>Your Choices:</b> You can choose not to provide us with certain information, but this may limit your ability to use our mobile application or certain features of our mobile application. </p>
<p><b>Changes to Our Privacy Policy:</b> We may update our Privacy Policy from time to time. We will notify you of any changes by posting the new Privacy Policy on this page and updating the ""Last Updated"" date at the top of this Privacy Policy.</p>
<p><b>Contact Us:</b> If you have any questions about our Privacy Policy, you can contact us at [contact information]. </p>

 
 

";
        // The language is inferred from the glossary term rather than from a language setting:
        // only an exact, case-sensitive match with "Privacy policy" selects English. Any other
        // value, such as "Privacy Policy" with a capital P, a Serbian term or an empty string,
        // falls through to Serbian.
        if (lblPrivacyPolicy.Text == "Privacy policy")
        {
            // The early return stops execution before the Serbian assignment below, so the English
            // source is never overwritten.
            PContent.Source = englishSource;
            return;
        }
        // This is the default for every term that is not the exact English string.
        PContent.Source = serbianSource;
    }
    /// <summary>
    /// Keeps the label text in step with the page title, since both read glossary option 10. The
    /// constructor relies on calling this before it compares the label text.
    /// </summary>
    private void SetUpLabels()
    {
        // Reads the active glossary when the page is constructed. If the glossary is switched to
        // another language later, an existing page keeps its old label, title and HTML.
        lblPrivacyPolicy.Text = ConfigParam.GlossaryData.btns.options[10].term;
    }
}
