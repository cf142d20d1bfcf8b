/*
 * View model for the app shell that adds nothing to BaseViewModel.
 */
namespace CalleTia.ViewModels;

public class AppShellViewModel : BaseViewModel
{
	public AppShellViewModel()
	{
	}
}
