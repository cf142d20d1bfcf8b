using Microsoft.Maui.Controls;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Input;
using System;

namespace CalleTia.ViewModels;

public partial class LogInPageViewModel : BaseViewModel
{
	[ObservableProperty]
	string username;
	[ObservableProperty]
	string password;

	[ICommand]
	public async void Login()
	{
		await Shell.Current.GoToAsync($"//HomePage");
    }
}
