using Android.Runtime;
using CalleTia.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Screen;
using Xunit;

namespace CalleTia.Tests;

/// <summary>The server stand-in on 127.0.0.1, and the app started as example/Program.cs starts it, on a fresh data folder.</summary>
public sealed class AppFixture : IDisposable
{
    public const string Location = "43.7258,20.6897";

    readonly WebApplication server;

    public ConsoleScreen Screen { get; }

    public string DataFolder { get; }

    public AppFixture()
    {
        // With port 0 the OS picks a free port, and the actual URL is read from Urls after start.
        server = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().GetAwaiter().GetResult();
        // A new temporary folder gives every run an empty data store.
        DataFolder = Directory.CreateTempSubdirectory("calletia-tests").FullName;
        // These variables are set before the app is created, so the starting app finds them.
        Environment.SetEnvironmentVariable("CALLETIA_HOST", server.Urls.First() + "/api/");
        Environment.SetEnvironmentVariable("CALLETIA_DATA", DataFolder);
        Environment.SetEnvironmentVariable("CALLETIA_LOCATION", Location);

        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        Screen = new ConsoleScreen();
    }

    /// <summary>Runs a console-screen command and returns what the screen then shows.</summary>
    public string Do(string command) => Screen.Execute(command);

    /// <summary>Answers every pending alert with its last button and goes back to the root of the current item.</summary>
    public void Settle()
    {
        // Each alert is answered with its last button, or "cancel" when it has none. The loop runs
        // until no alert remains, in case an answer brings up another.
        while (UserRequest.Current is { } request)
            Do("answer " + (request.Buttons.Count > 0 ? request.Buttons[^1] : "cancel"));
        while (Shell.Current.Navigation.NavigationStack.Count > 1)
            Do("back");
    }

    /// <summary>Signs out if needed, leaving the login page in English.</summary>
    public string SignedOut()
    {
        Settle();
        if (Shell.Current.CurrentPage is not LogInPage)
        {
            Do("menu");
            Do("tap btnLogout");
        }
        // Tapping ENBtn even when English is already active leaves every test starting in English.
        return Do("tap ENBtn");
    }

    /// <summary>Signs in as the seeded user marko (from the login page) and returns the home page.</summary>
    public string SignedIn()
    {
        Settle();
        if (Shell.Current.CurrentPage is LogInPage)
        {
            Do("type eLIuser marko");
            Do("type eLIpass Marko123!");
            return Do("tap bLIsignin");
        }
        // The menu item is named by glossary term 14, so the lookup follows the current language.
        return Do("menu " + Configuration.ConfigParam.GlossaryData.btns.options[14].term);
    }

    /// <summary>Runs the commands with the web service out of reach (ConfigParam.Host on a closed local port). The screen
    /// must then show the alert that starts with that text and no exception, and once it is answered OK no running spinner; returns it.</summary>
    public string Offline(Func<string> commands, string alert) => OnHost("http://127.0.0.1:1/api/", commands, alert);

    /// <summary>As <see cref="Offline"/>, against a web service that answers only the routes that <paramref name="map"/> gives it
    /// (any other path: 404).</summary>
    public string Against(Action<WebApplication> map, Func<string> commands, string alert)
    {
        var other = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
        map(other);
        other.StartAsync().GetAwaiter().GetResult();
        try
        {
            return OnHost(other.Urls.First() + "/api/", commands, alert);
        }
        finally
        {
            // The extra server stops even when an assertion fails.
            other.StopAsync().GetAwaiter().GetResult();
        }
    }

    string OnHost(string url, Func<string> commands, string alert)
    {
        var host = Configuration.ConfigParam.Host;
        Configuration.ConfigParam.Host = url;
        string screen;
        try
        {
            screen = commands();
        }
        finally
        {
            // The host is restored even when a command throws, so later tests do not run offline.
            Configuration.ConfigParam.Host = host;
        }
        Assert.Contains("ALERT " + alert, screen);
        Assert.DoesNotContain("exception:", screen);
        // Once the alert is answered, no spinner may still be running.
        Assert.DoesNotContain("(running)", Do("answer OK"));
        return screen;
    }

    public void Dispose() => server.StopAsync().GetAwaiter().GetResult();
}

/// <summary>
/// Tests in one xUnit collection share this fixture and never run in parallel with each other.
/// </summary>
[CollectionDefinition("app")]
public sealed class AppCollection : ICollectionFixture<AppFixture>
{
}
