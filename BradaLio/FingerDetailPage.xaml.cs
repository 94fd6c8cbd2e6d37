/*
 * Runs a fingerprint attendance check each time the page appears. It reads the device's GPS
 * position and rejects mock locations, then draws the accepted areas stored in settings as map
 * polygons and tests whether the user stands inside one. Only then does it prompt for fingerprint
 * or device-lock authentication. After success it runs the view model's check-in and navigates
 * back. IsUserLocationValid stores the fix in the userLocation field, which AuthButton_Clicked
 * later reads for its messages.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using BradaLio.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BradaLio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FingerDetailPage : ContentPage
	{

		FingerDetailPageViewModel model;
		Location userLocation;

		public FingerDetailPage()
		{
			InitializeComponent();

			BindingContext = ((App)Application.Current).ServiceProvider
								.GetRequiredService<IFingerDetailPageViewModel>();

			// Holds the same object as BindingContext, typed as the concrete view model so its
			// commands, IsBusy and location properties can be used.
			model = BindingContext as FingerDetailPageViewModel;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The whole check starts automatically on every appearance; the handler ignores the
			// null sender and arguments.
			AuthButton_Clicked(null, null);
			App.IS_APP_ACTIVE = true;
		}

		protected override void OnDisappearing()
		{
			App.IS_APP_ACTIVE = false;
			base.OnDisappearing();
		}

		async void AuthButton_Clicked(object sender, EventArgs e)
		{
			if (await IsUserLocationValid())
			{

				// The error shows only when alternative authentication is off; with the flag on,
				// the flow goes on to the prompt even if biometrics are unavailable.
				if (!await CrossFingerprint.Current.IsAvailableAsync(Settings.IsUseAltFPKey) && Settings.IsUseAltFPKey == false)
				{
					await this.DisplayAlert("Error", "Fitur Sidik Jari / biometrik tidak tersedia atau belum dikonfigurasi pada perangkat ini, silahkan dilihat di pengaturan hp ini", "OK");
					return;
				}

				var attr = new AuthenticationRequestConfiguration(

					"TORVEVIK APPS",

					"Konfirmasi fingerprint untuk absensi " + model?.ScanningType.Name
				);

				// When set, the prompt may also accept the device's lock-screen credential instead
				// of a fingerprint.
				attr.AllowAlternativeAuthentication = Settings.IsUseAltFPKey;

				var authResult = await CrossFingerprint.Current.AuthenticateAsync(
				attr);


				try
				{
					// NoFingerprint and NotAvailable end the flow; the user is told to set a lock
					// screen only when alternative authentication is enabled, otherwise it returns
					// silently.
					if (authResult.Status == FingerprintAuthenticationResultStatus.NoFingerprint
					|| authResult.Status == FingerprintAuthenticationResultStatus.NotAvailable)
					{

						if (Settings.IsUseAltFPKey == true)
						{
							await this.DisplayAlert("Error", "Password / autentikasi belum setting pada perangkat ini, silahkan buat lock screen password pada pengaturan hp", "OK");

						}
						return;
					}
				}
				catch (Exception) { }

				// userLocation was set by IsUserLocationValid earlier in this same call.
				if (authResult.Authenticated && userLocation != null)
				{


					if (await model.ExecuteChekInCommand())
					{

						await this.DisplayAlert("Success", "Autentikasi " + model?.ScanningType.Name + $" sukses \nLokasi Anda : Latitude: {userLocation.Latitude}, Longitude: {userLocation.Longitude}, Altitude: {userLocation.Altitude}", "OK");
					}
					else
						if (Settings.IsShowAlert)
					{
						await this.DisplayAlert(Settings.AlertHead, Settings.AlertText, "OK");
					}

					// Navigation back happens whether or not the check-in succeeded.
					model.GoBackCommand.Execute(null);


				}
				else
				{
					await this.DisplayAlert("Error", "Autentikasi Sidik Jari Gagal", "OK");
				}
			}





		}

		/// <summary>
		/// Returns true only for a non-mock fix that lies inside one of the accepted polygons;
		/// failure paths reset IsBusy and return false, most after an alert.
		/// </summary>
		async Task<bool> IsUserLocationValid()
		{
			bool isInArea = false;

			try
			{
				model.IsBusy = true;
				userLocation = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best));

				if (userLocation != null)
				{
					if (userLocation.IsFromMockProvider == false)
					{
						if (model != null)
						{
							model.Latitude = userLocation.Latitude;
							model.Longitude = userLocation.Longitude;
							model.Altitude = userLocation.Altitude;
							// Every pin is moved to the user's current position.
							foreach (MyLocation pl in model.PinLocations)
							{
								pl.Position = new Position(userLocation.Latitude, userLocation.Longitude);
							}

							

							var isInPolygon = false;

							// FPGeoLocation holds a JSON array of areas, each supplying nine
							// positions that form one polygon.
							var acceptedLocation = JsonConvert.DeserializeObject<IEnumerable<GeoLocationModel>>(Settings.FPGeoLocation);

							// Cleared so polygons from earlier appearances do not pile up on the
							// map.
							fpMap.MapElements.Clear();

							foreach(var al in acceptedLocation)
							{
								var polygon = new Polygon
								{
									StrokeWidth = 7f,
									StrokeColor = Color.FromHex("#88FF0000"),
									FillColor = Color.FromHex("#3BFDFDFD"),
								};

								polygon.Geopath.Add(al.Position1);
								polygon.Geopath.Add(al.Position2);
								polygon.Geopath.Add(al.Position3);
								polygon.Geopath.Add(al.Position4);
								polygon.Geopath.Add(al.Position5);
								polygon.Geopath.Add(al.Position6);
								polygon.Geopath.Add(al.Position7);
								polygon.Geopath.Add(al.Position8);
								polygon.Geopath.Add(al.Position9);

								fpMap.MapElements.Add(polygon);

								// The loop stops at the first containing area, so areas after it
								// are not drawn.
								if (IsPointInPolygon(polygon.Geopath.ToList(), userLocation)) { isInPolygon = true; break; }


							}


							if (isInPolygon)
							{
								fpMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(userLocation.Latitude, userLocation.Longitude), Distance.FromMiles(0.1)));
								isInArea = true;
							}
							else
							{
								model.IsBusy = false;
								await this.DisplayAlert("Error", $"Anda berada diluar lokasi absensi yang ditetapkan.\n\nLokasi Anda: Latitude: {userLocation.Latitude}, Longitude: {userLocation.Longitude}, Altitude: {userLocation.Altitude}", "OK");
								fpMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(userLocation.Latitude, userLocation.Longitude), Distance.FromMiles(0.1)));
								return isInArea;
							}
						}
					}
					else
					{
						model.IsBusy = false;
						await this.DisplayAlert("OOPS", $"Aplikasi ini tidak dapat dipakai jika ada aplikasi fake gps yang diaktifkan. Silakan uninstall app tersebut untuk melanjutkan.", "OK");
						return isInArea;
					}
				}
				else
				{
					model.IsBusy = false;
					await this.DisplayAlert("Terjadi kesalahan.", "Maaf, lokasi anda tidak dapat dideteksi aplikasi, silahkan setting ulang lokasi atau restart HP Anda", "OK");
					return isInArea;
				}
			}
			catch (FeatureNotSupportedException fnse)
			{
				model.IsBusy = false;
				await this.DisplayAlert("Error", "Perangkat Anda tidak mendukung.", "OK");
				// Opens device settings so the user can change the location setup.
				DependencyService.Get<ISettingsService>().OpenSettings();
				return isInArea;
			}
			catch (FeatureNotEnabledException fnee)
			{
				model.IsBusy = false;
				await this.DisplayAlert("Error", "Lokasi GPS di perangkat ini tidak aktif, silahkan diaktifkan terlebih dahulu.", "OK");
				DependencyService.Get<ISettingsService>().OpenSettings();
				return isInArea;
			}
			catch (PermissionException pEx)
			{
				model.IsBusy = false;
				await this.DisplayAlert("Error", "Izin lokasi gps di perangkat Anda tidak diberikan pada aplikasi ini, silahkan setting izin lokasi terlebih dahulu", "OK");
				await DependencyService.Get<ISettingsService>().RequestLocationPermissionAsync();
				return isInArea;
			}
			catch (Exception ex)
			{
				model.IsBusy = false;
				await this.DisplayAlert("Error", "Maaf, lokasi anda tidak dapat dideteksi aplikasi, silahkan setting ulang lokasi atau restart HP Anda", "OK");
				DependencyService.Get<ISettingsService>().OpenSettings();
			}
			finally
			{
				// Runs on every path, including success, so the busy indicator always ends.
				model.IsBusy = false;
			}

			return isInArea;
		}

		/// <summary>
		/// Ray-casting even-odd test treating latitude as y and longitude as x: each edge crossed
		/// by an eastward ray from the point flips the result. Example: a square with corners at
		/// latitude/longitude 0 and 2 and point (1,1) is crossed only by the edge at longitude 2,
		/// so the result is true.
		/// </summary>
		public static bool IsPointInPolygon(List<Position> poly, Location point)
		{
			int i, j;
			var result = false;
			// j trails i and starts at the last vertex, so the closing edge back to the first
			// vertex is tested too.
			for (i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
			{
				// The half-open range counts a vertex lying on the ray once and skips edges of
				// equal latitude, so the division below never has a zero divisor.
				if ((poly[i].Latitude <= point.Latitude && point.Latitude < poly[j].Latitude) ||
					(poly[j].Latitude <= point.Latitude && point.Latitude < poly[i].Latitude))
				{
					if (point.Longitude < (poly[j].Longitude - poly[i].Longitude) * (point.Latitude - poly[i].Latitude) / (poly[j].Latitude - poly[i].Latitude) + poly[i].Longitude)
					{
						result = !result;
					}
				}
			}
			return result;
		}
	}
}
