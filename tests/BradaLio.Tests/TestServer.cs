using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BradaLio.Helpers;
using BradaLio.Interfaces;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BradaLio.Tests
{
    /// <summary>
    /// Answers every IPlatformServices call: GetAssemblies returns the loaded assemblies,
    /// value-returning members return their default such as 0 or false, and the rest return null.
    /// </summary>
    public class NoPlatform : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == nameof(IPlatformServices.GetAssemblies))
                return AppDomain.CurrentDomain.GetAssemblies();
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }

    public class TestVersion : ILatestVersion
    {
        public string GetInstalledVersionNumber => "1.0";
        public string GetPackageName => "com.torvevik.bradalio";
        public string GetDeviceId { get; set; } = "test-device";
        public Task OpenAppInStore() => Task.CompletedTask;
        public Task OpenAppInStore(string appName) => Task.CompletedTask;
        public Task SubscribeToTopic() => Task.CompletedTask;
    }

    public sealed class TestServer : IDisposable
    {
        readonly WebApplication app;

        public TestServer(string seedPath = null)
        {
            // Reading PlatformServices throws while unset, so the proxy is installed only once and
            // later servers keep it.
            try { _ = Device.PlatformServices; }
            catch (InvalidOperationException) { Device.PlatformServices = DispatchProxy.Create<IPlatformServices, NoPlatform>(); }
            DependencyService.RegisterSingleton<ILatestVersion>(new TestVersion());
            // A new temporary file per server starts each test with empty settings.
            CrossSettings.FilePath = Path.GetTempFileName();
            Xamarin.Essentials.SecureStorage.FilePath = CrossSettings.FilePath + ".secure";
            var args = new[] { "--Logging:LogLevel:Default", "Warning" };
            // Logging is limited to warnings; a seed path is appended as "--seed" when given.
            app = AttendanceServer.Program.Create(seedPath == null ? args : args.Concat(new[] { "--seed", seedPath }).ToArray());
            app.StartAsync().GetAwaiter().GetResult();
            // The first bound URL becomes the base address for every service call.
            Settings.BaseApiAddress = app.Urls.First();
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();

        /// <summary>
        /// Replaces every occurrence of text in the bundled seed.json and returns the path of the
        /// edited copy.
        /// </summary>
        public static string SeedWith(string text, string replacement)
        {
            var seed = Path.GetTempFileName();
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")).Replace(text, replacement));
            return seed;
        }
    }
}
