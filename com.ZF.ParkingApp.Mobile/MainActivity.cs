/*
 * Declares the Android launcher activity that hosts the MAUI app.
 */
using Android.App;


namespace com.ZF.ParkingApp.Mobile
{
    /// <summary>
    /// Locked to portrait; the listed configuration changes are handled without recreating the
    /// activity.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.UiMode | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.SmallestScreenSize | Android.Content.PM.ConfigChanges.Density, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : MauiAppCompatActivity
    {
    }
}
