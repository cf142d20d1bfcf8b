// Stand-in for .NET MAUI hosting: Microsoft.Maui.Hosting.MauiApp / MauiAppBuilder,
// and Microsoft.Maui.Controls.Hosting's UseMauiApp<TApp>(). Services come from Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp
    {
        internal MauiApp(IServiceProvider services) { Services = services; }

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder() => new MauiAppBuilder();
    }

    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder() { }

        /// <summary>
        /// MAUI's builder also has Configuration and Logging, but this one has only Services.
        /// </summary>
        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiApp Build() => new MauiApp(Services.BuildServiceProvider());
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    using Microsoft.Maui.Hosting;

    public static class AppHostBuilderExtensions
    {
        /// <summary>Registers the app's Application type; MauiApplication.OnCreate creates it from the services.</summary>
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : Application
        {
            builder.Services.AddSingleton<TApp>();
            builder.Services.AddSingleton<Application>(sp => sp.GetRequiredService<TApp>());
            return builder;
        }
    }
}
