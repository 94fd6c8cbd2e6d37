/*
 * Exercises reminders and Android services on the simulated phone. It covers switches that save
 * settings and schedule or cancel alarms, a due reminder posting the server's notification whose
 * tap opens check-out, rescheduling after a reboot, logout releasing the device, the status bar,
 * permissions and search-bar renderer, and the alarm times around the shift. Tests read the
 * Phone's shared lists of alarms and notifications under Phone.Lock, and static Phone flags
 * changed for one test are reset in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidDevice;
using BradaLio.Droid;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using BradaLio.Services;
using BradaLio.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BradaLio.Tests
{
    public class RemindersTests
    {
        /// <summary>
        /// Logs in as budi with reminders not yet set, so home shows the reminder alert, and
        /// answering y opens the calendar page that holds the reminder switches.
        /// </summary>
        static Handset LogIn(DeviceSession s)
        {
            var h = s.Handset;
            Assert.True(h.WaitFor("== LoginPage"), h.Output);
            h.Do("type txtUsername budi");
            h.Do("type txtPwd budi123");
            h.Do("tap MASUK");
            Assert.True(h.WaitFor("ALERT Pengaturan Notifikasi"), h.Output);
            Assert.Contains("== CalendarPage", h.Do("y"));
            return h;
        }

        /// <summary>
        /// Returns the message ids carried by the pending intents of all scheduled alarms, sorted,
        /// so tests can compare them whatever the scheduling order.
        /// </summary>
        static int[] Alarms()
        {
            lock (Phone.Lock)
                return Phone.Alarms.Select(a => int.Parse(a.Operation.Intent.GetStringExtra(AndroidNotificationManager.MessageIdKey))).OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Moves the seed's 16:00 check-out time to the current minute, so the check-out reminders
        /// fall around now.
        /// </summary>
        static string SeedShiftEndingNow() => TestServer.SeedWith("\"jam_out\": \"16:00\"", $"\"jam_out\": \"{DateTime.Now:HH:mm}\"");

        [Fact]
        public void SettingsSwitchesSaveAndScheduleOrCancelTheReminders()
        {
            using var s = new DeviceSession();
            var h = LogIn(s);

            // Turning on the first reminder switch also asks the phone to ignore battery
            // optimizations.
            Assert.Contains("(Android starts Intent { act=android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS", h.Do("toggle switch_masuk"));
            h.Do("toggle switch_pulang");
            // The masuk switch gives alarms 1 and 3 and the pulang switch gives 2 and 4, so
            // turning masuk off leaves 2 and 4.
            Assert.Equal(new[] { 1, 2, 3, 4 }, Alarms());
            h.Do("toggle switch_masuk");
            Assert.Equal((false, true), (Settings.IsNotifikasiAbsenMasuk, Settings.IsNotifikasiAbsenPulang));
            Assert.Equal(new[] { 2, 4 }, Alarms());
            lock (Phone.Lock)
                Phone.Alarms.Clear();
            // After the alarms are cleared, building a new HomePage on the handset reschedules
            // only the switches that are on, here pulang.
            h.Send(_ => new HomePage(), null);
            Assert.Equal(new[] { 2, 4 }, Alarms());

            // With exact alarms not allowed, the masuk switch still schedules 1 and 3 without
            // asking. Only switch_sch_alarm opens the exact-alarm request and saves
            // IsScheduleExactAlarm.
            Phone.CanScheduleExactAlarms = false;
            try
            {
                lock (Phone.Lock)
                    Phone.Alarms.Clear();
                Assert.DoesNotContain("REQUEST_SCHEDULE_EXACT_ALARM", h.Do("toggle switch_masuk"));
                Assert.Equal(new[] { 1, 3 }, Alarms());
                Assert.Contains("act=android.settings.REQUEST_SCHEDULE_EXACT_ALARM", h.Do("toggle switch_sch_alarm"));
                Assert.True(Settings.IsScheduleExactAlarm);
                // At SDK level 30 a new CalendarPage hides switch_sch_alarm; the finally block
                // restores level 31 and allows exact alarms again.
                Phone.SdkLevel = 30;
                var hidden = false;
                h.Send(_ => hidden = !new CalendarPage().FindByName<Xamarin.Forms.Switch>("switch_sch_alarm").IsVisible, null);
                Assert.True(hidden);
            }
            finally
            {
                Phone.CanScheduleExactAlarms = true;
                Phone.SdkLevel = 31;
            }
            Assert.Contains("== HomePage", h.Do("tap Kembali"));
        }

        [Fact]
        public void DueReminderPostsTheServersNotificationWhoseTapOpensCheckOut()
        {
            var seed = SeedShiftEndingNow();
            using var s = new DeviceSession(seed);
            var h = LogIn(s);
            h.Do("toggle switch_pulang");
            h.Do("tap Kembali");

            // The alarms command posts notification 2 with the server's check-out text, and
            // opening it goes to the finger detail page for Check Out.
            Assert.Contains("(notification 2: Pengingat absen pulang: Jangan lupa absen pulang, jam pulang pukul ", h.Do("alarms"));
            h.Do("open-notification 2");
            Assert.True(h.WaitFor("== FingerDetailPage"), h.Output);
            Assert.Contains("Check Out", h.Screen);

            // Fires every alarm due up to one day ahead, and the test requires that no
            // notification is left posted afterwards.
            Phone.FireDueAlarms(DateTimeOffset.Now.AddDays(1).ToUnixTimeMilliseconds());
            h.WaitIdle();
            lock (Phone.Lock)
                Assert.Empty(Phone.Notifications);
            File.Delete(seed);
        }

        [Fact]
        public void RebootSchedulesTheRemindersThatAreOnAndATapStartsTheApp()
        {
            var seed = SeedShiftEndingNow();
            using var s = new DeviceSession(seed);
            var h = LogIn(s);
            // With a GPS fix inside the area, opening the notification goes on to the fingerprint
            // prompt, which n and ok then dismiss.
            h.Do("gps 3.92285 108.33740");
            h.Do("toggle switch_pulang");
            h.Do("tap Kembali");
            Assert.Contains("(notification 2: Pengingat absen pulang", h.Do("alarms"));
            h.Do("open-notification 2");
            Assert.True(h.WaitFor("FINGERPRINT"), h.Output);
            Assert.Contains("Check Out", h.Screen);
            h.Do("n");
            h.Do("ok");

            // The reboot closes the app and brings back only alarms 2 and 4, the pulang switch
            // being the only one on.
            Assert.Contains("(the app is closed)", h.Do("reboot"));
            Assert.Equal(new[] { 2, 4 }, Alarms());
            Assert.Contains("(notification 2: Pengingat absen pulang", h.Do("alarms"));
            h.Do("open-notification 2");
            Assert.True(h.WaitFor("== FingerDetailPage"), h.Output);
            Assert.Contains("Check Out", h.Screen);
            File.Delete(seed);
        }

        [Fact]
        public void LogoutReleasesTheDeviceClearsTheLoginAndOpensLogin()
        {
            using var s = new DeviceSession();
            var h = LogIn(s);
            // A separate AccountService, given the same credentials and the phone's Android id,
            // asks the server to release the device.
            var account = new AccountService();
            var login = new LoginViewModel { username = "budi", pw = "budi123", deviceid = Phone.AndroidId };

            var output = h.Do("tap Logout");
            Assert.DoesNotContain("ALERT", output);
            Assert.Contains("== LoginPage", output);
            Assert.Equal(("", "", ""), (Settings.AccessToken, Settings.username, Settings.pwd));
            // Logout already released the device, so this second release gets 404.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, account.ResetDeviceAsync(login).Result);

            h.Do("type txtUsername budi");
            h.Do("type txtPwd budi123");
            // Logging in again may land on the calendar page or on home, depending on whether the
            // reminder prompt shows; from home, Pengaturan is tapped.
            if (!h.Do("tap MASUK").Contains("== CalendarPage"))
                h.Do("tap Pengaturan");
            // The device is released behind the app's back, so the next logout fails with a
            // device-id alert, and OK still goes to login.
            account.ResetDeviceAsync(login).Wait();
            Assert.Contains("ALERT Error: Device ID tidak ditemukan", h.Do("tap Logout"));
            Assert.Contains("== LoginPage", h.Do("ok"));
        }

        [Fact]
        public async Task AndroidServicesSetTheStatusBarAskPermissionAndDrawTheSearchBar()
        {
            using var s = new DeviceSession();
            var decor = MainActivity.Current.Window.DecorView;
            decor.SystemUiVisibility = StatusBarVisibility.Hidden;
            DependencyService.Get<IStatusBarService>().SetLightStatusBar(true);
            // Turning the light status bar on must give 8193, and turning it off must restore
            // exactly Hidden, so only the light flag is added and then removed.
            Assert.Equal(8193, (int)decor.SystemUiVisibility);
            DependencyService.Get<IStatusBarService>().SetLightStatusBar(false);
            Assert.Equal(StatusBarVisibility.Hidden, decor.SystemUiVisibility);

            var settings = DependencyService.Get<ISettingsService>();
            // Location permission is denied at first: without a grant on request the call returns
            // false, and with one it returns true.
            CrossPermissions.Status = PermissionStatus.Denied;
            CrossPermissions.GrantOnRequest = false;
            Assert.False(await settings.RequestLocationPermissionAsync());
            CrossPermissions.GrantOnRequest = true;
            Assert.True(await settings.RequestLocationPermissionAsync());
            // OpenSettings must not add an activity to the phone's started list.
            int started = Phone.StartedActivities.Count;
            settings.OpenSettings();
            Assert.Equal(started, Phone.StartedActivities.Count);

            // Builds the renderer registered for SearchBar on the main activity. Its background
            // must be a layer drawable inset 10 and 20, holding a shape with padding 10, a
            // light-gray shadow of radius 20 and the element's yellow fill, drawn on a software
            // layer with no padding clip.
            var renderer = (SearchBarRenderer)Activator.CreateInstance(Registrar.Registered.GetHandlerType(typeof(SearchBar)), MainActivity.Current);
            renderer.SetElement(new SearchBar { BackgroundColor = Xamarin.Forms.Color.LightYellow });
            var background = Assert.IsType<LayerDrawable>(renderer.Control.Background);
            var inset = background.Insets[0];
            Assert.Equal((10, 20, 10, 20), (inset.Left, inset.Top, inset.Right, inset.Bottom));
            var shape = Assert.IsType<ShapeDrawable>(background.Layers[0]);
            Assert.Equal((10, 10, 10, 10), (shape.Padding.Left, shape.Padding.Top, shape.Padding.Right, shape.Padding.Bottom));
            Assert.Equal((20f, 0f, Android.Graphics.Color.LightGray.ToArgb()), (shape.Paint.ShadowRadius, shape.Paint.ShadowDy, shape.Paint.ShadowColor.ToArgb()));
            Assert.Equal(Xamarin.Forms.Color.LightYellow.ToAndroid().ToArgb(), shape.Paint.Color.ToArgb());
            Assert.Equal((LayerType.Software, false), (renderer.Control.LayerType, renderer.Control.ClipToPadding));
        }

        [Fact]
        public async Task RemindersArePairedAroundTheShiftByIdAndStopAfterTheCheckIn()
        {
            // Runs with a server but no handset, logging in directly through AccountService before
            // setting the shift and both reminder switches.
            using var server = new TestServer();
            Assert.Equal("OK", await new AccountService().LoginAsync(new LoginViewModel { username = "budi", pw = "budi123", deviceid = "test-device" }));
            Settings.jam_in = "pukul 7";
            Settings.IsNotifikasiAbsenMasuk = Settings.IsNotifikasiAbsenPulang = true;
            var manager = new AndroidNotificationManager();
            lock (Phone.Lock)
                Phone.Alarms.Clear();

            manager.InitNotification();
            // At(m) is m minutes after today's midnight at UTC+7, in epoch milliseconds. So the
            // alarms must be 1 at 07:55, 3 at 08:05, 2 at 15:55 and 4 at 16:05.
            long At(int minutes) => new DateTimeOffset(DateTime.Today.Ticks, TimeSpan.FromHours(7)).AddMinutes(minutes).ToUnixTimeMilliseconds();
            lock (Phone.Lock)
                Assert.Equal(new[] { (1, At(475)), (2, At(955)), (3, At(485)), (4, At(965)) },
                    Phone.Alarms.OrderBy(a => a.Operation.RequestCode).Select(a => (a.Operation.RequestCode, a.TriggerAtMillis)));
            // 86400000 ms is 24 × 60 × 60 × 1000, so each reminder repeats daily.
            Assert.All(Phone.Alarms, a => Assert.Equal(86400000L, a.IntervalMillis));

            // Saving a check-in, jenis 1, must turn off the check-in reminder while the check-out
            // reminder still shows.
            Assert.True((await manager.IsShowNotificationAsync(App.NOTIF_IN_RE)).IsNotify);
            await new AbsensiService().SaveAbsensiAsync(new FPrintModel { idwenrollnumber = 501, pegawaiid = "1001", jenis = 1 });
            Assert.False((await manager.IsShowNotificationAsync(App.NOTIF_IN_RE)).IsNotify);
            Assert.True((await manager.IsShowNotificationAsync(App.NOTIF_OUT_RE)).IsNotify);
        }
    }
}
