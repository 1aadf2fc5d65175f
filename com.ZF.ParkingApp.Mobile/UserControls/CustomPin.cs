/*
 * Extends the map Pin with a bindable image source and plain PinType and Tag properties. Of these,
 * only ImageSource takes part in binding.
 */
using Microsoft.Maui.Controls.Maps;

namespace com.ZF.ParkingApp.Mobile.UserControls;

public class CustomPin : Pin
{
    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(CustomPin));
    
    public Enumerations.PinType PinType { get; set; }
    
    public object Tag { get; set; }
    
    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }
}
