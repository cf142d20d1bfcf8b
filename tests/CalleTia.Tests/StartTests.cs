/*
 * Checks that starting the app shows the login page and loads the server's data, first through the
 * shared fixture and then as a separate Example process. The second test reuses one data folder
 * across three process starts: no server, a server that fails only the municipalities, then the
 * real host. Start runs the built Example.dll with environment variables naming the data folder,
 * host and location, writes commands to its input and returns its output.
 */
using System.Diagnostics;
using CalleTia.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace CalleTia.Tests;

[Collection("app")]
public class StartTests(AppFixture app)
{
    [Fact]
    public void StartShowsTheLoginPageAndStoresTheServersData()
    {
        var screen = app.SignedOut();

        Assert.StartsWith("== LogInPage: Log In ==", screen);
        Assert.Contains("Label lblWelcome Welcome", screen);
        Assert.Contains("Entry eLIuser \"\" (Username)", screen);
        Assert.Contains("Button bLIsignin Sign in", screen);
        Assert.Equal("en", DbService.GetLng().Code);
        Assert.Contains(DbService.GetOpstine(), o => o.Name == "Kraljevo");
        Assert.Contains(Configuration.ConfigParam.ListaLayer, l => l.priorityClass == 5);
    }

    [Fact]
    public void AFirstStartWithoutTheServerShowsTheLoginPageAndALaterStartFetchesWhatFailed()
    {
        var data = Directory.CreateTempSubdirectory("calletia-start").FullName;
        // Port 1 on loopback is an address where no web service is expected to answer, so this
        // start runs on an empty data folder without a server.
        var screen = Start(data, "http://127.0.0.1:1/api/");
        Assert.StartsWith("== LogInPage: Log In ==", screen);
        Assert.Contains("Label lblWelcome Welcome", screen);
        Assert.DoesNotContain("exception:", screen);

        // a server that answers the settings and languages but fails on the municipalities
        var half = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
        half.MapGet("/api/Config/GetConfig", () => Results.Text("[{\"ConfigID\":\"1\",\"OpstineVersion\":\"1\"}]", "application/json"));
        half.MapGet("/api/Language/GetLanguages", () => Results.Text("[{\"id\":1,\"kod\":\"en\",\"naziv\":\"English\"}]", "application/json"));
        half.MapGet("/api/Sifarnik/GetOpstine", () => Results.StatusCode(500));
        // With port 0 the OS picks a free port, which is read back from half.Urls.
        half.StartAsync().GetAwaiter().GetResult();
        try
        {
            // The picker is empty because the municipalities request returned 500.
            Assert.Contains("Picker pREGmunicipality  []", Start(data, half.Urls.First() + "/api/", "tap GoToRegister"));
        }
        finally
        {
            half.StopAsync().GetAwaiter().GetResult();
        }

        // The same data folder against the real host now lists municipalities, so the list that
        // failed earlier is fetched on this start.
        Assert.Contains("[Kraljevo | Ivanjica", Start(data, Configuration.ConfigParam.Host, "tap GoToRegister"));
    }

    /// <summary>Starts the app as example/ starts it, on that data folder and web service, runs the commands and returns all it printed.</summary>
    static string Start(string data, string host, params string[] commands)
    {
        var tests = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)); // tests/CalleTia.Tests/bin/<configuration>/<framework>
        // Five Parent steps climb from bin/<configuration>/<framework> to the repository root,
        // then reuse those two folder names under example/bin.
        var example = Path.Combine(tests.Parent!.Parent!.Parent!.Parent!.Parent!.FullName, "example", "bin", tests.Parent.Name, tests.Name, "Example.dll");
        var start = new ProcessStartInfo("dotnet", [example]) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["CALLETIA_DATA"] = data;
        start.Environment["CALLETIA_HOST"] = host;
        start.Environment["CALLETIA_LOCATION"] = AppFixture.Location;
        using var process = Process.Start(start)!;
        // Reading output before writing commands keeps a full output pipe from blocking the child.
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (var command in commands)
            process.StandardInput.WriteLine(command);
        // Closing input ends the command list so the app can exit.
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(60000));
        return output.Result;
    }
}
