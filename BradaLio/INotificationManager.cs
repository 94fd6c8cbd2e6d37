/*
 * Declares a notification service contract: two events, sending, creating, showing and deleting
 * notifications keyed by an int id, sound control, battery-optimization and exact-alarm requests,
 * and an SDK-level query.
 */
using System;

namespace BradaLio
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;
        void Initialize();
        /// <summary>
        /// When omitted, notifyTime is null and xinterval is 0.
        /// </summary>
        void SendNotification(int id, DateTime? notifyTime=null, long? xinterval=0);
        void CreateNotification(int id, DateTime timenotif);
        void ReceiveNotification(int id, string title, string message);
        void DeleteNotification(int id);

        void StopNotificationSound();
        void PlayNotificationSound();

        void InitNotification();
        event EventHandler OnNotificationOpened;
        void Show(int id);

        void request_ignore_battery_optimizations();
        void ignore_battery_optimizations();

        bool request_schedule_exact_alarm(bool isIgnored);

        int GetBuildVERSIONSdkInt();
    }
}
