using System;
using Microsoft.Extensions.DependencyInjection;
using BradaLio.Interfaces;
using BradaLio.Services;
using BradaLio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace BradaLio
{
    public partial class App : Application
    {
        public const int NOTIF_IN = 1;
        public const int NOTIF_OUT = 2;
        public const int NOTIF_IN_RE = 3;
        public const int NOTIF_OUT_RE = 4;

        public static bool IS_APP_ACTIVE = false;
        public static bool IS_LAUNCH_SETTING_PAGE = false;

        public IServiceProvider ServiceProvider { get; }

        public App()
        {
            InitializeComponent();

            DependencyService.Register<IAccountService, AccountService>();

            ServiceProvider = new ServiceCollection()
                .AddSingleton<INavigationService, NavigationService>()
                .AddSingleton<IMenuService, MenuService>()
                .AddSingleton<IScanningTypesService, ScanningTypesService>()
                .AddSingleton<IAbsensiService, AbsensiService>()
                .AddSingleton<IBrowser, BrowserService>()
                .AddTransient<IHomePageViewModel, HomePageViewModel>()
                .AddTransient<IFingerPageViewModel, FingerPageViewModel>()
                .AddTransient<IFingerDetailPageViewModel, FingerDetailPageViewModel>()
                .AddTransient<IAbsensiPageViewModel, AbsensiPageViewModel>()
                .AddTransient<ILogFPrintPageViewModel, LogFPrintPageViewModel>()
                .AddTransient<IAgendaPageViewModel, AgendaPageViewModel>()
                .AddTransient<IMaterialDetailPageViewModel, MaterialDetailPageViewModel>()
                .BuildServiceProvider();

            MainPage = new AppShell();
        }
    }
}
