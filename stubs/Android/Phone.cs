// Stand-in for the Android system itself: the state Android would keep, read and driven by the device and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Media;
using Android.OS;

namespace Android
{
    public static class Phone
    {
        public static readonly object Lock = new object();

        public static int SdkLevel { get; set; } = 31;
        public static bool CanScheduleExactAlarms { get; set; } = true;
        public static bool GpsEnabled { get; set; } = true;
        public static bool IgnoringBatteryOptimizations { get; set; }
        public static bool Interactive { get; set; } = true;
        public static int StatusBarHeight { get; set; } = 63;
        public static string PackageName { get; set; } = "com.cymetix.bradalio";
        public static string AndroidId { get; set; } = "5f3a9c1e7b2d4086";

        public static Application App { get; } = new Application();
        public static Content.Res.Resources Resources { get; } = new Content.Res.Resources();
        public static AlarmManager AlarmManager { get; } = new AlarmManager();
        public static NotificationManager NotificationManager { get; } = new NotificationManager();
        public static PowerManager PowerManager { get; } = new PowerManager();
        public static LocationManager LocationManager { get; } = new LocationManager();

        public static List<Alarm> Alarms { get; } = new List<Alarm>();
        public static List<PendingIntent> PendingIntents { get; } = new List<PendingIntent>();
        public static Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
        public static List<KeyValuePair<int, Notification>> Notifications { get; } = new List<KeyValuePair<int, Notification>>();
        public static List<Intent> StartedActivities { get; } = new List<Intent>();
        public static List<Ringtone> Ringtones { get; } = new List<Ringtone>();
        public static List<Activity> Activities { get; } = new List<Activity>();

        public static Activity Foreground => Activities.LastOrDefault();

        public static Action<Intent> ActivityLauncher { get; set; } = intent => Launch(intent);

        public static void StartActivity(Intent intent)
        {
            lock (Lock)
                StartedActivities.Add(intent);
            // Intents without an Activity component, such as view or settings actions, are only
            // recorded here, where Android would resolve them to a matching app.
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
                ActivityLauncher?.Invoke(intent);
        }

        public static Activity Launch(Intent intent)
        {
            var type = intent.Component;
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            var top = Foreground;
            // SingleTask, SingleInstance and ClearTop reuse an activity here only when it is
            // already on top. Android also finds such an activity lower in the task and finishes
            // the activities above it.
            bool reuse = top != null && top.GetType() == type
                && (attr?.LaunchMode == LaunchMode.SingleTop || attr?.LaunchMode == LaunchMode.SingleTask || attr?.LaunchMode == LaunchMode.SingleInstance
                    || intent.Flags.HasFlag(ActivityFlags.SingleTop) || intent.Flags.HasFlag(ActivityFlags.ClearTop));
            if (reuse)
            {
                top.OnNewIntent(intent);
                return top;
            }
            // The activity that was in the foreground gets no OnPause or OnStop here, unlike on
            // Android.
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Activities.Add(activity);
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
            return activity;
        }

        public static Type MainLauncher() =>
            Types().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        public static Activity LaunchMain() =>
            Launch(new Intent(App, MainLauncher()).SetAction(Intent.ActionMain));

        public static void SendBroadcast(Intent intent)
        {
            var receivers = intent.Component != null
                ? new[] { intent.Component }
                : Types().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action))).ToArray();
            foreach (var t in receivers)
                ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(App, intent);
        }

        /// <summary>
        /// Alarms fire only when this is called, for the time passed in, and not on their own as
        /// they do on Android.
        /// </summary>
        public static int FireDueAlarms(long nowMillis)
        {
            List<Alarm> due;
            lock (Lock)
            {
                due = Alarms.Where(a => a.TriggerAtMillis <= nowMillis).OrderBy(a => a.TriggerAtMillis).ToList();
                foreach (var a in due)
                {
                    if (a.IntervalMillis > 0)
                        while (a.TriggerAtMillis <= nowMillis)
                            a.TriggerAtMillis += a.IntervalMillis;
                    else
                        Alarms.Remove(a);
                }
            }
            foreach (var a in due)
                a.Operation.Send();
            return due.Count;
        }

        public static bool TapNotification(int id)
        {
            Notification n;
            lock (Lock)
            {
                n = Notifications.FirstOrDefault(p => p.Key == id).Value;
                if (n == null) return false;
                if (n.AutoCancel) Notifications.RemoveAll(p => p.Key == id);
            }
            n.ContentIntent?.Send();
            return true;
        }

        public static void Reboot()
        {
            lock (Lock)
            {
                Alarms.Clear();
                PendingIntents.Clear();
                Notifications.Clear();
                Ringtones.ForEach(r => r.Stop());
                Activities.Clear();
            }
            SendBroadcast(new Intent(Intent.ActionBootCompleted));
        }

        static IEnumerable<Type> Types()
        {
            foreach (var dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == typeof(Phone).Assembly.GetName().Name))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } });
        }
    }
}
