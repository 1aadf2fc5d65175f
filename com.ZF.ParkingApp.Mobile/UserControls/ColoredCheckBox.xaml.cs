/*
 * A tappable checkbox whose IsChecked binds two-way, flips on tap and then runs an optional
 * command. It disables itself when DisableObject is the same object as its binding context, and
 * greys out through an overlay's opacity.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public partial class ColoredCheckBox : ContentView
{
    public static readonly BindableProperty OnIsCheckedChangedCommandProperty =
        BindableProperty.Create(nameof(OnIsCheckedChangedCommand), typeof(ICommand), typeof(View), default(ICommand), BindingMode.OneWay);

    public static readonly BindableProperty IsCheckedProperty =
        BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(View), false, BindingMode.TwoWay);

    static void OnDisableObjectChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // This is a reference comparison, so a null DisableObject with a null BindingContext also
        // disables the box.
        if (bindable is ColoredCheckBox checkBox) checkBox.IsEnabled = checkBox.DisableObject != checkBox.BindingContext;
    }

    public static readonly BindableProperty DisableObjectProperty =
        BindableProperty.Create(nameof(DisableObject), typeof(object), typeof(View), default(object), BindingMode.OneWay,
            propertyChanged: OnDisableObjectChanged);

    public ColoredCheckBox() { InitializeComponent(); }
    /// <summary>
    /// The enabled state also depends on BindingContext, which the property callback does not
    /// watch, so it is re-checked here.
    /// </summary>
    protected override void OnBindingContextChanged() { base.OnBindingContextChanged(); OnDisableObjectChanged(this, null, DisableObject); }
    public object DisableObject { get => GetValue(DisableObjectProperty); set => SetValue(DisableObjectProperty, value); }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // The overlay is fully transparent when enabled and 40% opaque when disabled.
        if (propertyName == nameof(IsEnabled)) OpacityBox.Opacity = IsEnabled ? 0d : 0.4d;
        base.OnPropertyChanged(propertyName);
    }

    public ICommand OnIsCheckedChangedCommand { get => (ICommand)GetValue(OnIsCheckedChangedCommandProperty); set => SetValue(OnIsCheckedChangedCommandProperty, value); }
    public bool IsChecked { get { return (bool)GetValue(IsCheckedProperty); } set => SetValue(IsCheckedProperty, value); }

    void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        if (!IsEnabled) return;
        IsChecked = !IsChecked;
        // The command runs after the toggle, so it sees the new IsChecked value, and it gets a
        // null parameter.
        if (OnIsCheckedChangedCommand?.CanExecute(null) ?? false) OnIsCheckedChangedCommand.Execute(null);
    }
}
