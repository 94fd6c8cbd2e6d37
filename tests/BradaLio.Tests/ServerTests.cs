/*
 * Runs the app's services against a real attendance server started in-process by TestServer,
 * seeded as user "budi" with one geofence area. Each test opens its own server, which also gives
 * Settings a fresh file, then logs in through AccountService so that Settings holds the token and
 * employee data later calls read. Tests cover login success, refusal and connection failure, a
 * check-in traced through timesheet, history and log, notification status, the version check and
 * device reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using BradaLio.Helpers;
using BradaLio.Models;
using BradaLio.Services;
using BradaLio.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace BradaLio.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Default credentials match the seeded user; passing another pw or deviceid reuses the
        /// same assertion that login answers "OK".
        /// </summary>
        static async Task Login(string pw = "budi123", string deviceid = "test-device")
        {
            Assert.Equal("OK", await new AccountService().LoginAsync(new LoginViewModel { username = "budi", pw = pw, deviceid = deviceid }));
        }

        /// <summary>
        /// Reads the employee fields Login stored in Settings, so it must be called after Login;
        /// the tests later expect this record to appear with tipe "IN".
        /// </summary>
        static FPrintModel CheckIn() => new FPrintModel
        {
            idwenrollnumber = Convert.ToInt32(Settings.idwenrollnumber), pegawaiid = Settings.pegawai_id, jenis = 1,
            deviceid = "test-device", username = Settings.username, position = "3.92285,108.3374", altitude = 5
        };

        [Fact]
        public async Task LoginRightStoresTheAccountInSettings()
        {
            using var server = new TestServer();
            await Login();

            Assert.False(string.IsNullOrEmpty(Settings.AccessToken));
            Assert.True(Settings.AccessTokenExpirationDate > DateTime.Now);
            Assert.Equal(("1001", "Budi Santoso", "198501012010011001", "501", "budi.jpg"), (Settings.pegawai_id, Settings.nama, Settings.nip, Settings.idwenrollnumber, Settings.photo));
            Assert.Equal(("budi", "budi123", "U001", "10", "Pegawai"), (Settings.username, Settings.pwd, Settings.userid, Settings.unitid, Settings.Roles));
            // Settings.pwd still returns the password, so it must be held outside the plain
            // settings file.
            Assert.DoesNotContain("budi123", System.IO.File.ReadAllText(Plugin.Settings.CrossSettings.FilePath));
            // 7.5 hours is 07:30, the seeded shift start; the shift end is 16:00.
            Assert.Equal(DateTime.Today.AddHours(7.5), Settings.notif_jam_in());
            Assert.Equal(DateTime.Today.AddHours(16), Settings.notif_jam_out());
            var area = JsonConvert.DeserializeObject<IEnumerable<GeoLocationModel>>(Settings.FPGeoLocation).Single();
            Assert.Equal(3.9228643801610645, area.Position1.Latitude);
            Assert.Equal(108.33723290326115, area.Position9.Longitude);
        }

        [Fact]
        public async Task LoginWrongIsRefusedAndStoresNothing()
        {
            using var server = new TestServer();
            // ExecuteLoginCommand runs after this registration, which lets Xamarin.Forms'
            // DependencyService resolve the account service.
            DependencyService.Register<BradaLio.Interfaces.IAccountService, AccountService>();
            var login = new LoginViewModel { username = "budi", pw = "salah", deviceid = "test-device" };

            Assert.Equal("Unauthorized", await new AccountService().LoginAsync(login));
            // Set to true first, so the assertion below shows that the failed command cleared it.
            Settings.IsUserLoggedIn = true;
            await login.ExecuteLoginCommand();

            Assert.False(Settings.IsUserLoggedIn);
            Assert.False(Settings.IsLoggedInConnectionFailed);
            Assert.Equal("", Settings.AccessToken);
            Assert.Equal("", Settings.pegawai_id);
        }

        [Fact]
        public async Task ServerUnreachableFailsTheLogin()
        {
            // The server starts and stops at once, so BaseApiAddress points at a port with nothing
            // listening.
            using (new TestServer()) { }
            DependencyService.Register<BradaLio.Interfaces.IAccountService, AccountService>();
            var login = new LoginViewModel { username = "budi", pw = "budi123", deviceid = "test-device" };

            // The service lets the connection error through, and the command below absorbs it and
            // records it in IsLoggedInConnectionFailed.
            await Assert.ThrowsAsync<HttpRequestException>(() => new AccountService().LoginAsync(login));
            await login.ExecuteLoginCommand();

            Assert.True(Settings.IsLoggedInConnectionFailed);
            Assert.False(Settings.IsUserLoggedIn);
        }

        [Fact]
        public async Task SavedCheckInShowsInTimesheetHistoryAndLog()
        {
            using var server = new TestServer();
            await Login();
            var absensi = new AbsensiService();

            var saved = await absensi.SaveAbsensiAsync(CheckIn());
            var today = await absensi.GetAbsensiAsync(DateTime.Now, Settings.pegawai_id);
            // History and log queries take the first day of the current month.
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var history = await absensi.GetHistoryAbsensiAsync(month, Settings.pegawai_id);
            var log = await absensi.GetHistoryLogFPrintAsync(month, Settings.pegawai_id);

            Assert.True(saved.Success);
            var jam = Assert.Single(today.timesheet, t => t.tipe == "IN").jam;
            // Single also proves that the check-in produced only one timesheet row today.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), today.timesheet.Single().tanggal);
            // The first five characters of time_fx, hours and minutes, must equal the timesheet
            // time.
            Assert.Equal(jam, Assert.Single(today.logfprint).time_fx.Substring(0, 5));
            // One history row per day from the 1st up to today, for example 18 rows on the 18th,
            // so the last row is today.
            Assert.Equal(DateTime.Today.Day, history.Count());
            var day = history.Last();
            // "-" marks the check-out that has not happened yet.
            Assert.Equal((jam, "-"), (day.jam_masuk, day.jam_pulang));
            // Day names indexed by DayOfWeek, where Sunday is 0.
            Assert.Equal(new[] { "Minggu", "Senin", "Selasa", "Rabu", "Kamis", "Jumat", "Sabtu" }[(int)DateTime.Today.DayOfWeek], day.nama_hari);
            var entry = Assert.Single(log);
            Assert.Equal((DateTime.Today, day.tgl_str, day.nama_hari), (entry.tgl, entry.tgl_str, entry.nama_hari));
        }

        [Fact]
        public async Task FpStatusNotifiesUntilTheCheckIn()
        {
            using var server = new TestServer();
            await Login();
            var absensi = new AbsensiService();

            // Before check-in the entry reminder fires at 07:30; after it, the repeat reminder is
            // off while the leave reminder fires at 16:00.
            var before = await absensi.IsShowNotification(App.NOTIF_IN);
            await absensi.SaveAbsensiAsync(CheckIn());
            var after = await absensi.IsShowNotification(App.NOTIF_IN_RE);
            var pulang = await absensi.IsShowNotification(App.NOTIF_OUT);

            Assert.True(before.IsNotify);
            Assert.Equal(DateTime.Today.AddHours(7.5), before.NotifyDate);
            Assert.False(after.IsNotify);
            Assert.True(pulang.IsNotify);
            Assert.Equal(DateTime.Today.AddHours(16), pulang.NotifyDate);
        }

        [Fact]
        public async Task VersionCheckComparesTheInstalledVersion()
        {
            // TestVersion reports 1.0 installed, so the default seed matches it and the 1.1 copy
            // makes the app outdated.
            var newer = TestServer.SeedWith("\"version\": \"1.0\"", "\"version\": \"1.1\"");

            using (new TestServer())
                Assert.True(await new CheckUpdate().IsUsingLatestVersion());
            using (new TestServer(newer))
                Assert.False(await new CheckUpdate().IsUsingLatestVersion());
        }

        [Fact]
        public async Task ResetDeviceReleasesOnlyTheLoggedInDevice()
        {
            using var server = new TestServer();
            // The login binds the account to device-A.
            await Login(deviceid: "device-A");
            var account = new AccountService();

            // A reset from another device is refused, the bound device succeeds once, and the
            // repeat finds nothing left to release.
            Assert.Equal(HttpStatusCode.NotFound, await account.ResetDeviceAsync(new LoginViewModel { username = "budi", pw = "budi123", deviceid = "device-B" }));
            Assert.Equal(HttpStatusCode.OK, await account.ResetDeviceAsync(new LoginViewModel { username = "budi", pw = "budi123", deviceid = "device-A" }));
            Assert.Equal(HttpStatusCode.NotFound, await account.ResetDeviceAsync(new LoginViewModel { username = "budi", pw = "budi123", deviceid = "device-A" }));
        }
    }
}
