using CalleTia.Model;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.Maui;
using System.Resources;

namespace CalleTia;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DetailedObservationTabbedPage : ContentPage
{
}
