using CalleTia.Services;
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
}
