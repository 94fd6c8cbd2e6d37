// Stand-in for Android.App: activities, the application context, alarms, pending intents, notifications and manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context => Phone.App;
    }

    public class Activity : Context
    {
        public Activity() { Window = new Window(this); }

        public Intent Intent { get; set; }
        public Window Window { get; }
        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            // OnPause, OnStop and OnDestroy run at once inside Finish, and the activity is dropped
            // from the list. Android only marks the activity finishing and calls these callbacks
            // later from the system.
            OnPause();
            OnStop();
            OnDestroy();
            Phone.Activities.Remove(this);
        }
    }

    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public enum AlarmType { RtcWakeup = 0 }

    public class Alarm
    {
        public AlarmType Type { get; set; }
        public long TriggerAtMillis { get; set; }
        public long IntervalMillis { get; set; }
        public PendingIntent Operation { get; set; }
        public override string ToString() =>
            $"{DateTimeOffset.FromUnixTimeMilliseconds(TriggerAtMillis).ToLocalTime():yyyy-MM-dd HH:mm} every {IntervalMillis / 60000} min: {Operation}";
    }

    public class AlarmManager
    {
        public const long IntervalDay = 86400000;

        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            lock (Phone.Lock)
            {
                Phone.Alarms.RemoveAll(a => a.Operation.Matches(operation));
                // The trigger time is stored exactly as given. Android treats an inexact repeating
                // alarm's time as approximate and may batch or shift it.
                Phone.Alarms.Add(new Alarm { Type = type, TriggerAtMillis = triggerAtMillis, IntervalMillis = intervalMillis, Operation = operation });
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (Phone.Lock)
                Phone.Alarms.RemoveAll(a => a.Operation.Matches(operation));
        }

        public bool CanScheduleExactAlarms() => Phone.CanScheduleExactAlarms;
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x2000000,
        UpdateCurrent = 0x8000000,
        CancelCurrent = 0x10000000,
        NoCreate = 0x20000000,
        OneShot = 0x40000000
    }

    public class PendingIntent
    {
        PendingIntent(bool activity, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            IsActivity = activity; RequestCode = requestCode; Intent = new Intent(intent); Flags = flags;
        }

        public bool IsActivity { get; }
        public int RequestCode { get; }
        public Intent Intent { get; private set; }
        public PendingIntentFlags Flags { get; }
        public bool IsCancelled { get; private set; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            Get(false, requestCode, intent, flags);

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            Get(true, requestCode, intent, flags);

        static PendingIntent Get(bool activity, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Phone.Lock)
            {
                var found = Phone.PendingIntents.FirstOrDefault(p => p.IsActivity == activity && p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (flags.HasFlag(PendingIntentFlags.NoCreate))
                    return found;
                if (found != null)
                {
                    if (!flags.HasFlag(PendingIntentFlags.CancelCurrent))
                    {
                        if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                            found.Intent = new Intent(intent);
                        return found;
                    }
                    found.Cancel();
                }
                var created = new PendingIntent(activity, requestCode, intent, flags);
                Phone.PendingIntents.Add(created);
                return created;
            }
        }

        public bool Matches(PendingIntent o) =>
            o != null && IsActivity == o.IsActivity && RequestCode == o.RequestCode && Intent.FilterEquals(o.Intent);

        public void Cancel()
        {
            lock (Phone.Lock)
            {
                IsCancelled = true;
                Phone.PendingIntents.Remove(this);
                Phone.Alarms.RemoveAll(a => a.Operation == this);
            }
        }

        public void Send()
        {
            if (IsCancelled)
                throw new CanceledException();
            var intent = new Intent(Intent);
            if (IsActivity)
                Phone.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            else
                Phone.SendBroadcast(intent);
            if (Flags.HasFlag(PendingIntentFlags.OneShot))
                Cancel();
        }

        public override string ToString() => $"PendingIntent {(IsActivity ? "activity" : "broadcast")} #{RequestCode} {Intent}";

        public class CanceledException : Exception { }
    }

    public enum NotificationImportance { High = 4 }

    public enum NotificationVisibility { Public = 1 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, Java.Lang.String name, NotificationImportance importance)
        {
            Id = id; Name = name?.ToString(); Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public Android.Net.Uri Sound { get; private set; }
        public Android.Media.AudioAttributes AudioAttributes { get; private set; }
        public long[] VibrationPattern { get; private set; }
        public bool LightsEnabled { get; private set; }

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes) { Sound = sound; AudioAttributes = audioAttributes; }
        public void SetVibrationPattern(long[] pattern) => VibrationPattern = pattern;
        /// <summary>
        /// This is true for any non-null pattern, even an empty one. Android's SetVibrationPattern
        /// enables vibration only for a non-null, non-empty pattern.
        /// </summary>
        public bool ShouldVibrate() => VibrationPattern != null;
        public void EnableLights(bool lights) => LightsEnabled = lights;
        public bool ShouldShowLights() => LightsEnabled;
    }

    public class Notification
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string BigText { get; set; }
        public string SummaryText { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public bool AutoCancel { get; set; }
        public int SmallIcon { get; set; }
        public Android.Graphics.Bitmap LargeIcon { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public override string ToString() => $"{Title}: {Text}";
    }

    public class NotificationManager
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // The stored channel is replaced whole by the new object. Android keeps an existing
            // channel's settings and, on re-creation, updates only such things as its name and
            // description.
            lock (Phone.Lock)
                Phone.Channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            lock (Phone.Lock)
            {
                Phone.Notifications.RemoveAll(n => n.Key == id);
                Phone.Notifications.Add(new KeyValuePair<int, Notification>(id, notification));
            }
        }
    }
}
