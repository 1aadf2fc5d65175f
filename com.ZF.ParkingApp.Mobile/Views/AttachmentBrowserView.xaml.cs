/*
 * Code-behind for a BaseView-derived page whose constructor only loads its XAML layout.
 */
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;

using com.ZF.ParkingApp.Mobile.ViewModels;

namespace com.ZF.ParkingApp.Mobile.Views;

/// <summary>
/// Csatolmány böngésző
/// </summary>
public partial class AttachmentBrowserView : BaseView
{
    public AttachmentBrowserView()
    {
        // Builds the XAML-declared controls; named elements are null until this runs.
        InitializeComponent();
    }
}
