/*
 * Receives the alarm broadcast that AndroidNotificationManager.SendNotification schedules. It
 * reads the message id stored as a string extra and asks the shared manager, or a new one, to show
 * that notification. Any failure, including a non-numeric id, is caught and ignored.
 */
using System;
using BradaLio.Interfaces;
using Android.Content;
using Android.App;
using BradaLio.Helpers;
using Xamarin.Essentials;
namespace BradaLio.Droid
{
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver", Exported = false)]
    public class AlarmHandler : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent?.Extras != null)
                {
                    int messageId = Convert.ToInt32(intent.GetStringExtra(AndroidNotificationManager.MessageIdKey));
                    // A newly built manager makes itself Instance and creates the channel during
                    // construction.
                    AndroidNotificationManager notificationManager = AndroidNotificationManager.Instance ?? new AndroidNotificationManager();
                    notificationManager.Show(messageId);
                }
            }
            catch (Exception) { }
        }
    }
}
