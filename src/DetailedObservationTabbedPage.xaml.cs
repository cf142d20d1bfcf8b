using Microsoft.Maui.Storage;
using Microsoft.Maui.Media;
using CalleTia.Mysql;
using static CalleTia.App;
using CalleTia.Mysql.Entity;
using SQLite;
using Microsoft.Maui.Controls.Maps;
using Mapsui.Projections;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Location = Microsoft.Maui.Devices.Sensors.Location;
using Microsoft.VisualBasic;
using System.Net;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.ApplicationModel;
using Java.Lang;
using Xamarin.Essentials;
using System.Linq.Expressions;
using System.Collections.Concurrent;

namespace CalleTia
{
    using Animation = Microsoft.Maui.Controls.Animation;
    using Color = Microsoft.Maui.Graphics.Color;
    using Page = Microsoft.Maui.Controls.Page;
    using NavigationPageName = Mysql.Entity.NavigationPageName;
    using System.Net.Mail;
    using System.Net.Http;
    using Newtonsoft.Json;
    using Microsoft.Maui.ApplicationModel.DataTransfer;
    using Platform = Microsoft.Maui.ApplicationModel.Platform;
    using Polygon = Microsoft.Maui.Controls.Maps.Polygon;
    using Microsoft.Maui.Controls.Xaml;
    using System.Net.Http.Json;
    using System.Text.Json;
    using System.Runtime.Intrinsics.Arm;
    using Microsoft.Extensions.DependencyInjection.Extensions;
    using Xamarin.Android.Net;
    using Microsoft.Maui.Controls.Compatibility.Platform.Android;
    using System.Timers;
    using static System.Net.WebRequestMethods;

    public partial class DetailedObservationTabbedPage : ContentPage
    {
    }
}
