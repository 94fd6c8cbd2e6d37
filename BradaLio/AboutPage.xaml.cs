/*
 * This code-behind puts a device-location check in front of a biometric prompt. When the prompt
 * succeeds, it reads the last known position, shows it in an alert and opens a PolygonsPage. That
 * page gets the same coordinates as plain fields and through a PolygonsViewModel set as its
 * binding context. IsUserLocationValid catches every exception it can meet, so the click handler
 * always receives a boolean. A second button navigates through Shell instead of pushing onto the
 * navigation stack.
 */
using BradaLio.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace BradaLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Everything here runs only when IsUserLocationValid returns true; otherwise the tap does
        /// nothing and shows no alert.
        /// </summary>
        async void AuthButton_Clicked(object sender, System.EventArgs e)
        {

            if (await IsUserLocationValid())
            {
                var isAvailable = await CrossFingerprint.Current.IsAvailableAsync();

                // If biometrics are missing or not set up, the handler ends with an alert before
                // any prompt is shown.
                if (!isAvailable)
                {
                    await DisplayAlert("Error", "Biometric authentication is not available or is not configured.", "OK");
                    return;
                }

                var request = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");
                var result = await CrossFingerprint.Current.AuthenticateAsync(request);
                if (result.Authenticated)
                {
                    try
                    {
                        // This reads the cached last fix rather than requesting a fresh one, and
                        // any exception from it falls to the catches below.
                        var location = await Geolocation.GetLastKnownLocationAsync();
                        await DisplayAlert("Success", "Authentication succeeded \n Your Currrent Location" +
                            $" Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}", "OK");

                        double l_Latitude = location.Latitude;
                        double l_Longitude = location.Longitude;
                        // Altitude is nullable, so a fix without altitude passes 0 on to the view
                        // model and the page.
                        double l_Altitude = location.Altitude ?? 0;

                        PolygonsViewModel polygonsViewModel = new PolygonsViewModel(l_Latitude,
                                                                                  l_Longitude,
                                                                                  l_Altitude);

                        // The coordinates and binding context are set before the push, so the page
                        // has them as soon as it appears.
                        var valueArgument = new PolygonsPage();

                        valueArgument.lt = l_Latitude;
                        valueArgument.lg = l_Longitude;
                        valueArgument.al = l_Altitude;
                        valueArgument.BindingContext = polygonsViewModel;

                        await Shell.Current.Navigation.PushAsync(valueArgument);
                    }
                    catch (FeatureNotSupportedException fnsEx)
                    {
                        await DisplayAlert("Error", "Authentication failed : Handle not supported on device exception", "OK");
                    }
                    catch (FeatureNotEnabledException fneEx)
                    {
                        await DisplayAlert("Error", "Authentication failed : Handle not enabled on device exception", "OK");
                    }
                    catch (PermissionException pEx)
                    {
                        // After a permission failure this only asks for when-in-use location
                        // permission and does not retry, so the user has to tap again.
                        await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    }
                    catch (Exception ex)
                    {
                        // Unable to get location
                        Xamarin.Forms.DependencyService.Get<BradaLio.Interfaces.ISettingsService>().OpenSettings();
                    }

                }
                else
                {
                    await DisplayAlert("Error", "Authentication failed", "OK");
                }
            }
        }

        /// <summary>
        /// This requests a high-accuracy fix and gives up after 5000 ms. Each inner and outer catch
        /// swallows its exception, so the caller gets a bool instead of a throw.
        /// </summary>
        private async Task<bool> IsUserLocationValid()
        {
            var locationValid = false;

            try
            {
                var userLocation = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High,
                                                                                             TimeSpan.FromMilliseconds(5000)));
                if (userLocation != null)
                {
                    try
                    {
                        // A fix from a mock provider skips geocoding and distance entirely.
                        if (userLocation.IsFromMockProvider == false)
                        {

                            var locations = await Geocoding.GetLocationsAsync("100 Example Street Suite 1, Springfield, EX 00000");
                            // The null-conditional covers a null geocoding result, and
                            // FirstOrDefault gives null for an empty list, so the distance is
                            // computed only when the address resolves.
                            var officeLocation = locations?.FirstOrDefault();
                            if (officeLocation != null)
                            {
                                // This is the straight-line distance in kilometres between the
                                // device fix and the first geocoded match.
                                var distance = Location.CalculateDistance(userLocation, officeLocation, DistanceUnits.Kilometers);
                            }
                        }

                    }
                    catch (FeatureNotSupportedException fnsEx)
                    {

                    }
                    catch (Exception ex)
                    {

                    }

                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {

            }
            catch (FeatureNotEnabledException fneEx)
            {

            }
            catch (PermissionException pEx)
            {

            }
            catch (Exception ex)
            {

            }

            return locationValid;
        }

        async void GPSPosition_Clicked(object sender, System.EventArgs e)
        {
            var valueArgument = new PolygonsPage();

            // String interpolation inserts the page object's ToString() result into the route, and
            // the PolygonsPage instance itself is not passed to Shell.
            await Shell.Current.GoToAsync($"//AboutPage/{valueArgument}");
        }
    }
}
