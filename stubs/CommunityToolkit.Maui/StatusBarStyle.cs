// Stand-in for the CommunityToolkit.Maui package (not served here): only what the app calls.
namespace CommunityToolkit.Maui.Core
{
    public enum StatusBarStyle
    {
        Default,
        LightContent,
        DarkContent
    }
}
