/*
 * Builds each main page on first request, wraps it in a NavigationPage and keeps it in a field, so
 * later switches return the same instance. ClearPageCache drops all four pages.
 * GetFilteredListPage drops only the list page, so that page is rebuilt with a plant filter.
 */
using banditoth.MAUI.Multilanguage;
using banditoth.MAUI.PreferencesExtension;
using com.ZF.ParkingApp.Mobile.Enumerations;
using com.ZF.ParkingApp.Mobile.Interfaces;
using com.ZF.ParkingApp.Mobile.UserControls;
using com.ZF.ParkingApp.Mobile.ViewModels;
using com.ZF.ParkingApp.Mobile.Views;
using Microsoft.Extensions.Logging;
using Mopups.Services;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace com.ZF.ParkingApp.Mobile
{
    public class MemoryPageCacheService : IPageCache
    {
        private Page _listPage;
        private Page _morePage;
        private Page _mapPage;
        private Page _plantPage;
        private readonly banditoth.MAUI.MVVM.Interfaces.INavigator _navigator;

        public MemoryPageCacheService(banditoth.MAUI.MVVM.Interfaces.INavigator navigator)
        {
            _navigator = navigator;
        }
        public void ClearPageCache()
        {
            _listPage = null;
            _mapPage = null;
            _morePage = null;
            _plantPage = null;
        }

        /// <summary>
        /// The filtered page is then cached, so a later GetPage(List) returns it, still filtered,
        /// until ClearPageCache or another filter call.
        /// </summary>
        public Page GetFilteredListPage(string plantName)
        {
            _listPage = null;
            return GetPage(CachedPageType.List, plantName);
        }

        public Page GetPage(CachedPageType pageType)
        {
            return GetPage(pageType, null);
        }
        private Page GetPage(CachedPageType pageType, string listPlantFilter)
        {
            // The ??= builds a page only while its field is null. The lambda passed to GetInstance
            // calls Initialize with listPlantFilter for the list and null for map and plant; the
            // settings page gets no initializer. An unknown enum value throws.
            return pageType switch
            {
                CachedPageType.Map => _mapPage ??= new NavigationPage(_navigator.GetInstance<ParkingPlaceMapViewModel>((vm, _) => vm.Initialize(null), true)),
                CachedPageType.List => _listPage ??= new NavigationPage(_navigator.GetInstance<ParkingPlaceListViewModel>((vm, _) => vm.Initialize(listPlantFilter), true)),
                CachedPageType.More => _morePage ??= new NavigationPage(_navigator.GetInstance<SettingsViewModel>()),
                CachedPageType.Plant => _plantPage ??= new NavigationPage(_navigator.GetInstance<PlantListViewModel>((vm, _) => vm.Initialize(null), true)),
                _ => throw new ArgumentOutOfRangeException(nameof(pageType)),
            };
        }
    }
}
