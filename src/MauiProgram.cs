/*
 * Builds the app: App is the application class, LogInPageViewModel is one shared instance, and
 * each LogInPage request gets a new page.
 */
using CalleTia.ViewModels;

namespace CalleTia
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();

            builder.Services.AddSingleton<LogInPageViewModel>();
            builder.Services.AddTransient<LogInPage>();

            return builder.Build();
        }
    }
}
