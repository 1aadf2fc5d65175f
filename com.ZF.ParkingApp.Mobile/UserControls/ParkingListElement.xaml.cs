/*
 * Reusable view for one parking entry that exposes two bindable command properties, so the page
 * hosting it decides what tapping the entry or toggling its favourite does.
 */
using System.Windows.Input;
using com.ZF.ParkingApp.Mobile.Entities;
using Microsoft.Maui.Controls;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class ParkingListElement : ContentView
{
	/// <summary>
	/// Both commands default to null and bind two-way by default.
	/// </summary>
	public static readonly BindableProperty ToggleFavouriteCommandProperty = BindableProperty.Create(nameof(ToggleFavouriteCommand), typeof(ICommand), typeof(View), null, BindingMode.TwoWay);
	public ICommand ToggleFavouriteCommand
	{
		get => (ICommand)GetValue(ToggleFavouriteCommandProperty);
		set => SetValue(ToggleFavouriteCommandProperty, value);
	}

	public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(View), null, BindingMode.TwoWay);
	public ICommand TappedCommand
	{
		get => (ICommand)GetValue(TappedCommandProperty);
		set => SetValue(TappedCommandProperty, value);
	}

	public ParkingListElement()
	{
		// Builds the layout declared in the paired XAML file.
		InitializeComponent();
	}
}
