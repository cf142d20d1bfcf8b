using CalleTia.Model;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using CalleTia.Lngs;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.Maui;
using System.Resources;
using static Mapsui.Rendering.Skia.SkiaStyles.MarkerStyleCollection;
using CalleTia.Template;

namespace CalleTia;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DetailedObservationTabbedPage : ContentPage
{
}
