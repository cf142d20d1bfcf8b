// Stand-in for .NET MAUI's Android host: Microsoft.Maui.MauiApplication, MauiAppCompatActivity and
// IPlatformApplication. Here the "phone" is the console: the activity runs the console screen on stdin/stdout.
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Screen;

namespace Microsoft.Maui
{
    public interface IPlatformApplication
    {
        static IPlatformApplication Current { get; set; }

        IServiceProvider Services { get; }
    }

    public abstract class MauiApplication : Android.Content.Context, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }

        protected abstract MauiApp CreateMauiApp();

        public IServiceProvider Services { get; private set; }

        /// <summary>Starts the app: the UI thread's context, the services, then the app (whose constructor sets MainPage).</summary>
        public virtual void OnCreate()
        {
            UiSynchronizationContext.Instance.Run(() =>
            {
                Services = CreateMauiApp().Services;
                IPlatformApplication.Current = this;
                Services.GetRequiredService<Application>();
            });
        }
    }

    public class MauiAppCompatActivity : Android.Content.Context
    {
        /// <summary>Shows the application's window: the console screen on stdin/stdout until end of input or "quit".</summary>
        public virtual void OnCreate(Bundle savedInstanceState)
        {
            new ConsoleScreen().Run(Console.In, Console.Out);
        }
    }
}
