// Stand-in for Android.Content (Context, Intent, BroadcastReceiver) and Android.Content.Res.Resources.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    public class Context
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string LocationService = "location";

        public virtual Res.Resources Resources => Phone.Resources;
        public virtual string PackageName => Phone.PackageName;
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case AlarmService: return Phone.AlarmManager;
                case NotificationService: return Phone.NotificationManager;
                case PowerService: return Phone.PowerManager;
                case LocationService: return Phone.LocationManager;
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(intent);
    }

    public class ContentResolver { }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        MultipleTask = 0x8000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { Component = type; }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Component = o.Component; Flags = o.Flags;
            if (o.extras != null) extras = new Bundle(o.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public Type Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value)
        {
            (extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);
        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        /// <summary>
        /// Only action, component and data are compared. Android's filterEquals also compares MIME
        /// type, package and categories.
        /// </summary>
        public bool FilterEquals(Intent o) =>
            o != null && Action == o.Action && Component == o.Component && Data?.ToString() == o.Data?.ToString();

        public override string ToString() =>
            $"Intent {{ act={Action} dat={Data} cmp={Component?.FullName} flg=0x{(int)Flags:x}"
            + (extras == null ? "" : " extras={" + string.Join(", ", extras.KeySet().Select(k => $"{k}={extras.GetString(k)}")) + "}") + " }";
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        readonly Dictionary<string, int> ids = new Dictionary<string, int>
        {
            ["android:dimen/status_bar_height"] = 0x01050000,
            ["android:id/search_plate"] = 0x01020000,
        };

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            string full = name.Contains(':') && name.Contains('/') ? name : $"{defPackage}:{defType}/{name}";
            // Only the two names in the table are known, and every other name gives 0. Android
            // resolves any resource that the system or the app defines.
            return ids.TryGetValue(full, out int id) ? id : 0;
        }

        public int GetDimensionPixelSize(int id)
        {
            // Only the status bar height id gives a size, and every other id throws. Android
            // returns the pixel size of any dimension resource.
            if (id == ids["android:dimen/status_bar_height"])
                return Phone.StatusBarHeight;
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
