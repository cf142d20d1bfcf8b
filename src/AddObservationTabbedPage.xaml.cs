using CalleTia.Configuration;
using CalleTia.Model;
using CalleTia.Services;
using Application = Microsoft.Maui.Controls.Application;
using Device = Microsoft.Maui.Controls.Device;
namespace CalleTia;
public partial class AddObservationTabbedPage : ContentPage
{
}
