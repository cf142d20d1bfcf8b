/*
 * An empty content page that adds no members to ContentPage.
 */
namespace CalleTia
{
    public class MainPage : ContentPage
    {
    }
}
