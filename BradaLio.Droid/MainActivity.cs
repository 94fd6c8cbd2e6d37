using System;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(BradaLio.Droid.AndroidNotificationManager))]
namespace BradaLio.Droid
{
    [Activity(Label = "BradaLio", Icon = "@drawable/tips", MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity Current { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Current = this;
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
            var opened = Intent;
            Shell.Current.Navigated += (s, e) => { if (Shell.Current.CurrentPage is HomePage) { CreateNotificationFromIntent(opened); opened = null; } };
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CreateNotificationFromIntent(intent);
        }

        void CreateNotificationFromIntent(Intent intent)
        {
            if (intent?.Extras != null && intent.HasExtra(AndroidNotificationManager.MessageIdKey))
            {
                DependencyService.Get<INotificationManager>().ReceiveNotification(
                    Convert.ToInt32(intent.GetStringExtra(AndroidNotificationManager.MessageIdKey)),
                    intent.GetStringExtra(AndroidNotificationManager.TitleKey),
                    intent.GetStringExtra(AndroidNotificationManager.MessageKey));
            }
        }
    }
}
