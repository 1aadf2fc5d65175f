/*
 * Shows a 20-by-20 heart whose picture follows the two-way IsFavourite property. The constructor
 * starts with the gray heart, and the change callback swaps between red and gray.
 */
namespace com.ZF.ParkingApp.Mobile.UserControls;

public class FavouriteIcon : ContentView
{
    /// <summary>
    /// Kept in a field so the static callback can reach the image through the instance.
    /// </summary>
    private readonly Image _favouriteImage;
    
    public static readonly BindableProperty IsFavouriteProperty =
        BindableProperty.Create(
            nameof(IsFavourite), typeof(bool), typeof(View), default(bool),BindingMode.TwoWay,null,
            OnIsFavouriteChanged);
    
    public FavouriteIcon()
    {
        _favouriteImage = new Image
        {
            HeightRequest = 20,
            WidthRequest = 20,
            Source = ImageSource.FromFile("gray_heart.png")
        };
        
        Content = _favouriteImage;
    }
    
    public bool IsFavourite
    {
        get => (bool)GetValue(IsFavouriteProperty); 
        set => SetValue(IsFavouriteProperty, value); 
    }
    
    private static void OnIsFavouriteChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        // The callback fires only on a change. The default false therefore relies on the gray
        // image that the constructor sets.
        if (bindable is FavouriteIcon icon && newValue is bool isLiked)
        {
            icon._favouriteImage.Source = isLiked ? ImageSource.FromFile("red_heart.png") : ImageSource.FromFile("gray_heart.png");
        }
    }
}
