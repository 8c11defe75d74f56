/*
 * Gets the device location and formats it as a longitude,latitude string. When no location is
 * available or the reading is stale, it falls back to the city coordinates from the build
 * configuration.
 */
using Microsoft.AppCenter.Crashes;
using BriraLio.Configurations;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BriraLio.Presentation.ViewModels.Helpers
{
    public sealed class LocationHelper
    {
        public static async Task<Location> GetLocation()
        {
            Location location = null;
            // Every failure is reported to App Center and swallowed, and the fallback below still
            // supplies a location, so callers never get null or an exception.
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Default, TimeSpan.FromSeconds(3));
                location = await Geolocation.GetLocationAsync(request);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                Crashes.TrackError(fnsEx);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                Crashes.TrackError(fneEx);
            }
            catch (PermissionException pEx)
            {
                Crashes.TrackError(pEx);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                if (location == null)
                    location = new Location
                    {
                        Longitude = BuildConfig.CITY_LONGITUDE,
                        Latitude = BuildConfig.CITY_LATITUDE
                    };
                else {
                    // A reading older than one hour is replaced too: 90 minutes gives TotalHours
                    // 1.5 and falls back, while exactly 60 minutes does not.
                    var isMoreThan1HourOld = (DateTime.UtcNow - location.Timestamp).TotalHours > 1;
                    if (isMoreThan1HourOld) {
                        location = new Location
                        {
                            Longitude = BuildConfig.CITY_LONGITUDE,
                            Latitude = BuildConfig.CITY_LATITUDE
                        };
                    }

                }
            }

            return location;
        }

        public static async Task<string> GetLocationSeparatedByComma()
        {
            var location = await GetLocation();
            // Longitude comes first. Commas from cultures with comma decimals become dots so that
            // only the separator is a comma; 1,5 and 2,25 give 1.5,2.25.
            return location.Longitude.ToString().Replace(',','.') + "," + location.Latitude.ToString().Replace(',', '.');
        }
    }
}
