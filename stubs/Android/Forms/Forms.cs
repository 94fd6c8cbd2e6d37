// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: the Xamarin.Forms platform services of a phone with a text screen.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }
        public static event Action<Page, AlertArguments> Alert;
        public static event Action<Page, ActionSheetArguments> ActionSheet;

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices(SynchronizationContext.Current ?? new SynchronizationContext());
            var register = typeof(DependencyService).GetMethods().First(m => m.Name == nameof(DependencyService.Register) && m.GetGenericArguments().Length == 2);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var d in assembly.GetCustomAttributesData().Where(d => d.AttributeType == typeof(DependencyAttribute)))
                    foreach (var i in ((Type)d.ConstructorArguments[0].Value).GetInterfaces())
                        register.MakeGenericMethod(i, (Type)d.ConstructorArguments[0].Value).Invoke(null, null);
            if (IsInitialized)
                return;
            IsInitialized = true;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (p, a) => Alert?.Invoke(p, a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Forms), Page.ActionSheetSignalName, (p, a) => ActionSheet?.Invoke(p, a));
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) => self.IsDefault
            ? global::Android.Graphics.Color.Transparent
            : global::Android.Graphics.Color.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
    }

    class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// The dictionary is empty, so the Device.Styles keys find no style here. Xamarin.Forms on
        /// Android fills them from the platform's text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class PlatformServices : IPlatformServices
    {
        readonly SynchronizationContext main;
        readonly Thread mainThread = Thread.CurrentThread;

        public PlatformServices(SynchronizationContext main) { this.main = main; }

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always light, while Xamarin.Forms on Android follows the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => main.Post(_ => action(), null);
        public Ticker CreateTicker() => new FormsTicker(main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// The size is always zero because nothing is measured. On Android, the native view is
        /// measured against the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        public void QuitApplication() => (Forms.Context as Activity)?.Finish();

        public void OpenUriAction(Uri uri) =>
            global::Android.App.Application.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())).AddFlags(ActivityFlags.NewTask));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            NamedSize.Caption => 12,
            _ => 14
        };

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(__ =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }
    }

    class FormsTicker : Ticker
    {
        readonly SynchronizationContext main;
        Timer timer;

        public FormsTicker(SynchronizationContext main) { this.main = main; }

        protected override void EnableTimer() => timer = new Timer(_ => main.Post(__ => SendSignals(), null), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class AppStorage : IIsolatedStorageFile
    {
        /// <summary>
        /// Files live in a folder named after the package under the system temp folder, not in the
        /// app's isolated storage as on Android.
        /// </summary>
        static readonly string root = Path.Combine(Path.GetTempPath(), global::Android.Phone.PackageName);

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
