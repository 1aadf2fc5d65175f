/*
 * Forwards errors to App Center Crashes and events to App Center Analytics behind IAnalytics. Each
 * short overload passes null parameters to its full overload.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace com.ZF.ParkingApp.Mobile.Services
{
    /// <summary>
    /// Analytics Service. Purpose: Abstraction from nuget reference
    /// </summary>
    public class AppCenterAnalyticsService : com.ZF.ParkingApp.Mobile.Interfaces.IAnalytics
    {
        public void TrackError(Exception ex, Dictionary<string, string>? parameters)
        {
            Crashes.TrackError(ex, parameters);
        }

        public void TrackError(Exception ex)
        {
            TrackError(ex, null);
        }

        public void TrackEvent(string eventName, Dictionary<string, string>? parameters)
        {
            // Parameters may be null, as the short overload sends them.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, parameters);
        }

        public void TrackEvent(string eventName)
        {
            TrackEvent(eventName, null);
        }
    }
}
