/*
 * Runs when the device finishes booting, because Android clears AlarmManager alarms on reboot. It
 * reuses the shared manager or builds one, and InitNotification reschedules the in and out alarms
 * from the saved settings.
 */
using System;
using Android.App;
using Android.Content;
using Java.Net;

namespace BradaLio.Droid
{
    [BroadcastReceiver(Enabled = true, Label = "Reboot complete receiver", Exported = false)]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action == Intent.ActionBootCompleted)
                {
                    (AndroidNotificationManager.Instance ?? new AndroidNotificationManager()).InitNotification();
                }
            }
            catch (Exception ex)
            { }
        }
    }
}
