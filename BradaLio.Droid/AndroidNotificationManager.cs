/*
 * Schedules, shows and cancels the app's repeating in and out reminder notifications on Android.
 * CreateNotification sets two repeating alarms per kind, five minutes before and five minutes
 * after the chosen time, through SendNotification. When an alarm fires, AlarmHandler calls Show,
 * which asks IsShowNotificationAsync whether to post: first the local setting, then a server call
 * through GetAsync. If allowed, Show posts to the channel built by CreateNotificationChannel. The
 * first constructed instance becomes the static Instance that the broadcast receivers reuse, and
 * the remaining methods raise events, play sound and open system settings pages.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Media.Session;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;

using Java.Util;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using BradaLio.Models;
using BradaLio.Helpers;
using BradaLio.Droid;
using BradaLio.Interfaces;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace BradaLio.Droid
{
    public class AndroidNotificationManager : INotificationManager
    {
        const string channelId = "torveviknc";
        const string channelName = "TorvevikNC";
        const string channelDescription = "Torvevik channel for notifications.";
        /// <summary>
        /// These keys name the extras shared with AlarmHandler and MainActivity, so changing one
        /// breaks reading the value on the other side.
        /// </summary>
        public const string TitleKey = "torveviktitle";
        public const string MessageKey = "torvevikmessage";
        public const string MessageIdKey = "torvevikmessageid";
        /// <summary>
        /// Set by CreateNotificationChannel; SendNotification checks it so a channel exists before
        /// any alarm is scheduled.
        /// </summary>
        bool channelInitialized = false;
        /// <summary>
        /// Kept so StopNotificationSound can stop the sound that PlayNotificationSound started.
        /// </summary>
        private Ringtone ringtone = null;
        public event EventHandler NotificationReceived;
        public event EventHandler OnNotificationOpened;
        /// <summary>
        /// Set only by the first instance that runs Initialize; the receivers use it and construct
        /// a new manager only when it is null.
        /// </summary>
        public static AndroidNotificationManager Instance { get; private set; }
        protected readonly IAbsensiService _absensiService;
        private NotificationManager manager;
        public AndroidNotificationManager()
        {
            Initialize();
        }
        public void Initialize()
        {
            // Later instances skip channel creation and leave Instance pointing at the first one.
            if (Instance == null)
            {
                CreateNotificationChannel();
                Instance = this;
            }
        }
        /// <summary>
        /// The notifyTime argument must be given, because .Value throws on null and the catch then
        /// leaves nothing scheduled. The xinterval argument is the repeat period in milliseconds
        /// and defaults to one day.
        /// </summary>
        public void SendNotification(int id, DateTime? notifyTime = null, long? xinterval = AlarmManager.IntervalDay)
        {
            try
            {
                if (!channelInitialized)
                {
                    CreateNotificationChannel();
                }

                Intent notificationIntent = new Intent(Android.App.Application.Context, typeof(AlarmHandler));
                // The id travels as a string, which AlarmHandler parses back with Convert.ToInt32.
                notificationIntent.PutExtra(MessageIdKey, id.ToString());
                notificationIntent.AddFlags(ActivityFlags.ClearTop);

                // Any alarm already registered under this request code is removed first, so
                // rescheduling replaces it instead of adding a second one.
                CancelNotification(id, notificationIntent);

                PendingIntent pendingIntent;
                // Android 12 and later require pending intents to declare mutability, so the flag
                // is added only there.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {//12
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, id, notificationIntent, PendingIntentFlags.CancelCurrent | PendingIntentFlags.Mutable);
                }
                else
                {
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, id, notificationIntent, PendingIntentFlags.CancelCurrent);
                }

                long futureInMillis = GetNotifyTime(notifyTime.Value);
                AlarmManager alarmManager = Android.App.Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
                
                // This alarm is inexact and repeating, so the system may shift each firing. The
                // first firing is at futureInMillis, and later firings follow every xinterval
                // milliseconds.
                alarmManager.SetInexactRepeating(AlarmType.RtcWakeup, futureInMillis, (long)xinterval, pendingIntent);
            }
            catch (Exception ex) { }
        }
        public void ReceiveNotification(int id, string title, string message)
        {
            var args = new NotificationEventArgs()
            {
                Title = " ReceiveNotification " + title,
                Message = message,
                Id = id
            };
            // The title gets the " ReceiveNotification " prefix, and handlers receive a null
            // sender.
            NotificationReceived?.Invoke(null, args);
        }
        public void NotificationOpened(int id, string title, string message)
        {
            var args = new NotificationEventArgs()
            {
                Title = title,
                Message = message,
                Id = id
            };
            OnNotificationOpened?.Invoke(null, args);
        }

        /// <summary>
        /// Called from AlarmHandler when an alarm fires. This method is async void, so callers
        /// cannot await it, and every exception ends inside the catch.
        /// </summary>
        public async void Show(int id)
        {
            int ErrType = 0;
            try
            {
                // Nothing is posted while the app is active.
                if (App.IS_APP_ACTIVE)
                {
                    return;
                }
                ErrType = 1;
                // A null result is replaced by a default one, so the IsNotify check below never
                // dereferences null.
                CheckFPNotifResult absenData = await IsShowNotificationAsync(id) ?? new CheckFPNotifResult();
                ErrType = 2;
                if (absenData.IsNotify)
                {
                    DateTime hariini = DateTime.Now;
                    // The notification appears only if the server's NotifyDate falls on today and
                    // the current hour is at most one past its hour. For example, a NotifyDate of
                    // 07:55 gives 7 + 1 = 8, so the notification shows at 08:10 but not at 09:00.
                    if (absenData.NotifyDate.ToString("yyyyMMdd") == DateTime.Now.ToString("yyyyMMdd"))
                    {
                        if (Convert.ToInt32(absenData.NotifyDate.ToString("HH")) + 1 >= Convert.ToInt32(DateTime.Now.ToString("HH")))
                        {
                            // The main and follow-up ids of a kind map to one notification id, so
                            // the follow-up replaces the earlier one on screen. Any other id uses
                            // 404.
                            var pendingIntentId = 404;
                            if (id == App.NOTIF_IN || id == App.NOTIF_IN_RE)
                            {
                                pendingIntentId = App.NOTIF_IN;
                            }
                            else if (id == App.NOTIF_OUT || id == App.NOTIF_OUT_RE)
                            {
                                pendingIntentId = App.NOTIF_OUT;
                            }

                            var resultIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                            ErrType = 3;
                            var s_title = absenData.Head;
                            var s_message = absenData.Text;

                            resultIntent.PutExtra(TitleKey, s_title);
                            resultIntent.PutExtra(MessageKey, s_message);
                            resultIntent.PutExtra(MessageIdKey, id.ToString());
                            ErrType = 4;
                            PendingIntent resultPendingIntent;
                            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                            {//12
                                // UpdateCurrent keeps a single pending intent per notification id
                                // and refreshes its title, message and id extras.
                                resultPendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId, resultIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
                            }
                            else
                            {
                                resultPendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId, resultIntent, PendingIntentFlags.UpdateCurrent);
                            }

                            ErrType = 5;
                            AndroidX.Core.App.NotificationCompat.BigTextStyle bigTextStyle = new AndroidX.Core.App.NotificationCompat.BigTextStyle();
                            bigTextStyle.BigText(s_message);
                            bigTextStyle.SetSummaryText(s_title);

                            NotificationCompat.Builder notifBuilder = new NotificationCompat.Builder(Android.App.Application.Context, channelId)
                                .SetContentIntent(resultPendingIntent)
                                .SetContentTitle(s_title)
                                .SetContentText(s_message)
                                .SetAutoCancel(true)
                                .SetLargeIcon(Android.Graphics.BitmapFactory.DecodeResource(Android.App.Application.Context.Resources, Resource.Drawable.tips))
                                .SetSmallIcon(Resource.Drawable.tips)
                                .SetStyle(bigTextStyle);

                            // The sound is set on the builder here. On Android 8 and later, the
                            // channel's own sound from CreateNotificationChannel governs instead.
                            Android.Net.Uri soundUri = Android.Net.Uri.Parse(string.Format("android.resource://{0}/{1}", Android.App.Application.Context.PackageName, Resource.Raw.alarm));
                            AudioAttributes audioAttributes = new AudioAttributes.Builder()
                                .SetUsage(AudioUsageKind.NotificationRingtone)
                                .SetContentType(AudioContentType.Sonification)
                                .Build();
                            notifBuilder.SetSound(soundUri);
                            ErrType = 5;
                            NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
                            // Notify with an id that is already shown replaces that notification
                            // rather than adding one.
                            notificationManager.Notify(pendingIntentId, notifBuilder.Build());

                            ErrType = 6;
                            PowerManager mPowerManager = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);
                            bool isScreenOn2 = mPowerManager.IsInteractive;
                            // When the screen is off, a dim wake lock that wakes the device is
                            // held for 3000 ms so the new notification is seen. It is released by
                            // the timeout.
                            if (!isScreenOn2)
                            {
                                var wakelock = mPowerManager.NewWakeLock(WakeLockFlags.ScreenDim | WakeLockFlags.AcquireCausesWakeup, "BradaLio:notificationLock");
                                wakelock.Acquire(3000);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        
        /// <summary>
        /// The jenis value must be one of the four notification ids. Any other value keeps the
        /// default result and makes no request.
        /// </summary>
        public async Task<CheckFPNotifResult> IsShowNotificationAsync(int jenis)
        {
            CheckFPNotifResult dtaResult = new CheckFPNotifResult();
            if (jenis == App.NOTIF_IN || jenis == App.NOTIF_IN_RE)
            {
                dtaResult = new CheckFPNotifResult()
                {
                    IsNotify = Settings.IsNotifikasiAbsenMasuk
                };
            }
            else if (jenis == App.NOTIF_OUT || jenis == App.NOTIF_OUT_RE)
            {
                dtaResult = new CheckFPNotifResult()
                {
                    IsNotify = Settings.IsNotifikasiAbsenPulang
                };
            }

            // The local setting only permits a check, and the server makes the final decision.
            if (dtaResult.IsNotify) //cek jika boleh notif
            {
                // The result is reset to IsNotify false before the request. A missing pegawai_id
                // or a failed call therefore means no notification.
                dtaResult = new CheckFPNotifResult()
                {
                    IsNotify = false
                };
                string pegawai_id = Settings.pegawai_id;
                string endpoint = "api/v1/Torvevik/fpstatus";

                // This builds a query such as "api/v1/Torvevik/fpstatus?pegawaiid=12&jenis=1" and
                // then joins it to the configured base address.
                string uriRequest = string.Format("{0}?pegawaiid={1}&jenis={2}", endpoint, pegawai_id, jenis.ToString());
                string urlRequest = UriHelper.CombineUri(Settings.BaseApiAddress, uriRequest);
                try
                {
                    if (!string.IsNullOrEmpty(pegawai_id)) //ada id key nya
                    {
                        dtaResult = await GetAsync<CheckFPNotifResult>(urlRequest);
                    }
                }
                catch (Exception ex)
                { }
            }
            return dtaResult;
        }

        /// <summary>
        /// Sends a GET with the stored access token and deserializes the body into TResult. The
        /// status code is not checked, so an error body is parsed the same way.
        /// </summary>
        public async Task<TResult> GetAsync<TResult>(string uri)
        {
            string authToken = Settings.AccessToken;
            using HttpClient httpClient = CreateHttpClient(authToken);
            using HttpResponseMessage response = await httpClient.GetAsync(uri);
            var serialized = await response.Content.ReadAsStringAsync();

            // Names are matched as camelCase, null JSON values leave properties untouched, and
            // enums are read from their string names.
            var _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore
            };

            _serializerSettings.Converters.Add(new StringEnumConverter());
            // Deserialization runs on a thread-pool thread.
            TResult result = await Task.Run(() =>
            {
                return JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings);
            });
            return result;
        }
        /// <summary>
        /// JSON is always requested, and a bearer Authorization header is added only when the token
        /// is non-empty.
        /// </summary>
        private HttpClient CreateHttpClient(string token = "")
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(token))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return httpClient;
        }
        public void PlayNotificationSound()
        {
            try
            {
                AudioAttributes attributes = new AudioAttributes.Builder()
                                                .SetUsage(AudioUsageKind.AssistanceSonification)
                                                .SetContentType(AudioContentType.Sonification)
                                                .Build();

                // This resource URI points to the app's raw alarm sound.
                Android.Net.Uri soundUri = Android.Net.Uri.Parse(string.Format("android.resource://{0}/{1}", Android.App.Application.Context.PackageName, Resource.Raw.alarm));
                
                ringtone = RingtoneManager.GetRingtone(Android.App.Application.Context, soundUri);
                ringtone.AudioAttributes = attributes;
                ringtone.Play();
            }
            catch (Exception ex) { }
        }
        public void StopNotificationSound()
        {
            try
            {
                if(ringtone != null) ringtone.Stop();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Cancels the repeating alarm for a request code. The intent carries no extras, which
        /// Android ignores when matching pending intents, so it matches the one SendNotification
        /// registered under the same id.
        /// </summary>
        public void DeleteNotification(int id)
        {
            try
            {
                Intent notificationIntent = new Intent(Android.App.Application.Context, typeof(AlarmHandler));

                PendingIntent pendingIntent;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {//12
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, id, notificationIntent, PendingIntentFlags.CancelCurrent | PendingIntentFlags.Mutable);
                }
                else
                {
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, id, notificationIntent, PendingIntentFlags.CancelCurrent);
                }

                if (pendingIntent != null)
                {
                    AlarmManager alarmManager = Android.App.Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
                    alarmManager.Cancel(pendingIntent);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// NoCreate returns an existing pending intent for this id and intent, or null if none
        /// exists, so nothing new is created just to cancel it.
        /// </summary>
        public void CancelNotification(int id, Android.Content.Intent intent)
        {
            try
            {
                PendingIntent pendingIntent;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {//12
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, id, intent, PendingIntentFlags.NoCreate | PendingIntentFlags.Mutable);
                }
                else
                {
                    pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, id, intent, PendingIntentFlags.NoCreate);
                }

                if (pendingIntent != null)
                {
                    AlarmManager alarmManager = Android.App.Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
                    alarmManager.Cancel(pendingIntent);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Also stores the system NotificationManager in manager. The flag is set on every version,
        /// although channels are created only on Android 8 and later.
        /// </summary>
        void CreateNotificationChannel()
        {
            manager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.NotificationService);
            
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Android.Net.Uri soundUri = Android.Net.Uri.Parse(string.Format("android.resource://{0}/{1}", Android.App.Application.Context.PackageName, Resource.Raw.alarm));

                var channelNameJava = new Java.Lang.String(channelName);
                // High importance lets notifications on this channel make sound and appear as
                // heads-up.
                var channel = new NotificationChannel(channelId, channelNameJava, NotificationImportance.High)
                {
                    Description = channelDescription
                };

                AudioAttributes audioAttributes = new AudioAttributes.Builder()
                                                    .SetUsage(AudioUsageKind.NotificationRingtone)
                                                    .SetContentType(AudioContentType.Sonification)
                                                    .Build();


                channel.SetSound(soundUri, audioAttributes);
                // The pattern alternates off and on durations in milliseconds, starting with a
                // wait.
                channel.SetVibrationPattern(new long[] { 1000, 1000, 1000, 1000, 1000 });
                channel.ShouldVibrate();
                
                channel.EnableLights(true);
                channel.ShouldShowLights();

                // Public visibility shows full content on the lock screen.
                channel.LockscreenVisibility = NotificationVisibility.Public;

                // Android keeps a channel's settings once it has been created. Changes to sound or
                // vibration here do not apply to an existing channel with this id.
                manager.CreateNotificationChannel(channel);
            }
            channelInitialized = true;
        }
        /// <summary>
        /// Converts a wall-clock time to Unix milliseconds for AlarmManager. The returned value
        /// treats the time as UTC+7 whatever the device zone, so 07:25 becomes 00:25 UTC.
        /// </summary>
        private long GetNotifyTime(DateTime notifyTime)
        {
            DateTime offsetAlarmTime = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
            double epochDiff = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;
            long utcAlarmTime = offsetAlarmTime.AddSeconds(-epochDiff).Ticks / TimeSpan.TicksPerMillisecond;
            TimeSpan offsetTime = new TimeSpan(7, 0, 0);
            DateTimeOffset offsetPickerTime = new DateTimeOffset(notifyTime.Year, notifyTime.Month, notifyTime.Day, notifyTime.Hour, notifyTime.Minute, notifyTime.Second, offsetTime);
            
            // This value replaces the UTC conversion computed above.
            utcAlarmTime = offsetPickerTime.ToUnixTimeMilliseconds();
            
            return utcAlarmTime;
        }
        /// <summary>
        /// Only the in ids and out ids are handled, and any other id does nothing. Seconds are
        /// dropped before the offsets are applied.
        /// </summary>
        public void CreateNotification(int id, DateTime timenotif)
        {
            if (id == App.NOTIF_IN || id == App.NOTIF_IN_RE)
            {
                timenotif = new DateTime(timenotif.Year, timenotif.Month, timenotif.Day, timenotif.Hour, timenotif.Minute, 0);
                //----
                DateTime date1 = timenotif.AddMinutes(-5);
                // Deleting before sending clears the previous schedule for this request code.
                DeleteNotification(App.NOTIF_IN);
                SendNotification(App.NOTIF_IN, date1);
                //----
                DateTime date2 = timenotif.AddMinutes(5);
                DeleteNotification(App.NOTIF_IN_RE);
                SendNotification(App.NOTIF_IN_RE, date2);
                //----
            }
            else if (id == App.NOTIF_OUT || id == App.NOTIF_OUT_RE)
            {
                timenotif = new DateTime(timenotif.Year, timenotif.Month, timenotif.Day, timenotif.Hour, timenotif.Minute, 0, 0);
                //----
                DateTime date1 = timenotif.AddMinutes(-5);
                DeleteNotification(App.NOTIF_OUT);
                SendNotification(App.NOTIF_OUT, date1);
                //----
                DateTime date2 = timenotif.AddMinutes(5);
                DeleteNotification(App.NOTIF_OUT_RE);
                SendNotification(App.NOTIF_OUT_RE, date2);
                //----
            }
        }
        /// <summary>
        /// Rebuilds all alarms from the saved settings. It is used after boot, and disabled kinds
        /// have both their alarms cancelled.
        /// </summary>
        public void InitNotification()
        {
            try
            {
                if (Settings.IsNotifikasiAbsenMasuk)
                {
                    CreateNotification(App.NOTIF_IN, Settings.notif_jam_in());
                }
                else
                {
                    DeleteNotification(App.NOTIF_IN);
                    DeleteNotification(App.NOTIF_IN_RE);
                }

                if (Settings.IsNotifikasiAbsenPulang)
                {
                    CreateNotification(App.NOTIF_OUT, Settings.notif_jam_out());
                }
                else
                {
                    DeleteNotification(App.NOTIF_OUT);
                    DeleteNotification(App.NOTIF_OUT_RE);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// On Android 6 and later, this opens the system dialog asking to exempt the package only
        /// while the package is still subject to battery optimization.
        /// </summary>
        public void request_ignore_battery_optimizations()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    PowerManager powerManager = Android.App.Application.Context.GetSystemService(Context.PowerService) as PowerManager;
                    string packageName = "com.cymetix.bradalio";

                    bool is_ignoring_opt = powerManager.IsIgnoringBatteryOptimizations(packageName);

                    if (!is_ignoring_opt)
                    {
                        Intent intent = new Intent();
                        intent.SetFlags(ActivityFlags.NewTask);
                        intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                        Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + packageName);
                        intent.SetData(uri);
                        Android.App.Application.Context.StartActivity(intent);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// This opens the general battery optimization settings list only when the package is
        /// already exempt, which is the opposite condition to request_ignore_battery_optimizations.
        /// </summary>
        public void ignore_battery_optimizations()
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {//23
                    PowerManager powerManager = Android.App.Application.Context.GetSystemService(Context.PowerService) as PowerManager;
                    string packageName = "com.cymetix.bradalio";

                    bool is_ignoring_opt = powerManager.IsIgnoringBatteryOptimizations(packageName);

                    if (is_ignoring_opt)
                    {
                        Intent intent = new Intent();
                        intent.SetFlags(ActivityFlags.NewTask);
                        intent.SetAction(Android.Provider.Settings.ActionIgnoreBatteryOptimizationSettings);
                        Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + packageName);
                        intent.SetData(uri);
                        Android.App.Application.Context.StartActivity(intent);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens the exact-alarm settings page when the permission is missing, or when it is
        /// granted and isRequest is false. The return value is true below Android 12 and on any
        /// error.
        /// </summary>
        public bool request_schedule_exact_alarm(bool isRequest)
        {
            bool status = true;
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {//12
                    AlarmManager alarmManager = Android.App.Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
                    if ((!alarmManager.CanScheduleExactAlarms()) || (alarmManager.CanScheduleExactAlarms() && !isRequest))
                    {
                        string packageName = "com.cymetix.bradalio";
                        Intent intent = new Intent();
                        intent.SetFlags(ActivityFlags.NewTask);
                        intent.SetAction($"android.settings.REQUEST_SCHEDULE_EXACT_ALARM");
                        Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + packageName);
                        intent.SetData(uri);
                        Android.App.Application.Context.StartActivity(intent);
                    }
                    // This is read right after starting the settings activity, so it reflects the
                    // state before the user acts there.
                    status = alarmManager.CanScheduleExactAlarms();
                }
            }
            catch (Exception ex)
            {
                status = true;
            }
            return status;
        }

        public int GetBuildVERSIONSdkInt()
        {
            try
            {
                // Returns the numeric API level of the device, or 15 if the conversion fails.
                return Convert.ToInt32(Android.OS.Build.VERSION.SdkInt);
            }
            catch (Exception ex)
            {
                return 15;
            }
        }
    }
}
