/*
 * Login view model whose generated Username, Password and LoginCommand bind to the page; the
 * command navigates to the home route.
 */
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;

namespace CalleTia.ViewModels;

public partial class LogInPageViewModel : BaseViewModel
{
	[ObservableProperty]
	string username;
	[ObservableProperty]
	string password;

	[RelayCommand]
	public async void Login()
	{
		// The leading // makes the route absolute, which resets the Shell navigation stack.
		await Shell.Current.GoToAsync($"//HomePage");
    }
}
