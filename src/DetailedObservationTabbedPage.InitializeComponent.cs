/*
 * Constructs the page, building its markup-defined layout through InitializeComponent.
 */
namespace CalleTia;

public partial class DetailedObservationTabbedPage : ContentPage
{
	public DetailedObservationTabbedPage()
	{
		InitializeComponent();
	}
}
