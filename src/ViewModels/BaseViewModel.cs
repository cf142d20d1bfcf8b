/*
 * Shared view-model base; the toolkit generator turns the two marked fields into change-notifying
 * IsBusy and Title properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CalleTia.ViewModels;

public partial class BaseViewModel : ObservableObject
{
	[ObservableProperty]
	public bool _isBusy;

	[ObservableProperty]
	public string _title;
}
