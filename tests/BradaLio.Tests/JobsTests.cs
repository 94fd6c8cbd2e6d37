/*
 * Drives the attendance app on a simulated handset against a local attendance server: version
 * check, saved login and retry, login validation, home tiles, check in and out with their GPS,
 * fingerprint and server refusals, history and log by month, agenda, material links, the about map
 * and the navigation service. LoggedIn opens a session already on the home page, and Restart
 * relaunches the app on the same settings file. The tests change static Settings and
 * DependencyService state, which works because the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AndroidDevice;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using BradaLio.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace BradaLio.Tests
{
    public class JobsTests
    {
        /// <summary>
        /// The handset command for a GPS fix inside the attendance area; the refusal test uses the
        /// nearby point 3.9230 108.3380 to land outside it.
        /// </summary>
        const string Inside = "gps 3.92285 108.33740";

        /// <summary>
        /// Sets the reminder setting before logging in as budi, so false makes home show the
        /// reminder-settings alert. The assert fails unless the MASUK tap reaches the home page.
        /// The caller owns and disposes the returned session.
        /// </summary>
        static DeviceSession LoggedIn(bool remindersSet = true, Action<WebApplication> setup = null)
        {
            var session = new DeviceSession(setup: setup);
            Assert.True(session.Handset.WaitFor("== LoginPage"), session.Handset.Output);
            Settings.PengaturanNotifikasiKey = remindersSet;
            session.Handset.Do("type txtUsername budi");
            session.Handset.Do("type txtPwd budi123");
            Assert.Contains("== HomePage", session.Handset.Do("tap MASUK"));
            return session;
        }

        /// <summary>
        /// Stops the given handset and starts a new one on the same server URL and settings file,
        /// so a saved login carries over as on an app relaunch. From then on, callers must use the
        /// returned handset.
        /// </summary>
        static Handset Restart(DeviceSession session, Handset phone)
        {
            phone.Stop();
            var again = new Handset();
            again.Start(session.Server.Urls.First(), session.SettingsFile);
            return again;
        }

        [Fact]
        public void OutdatedVersionOpensTheUpdatePage()
        {
            // SeedWith returns the path of a seed copy with the version text replaced, so the
            // server reports 1.1 and the app counts as outdated. The copy is deleted at the end.
            var seed = TestServer.SeedWith("\"version\": \"1.0\"", "\"version\": \"1.1\"");
            using var session = new DeviceSession(seed);
            var h = session.Handset;

            Assert.True(h.WaitFor("== UpdateAvailablePage"), h.Output);
            Assert.Contains("(Android starts Intent { act=android.intent.action.VIEW dat=market://details?id=", h.Do("tap Update sekarang"));
            Assert.Contains("== LoginPage", h.Do("tap Cancel"));
            File.Delete(seed);
        }

        [Fact]
        public void SavedLoginOpensHomeOrTheErrorPageWhoseRetryLogsIn()
        {
            using var session = LoggedIn();
            // The URL is kept so that a second server can bind the same address after this one
            // stops.
            var url = session.Server.Urls.First();
            var phone = Restart(session, session.Handset);
            Assert.True(phone.WaitFor("== HomePage"), phone.Output);

            // With the server stopped, the relaunch lands on the error page, and Coba Lagi keeps
            // failing until a server listens again on the old URL.
            session.Server.StopAsync().Wait();
            phone = Restart(session, phone);
            Assert.True(phone.WaitFor("== ErrorPage"), phone.Output);
            Assert.DoesNotContain("== HomePage", phone.Do("tap Coba Lagi"));
            using var server = AttendanceServer.Program.Create(new[] { "--urls", url });
            server.StartAsync().Wait();
            Assert.Contains("== HomePage", phone.Do("tap Coba Lagi"));
            // This restarted handset is not owned by the session, so it is stopped here; the
            // session's Dispose only stops its original handset.
            phone.Stop();
        }

        [Fact]
        public void LoginPageRefusesEmptyOrWrongAndLogsInRight()
        {
            using var session = new DeviceSession();
            var h = session.Handset;

            // Empty fields already give the invalid-login alert; with a wrong password, dismissing
            // the alert also clears txtPwd.
            Assert.Contains("ALERT Error: Invalid Login", h.Do("tap MASUK"));
            h.Do("ok");
            h.Do("type txtUsername budi");
            h.Do("type txtPwd salah");
            Assert.Contains("ALERT Error: Invalid Login", h.Do("tap MASUK"));
            Assert.Contains("txtPwd: []", h.Do("ok"));
            h.Do("type txtPwd budi123");
            // Tapping the eye image toggles password visibility, and the image swaps between
            // view.png and view_selected.png.
            Assert.Contains("txtPwd: [budi123]  <image view_selected.png>", h.Do("tap view.png"));
            Assert.Contains("txtPwd: [*******]  <image view.png>", h.Do("tap view_selected.png"));
            // Enter in the password field submits, as tapping MASUK does.
            Assert.Contains("== HomePage", h.Do("enter txtPwd"));
        }

        [Fact]
        public void HomeShowsTheEmployeeRoutesTheTilesAndAsksForReminders()
        {
            using var session = LoggedIn(remindersSet: false);
            var h = session.Handset;

            Assert.Contains("Nama  :  Budi Santoso  <image https://app.example/Content/Photos/budi.jpg>", h.Screen);
            Assert.Contains("NIP/NRP  :  198501012010011001", h.Screen);
            Assert.Contains("ALERT Pengaturan Notifikasi Absensi/Finger", h.Output);
            Assert.Contains("== CalendarPage", h.Do("y"));
            h.Do("tap Home");
            // Each tile must open its page and back must return home; the Glass tile opens
            // MaterialDetailPage.
            foreach (var (tile, page) in new[] { ("Riwayat Absensi", "AbsensiPage"), ("Log Finger", "LogFPrintPage"), ("Agenda", "AgendaPage"), ("Glass", "MaterialDetailPage") })
            {
                Assert.Contains("== " + page, h.Do("tap " + tile));
                Assert.Contains("== HomePage", h.Do("back"));
            }
            // The Finger Print tile needs a GPS fix, as the next test shows with GPS off, so
            // Inside is set first.
            h.Do(Inside);
            Assert.Contains("== FingerPage", h.Do("tap Finger Print"));
        }

        [Fact]
        public void FingerPageShowsTodayFromTheServerAndWarnsWhenGpsIsOff()
        {
            using var session = LoggedIn();
            var h = session.Handset;

            h.Do("gps off");
            Assert.Contains("ALERT Error: Lokasi GPS di perangkat ini tidak aktif", h.Do("tap Finger Print"));
            // Dismissing the GPS alert opens the device's location settings.
            Assert.Contains("(Android starts Intent { act=android.settings.LOCATION_SOURCE_SETTINGS", h.Do("ok"));
            h.Do(Inside);
            Assert.Contains("Konfirmasi fingerprint untuk absensi Check Out", h.Do("tap Check Out"));
            h.Do("y");
            var back = h.Do("ok");
            // Confirming and dismissing adds an OUT time to today's list and a history entry with
            // seconds.
            Assert.Matches(@"\* OUT  \d\d:\d\d\n", back);
            Assert.Matches(@"History Finger\n\* \d\d:\d\d:\d\d\n", back);
            // The date is compared in the id-ID culture, so the month name must match its
            // Indonesian form.
            Assert.Contains(DateTime.Now.ToString("dd MMMM yyyy", new System.Globalization.CultureInfo("id-ID")), back);
        }

        [Fact]
        public void CheckInAndOutAreSavedOnTheServer()
        {
            var posted = new List<FPrintModel>();
            // The middleware is added before the server starts. It records every POST whose path
            // ends in /absensi, then rewinds the buffered body so that the server's own handler
            // can still read it.
            using var session = LoggedIn(setup: app => app.Use(async (context, next) =>
            {
                context.Request.EnableBuffering();
                if (context.Request.Method == "POST" && context.Request.Path.Value.EndsWith("/absensi"))
                    posted.Add(JsonConvert.DeserializeObject<FPrintModel>(await new StreamReader(context.Request.Body, leaveOpen: true).ReadToEndAsync()));
                context.Request.Body.Position = 0;
                await next();
            }));
            var h = session.Handset;
            h.Do(Inside);
            h.Do("tap Finger Print");

            // jenis 1 is sent for Check In and 2 for Check Out.
            foreach (var (tile, jenis) in new[] { ("Check In", 1), ("Check Out", 2) })
            {
                Assert.Contains("FINGERPRINT TORVEVIK APPS: Konfirmasi fingerprint untuk absensi " + tile, h.Do("tap " + tile));
                Assert.Contains($"ALERT Success: Autentikasi {tile} sukses \nLokasi Anda : Latitude: 3.92285, Longitude: 108.3374", h.Do("y"));
                Assert.Contains("== FingerPage", h.Do("ok"));
                var p = posted.Last();
                // Each post must carry enroll number 501, employee id 1001, the position as
                // "latitude,longitude" with trailing zeros dropped, and the device id the app
                // reports.
                Assert.Equal((jenis, 501, "1001", "3.92285,108.3374", DependencyService.Get<ILatestVersion>().GetDeviceId), (p.jenis, p.idwenrollnumber, p.pegawaiid, p.position, p.deviceid));
            }
            Assert.Matches(@"\* IN  \d\d:\d\d\n\* OUT  \d\d:\d\d", h.Screen);
        }

        [Fact]
        public void CheckIsRefusedForMockOutsideNoOrFailedFingerprintAndByTheServer()
        {
            using var session = LoggedIn();
            var h = session.Handset;
            h.Do(Inside);
            h.Do("tap Finger Print");

            // Each row sets the GPS and fingerprint state, taps Check In and expects a refusal: a
            // mock fix, a fix outside the area, no fingerprint sensor, and a rejected fingerprint.
            // Only the rejected row answers n at the prompt before its alert appears; the others
            // alert on the tap itself.
            foreach (var (gps, finger, answer, alert) in new[] {
                (Inside + " mock", "on", "ok", "ALERT OOPS: Aplikasi ini tidak dapat dipakai jika ada aplikasi fake gps"),
                ("gps 3.9230 108.3380", "on", "ok", "ALERT Error: Anda berada diluar lokasi absensi"),
                (Inside, "off", "ok", "ALERT Error: Fitur Sidik Jari / biometrik tidak tersedia"),
                (Inside, "on", "n", "ALERT Error: Autentikasi Sidik Jari Gagal") })
            {
                h.Do(gps);
                h.Do("fingerprint " + finger);
                var shown = h.Do("tap Check In");
                Assert.Contains(alert, answer == "n" ? h.Do(answer) : shown);
                h.Do("ok");
                Assert.Contains("== FingerPage", h.Do("back"));
            }
            // An unknown enroll number makes the server refuse the record, so no IN entry appears.
            Settings.idwenrollnumber = "999";
            h.Do("tap Check In");
            Assert.Contains("ALERT Gagal: Data absensi tidak valid.", h.Do("y"));
            Assert.Contains("== FingerPage", h.Do("ok"));
            Assert.DoesNotContain("* IN", h.Screen);
            // With the server down, the confirmed check ends in an error alert.
            session.Server.StopAsync().Wait();
            h.Do("tap Check In");
            Assert.Contains("ALERT Error: ", h.Do("y"));
        }

        [Fact]
        public void HistoryAndLogShowTheCheckInOnItsDayByMonth()
        {
            using var session = LoggedIn();
            var h = session.Handset;
            // The id-ID culture is set for day and month formatting, then reset to invariant at
            // the end.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("id-ID");
            h.Do(Inside);
            h.Do("tap Finger Print");
            h.Do("tap Check In");
            h.Do("y");
            h.Do("ok");
            h.Do("tap Home");
            var today = DateTime.Today.ToString("dd-MM-yyyy");
            var before = DateTime.Today.AddMonths(-1);

            // \w+ matches the day name, and [:.] accepts either time separator the culture may
            // use.
            Assert.Matches($@"\* {today}  IN  :   \d\d[:.]\d\d  \w+  OUT :   -", h.Do("tap Riwayat Absensi"));
            // Picking last month lists its days from the 1st with no IN time, and today's date
            // must not appear.
            var shown = h.Do($"pick Bulan {before:M/yyyy}");
            Assert.Contains($"* 01-{before:MM-yyyy}  IN  :   -", shown);
            Assert.DoesNotContain(today, shown);
            h.Do("back");
            Assert.Matches($@"Log Finger Print\n# {today}  \w+\n  \* \d\d[:.]\d\d[:.]\d\d\n", h.Do("tap Log Finger"));
            // Last month has no log entries, so no "# day" header appears.
            Assert.DoesNotContain("# ", h.Do($"pick Bulan {before:M/yyyy}"));
            session.Server.StopAsync().Wait();
            // With the server stopped, reloading the current month ends in an error alert.
            Assert.Contains("ALERT Error: ", h.Do($"pick Bulan {DateTime.Today:M/yyyy}"));
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void AgendaShowsTheUsersAgendaAndGoesBack()
        {
            using var session = LoggedIn();

            // The agenda opens as a web view of the portal's mobile agenda page for U001.
            Assert.Contains("<web https://portal.example/Agenda/IndexMobile/U001>", session.Handset.Do("tap Agenda"));
            Assert.Contains("== HomePage", session.Handset.Do("back"));
        }

        [Fact]
        public void MaterialPageLinksOpenInTheBrowser()
        {
            using var session = LoggedIn();
            var shown = session.Handset.Do("tap Aluminium");

            Assert.Contains("== MaterialDetailPage ==\nRiwayat Absensi\nRecyclable\nRiwayat absensi masuk dan pulang pegawai per bulan.", shown);
            Assert.Contains("Peraturan jam kerja", shown);
            // The guide link opens in the browser rather than inside the app.
            Assert.Contains("(browser opens https://portal.example/Panduan/Absensi)", session.Handset.Do("tap Panduan absensi"));
        }

        [Fact]
        public void AboutPageOpensThePolygonMap()
        {
            using var session = LoggedIn();

            Assert.Contains("== AboutPage", session.Handset.Do("tap About"));
            var map = session.Handset.Do("tap Posisi GPS");
            Assert.Contains("== PolygonsPage", map);
            // The map page lists one pin at the given coordinates and a polygon of nine points.
            Assert.Contains("  pin The City That Never Sleeps (3.92281561232116, 108.33741416371294)\n  polygon of 9 points", map);
        }

        [Fact]
        public void BeforeLoginPageOpensThroughTheNavigationService()
        {
            using var session = new DeviceSession();
            // The navigation service comes from the running App's service provider. Send hands the
            // push to the handset, and WaitIdle lets the new page settle before Screen is read.
            var navigation = ((App)Application.Current).ServiceProvider.GetRequiredService<INavigationService>();

            session.Handset.Send(_ => navigation.Push(PageEnum.BeforeLoginPage), null);
            session.Handset.WaitIdle();
            Assert.StartsWith("== BeforeLoginPage", session.Handset.Screen);
        }
    }
}
