/*
 * A reusable view that exposes one parking area and four commands as bindable properties, so a
 * page can bind data and actions into it. Each static BindableProperty holds the stored value, and
 * its matching property only reads and writes through GetValue and SetValue, so bindings and code
 * see the same value.
 */
using com.ZF.ParkingApp.Mobile.Converters;
using com.ZF.ParkingApp.Mobile.Entities;
using System.Windows.Input;
using com.ZF.ParkingApp.Mobile.UserControls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class ParkingAreaPreview : ContentView
{
	/// <summary>
	/// Registered with a null default and two-way mode, so ParkingArea stays null until it is set
	/// or bound, and a value set on the view flows back to a bound source.
	/// </summary>
	public static readonly BindableProperty ParkingAreaProperty = BindableProperty.Create(
			nameof(ParkingArea),
			typeof(ParkingArea),
			typeof(View),
			null,
			BindingMode.TwoWay
		);
	/// <summary>
	/// The four command properties follow the same pattern, so each command is null until it is
	/// bound or set.
	/// </summary>
	public static readonly BindableProperty NavigateCommandProperty = BindableProperty.Create(
			nameof(NavigateCommand),
			typeof(ICommand),
			typeof(View),
			null,
			BindingMode.TwoWay
		);
	public static readonly BindableProperty MarkParkedCarCommandProperty = BindableProperty.Create(
			nameof(MarkParkedCarCommand),
			typeof(ICommand),
			typeof(View),
			null,
			BindingMode.TwoWay
		);
	public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
			nameof(TappedCommand),
			typeof(ICommand),
			typeof(View),
			null,
			BindingMode.TwoWay
		);
	public static readonly BindableProperty ToggleFavouriteCommandProperty = BindableProperty.Create(
			nameof(ToggleFavouriteCommand),
			typeof(ICommand),
			typeof(View),
			null,
			BindingMode.TwoWay
		);

	public ICommand ToggleFavouriteCommand
	{
		get => (ICommand)GetValue(ToggleFavouriteCommandProperty);
		set => SetValue(ToggleFavouriteCommandProperty, value);
	}

	public ParkingAreaPreview()
	{
		// Builds the visual tree from the paired XAML markup.
		this.InitializeComponent();
	}
	public ParkingArea ParkingArea
	{
		// Casts the stored object back to ParkingArea; this returns null while nothing is bound.
		get => (ParkingArea)GetValue(ParkingAreaProperty);
		set => SetValue(ParkingAreaProperty, value);
	}

	public ICommand NavigateCommand
	{
		get => (ICommand)GetValue(NavigateCommandProperty);
		set => SetValue(NavigateCommandProperty, value);
	}

	public ICommand MarkParkedCarCommand
	{
		get => (ICommand)GetValue(MarkParkedCarCommandProperty);
		set => SetValue(MarkParkedCarCommandProperty, value);
	}


	public ICommand TappedCommand
	{
		get => (ICommand)GetValue(TappedCommandProperty);
		set => SetValue(TappedCommandProperty, value);
	}
}
