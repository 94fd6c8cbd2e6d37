/*
 * Sets up one test's world: an attendance server on a port the OS picks, then a handset started
 * against the server's bound URL with a fresh settings file. The setup callback runs before the
 * server starts, so it can add middleware. Dispose stops both and deletes that file and its
 * .secure sibling.
 */
using System;
using System.IO;
using System.Linq;
using AndroidDevice;
using Microsoft.AspNetCore.Builder;

namespace BradaLio.Tests
{
    public sealed class DeviceSession : IDisposable
    {
        public WebApplication Server { get; }
        public Handset Handset { get; } = new Handset();
        public string SettingsFile { get; } = Path.GetTempFileName();

        public DeviceSession(string seed = null, Action<WebApplication> setup = null)
        {
            Server = AttendanceServer.Program.Create(new[] { "--urls", "http://127.0.0.1:0", "--seed", seed ?? Path.Combine(AppContext.BaseDirectory, "seed.json") });
            setup?.Invoke(Server);
            // GetTempFileName creates an empty file, so it is deleted to start the handset with no
            // saved settings.
            File.Delete(SettingsFile);
            Server.StartAsync().Wait();
            Handset.Start(Server.Urls.First(), SettingsFile);
        }

        public void Dispose()
        {
            Handset.Stop();
            Server.StopAsync().Wait();
            File.Delete(SettingsFile);
            File.Delete(SettingsFile + ".secure");
        }
    }
}
