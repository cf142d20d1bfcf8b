// Stand-in for .NET MAUI hosting: Microsoft.Maui.Hosting.MauiApp / MauiAppBuilder, ConfigureFonts,
// and Microsoft.Maui.Controls.Hosting's UseMauiApp<TApp>(). Services come from Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp
    {
        internal MauiApp(IServiceProvider services) { Services = services; }

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder(bool useDefaults = true) => new MauiAppBuilder();
    }

    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder() { }

        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiApp Build() => new MauiApp(Services.BuildServiceProvider());
    }

    /// <summary>The fonts the app registers; nothing draws text with them here.</summary>
    public interface IFontCollection { }

    public static class FontCollectionExtensions
    {
        public static IFontCollection AddFont(this IFontCollection fontCollection, string filename, string alias = null) => fontCollection;
    }

    public static class FontsMauiAppBuilderExtensions
    {
        sealed class Fonts : IFontCollection { }

        public static MauiAppBuilder ConfigureFonts(this MauiAppBuilder builder, Action<IFontCollection> configureDelegate)
        {
            configureDelegate?.Invoke(new Fonts());
            return builder;
        }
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
