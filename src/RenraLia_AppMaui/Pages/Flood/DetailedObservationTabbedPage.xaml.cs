using CalleTia.Model;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

namespace CalleTia
{
	public partial class DetailedObservationTabbedPage : ContentPage
	{
	}
}
