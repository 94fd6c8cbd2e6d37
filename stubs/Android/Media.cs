// Stand-in for Android.Media (ringtones, audio attributes) and AndroidX.Core.App.NotificationCompat.
using Android.App;
using Android.Content;

namespace Android.Media
{
    public enum AudioUsageKind { Unknown = 0, NotificationRingtone = 6, AssistanceSonification = 13 }

    public enum AudioContentType { Unknown = 0, Sonification = 4 }

    public class AudioAttributes
    {
        public AudioUsageKind Usage { get; private set; }
        public AudioContentType ContentType { get; private set; }

        public class Builder
        {
            readonly AudioAttributes a = new AudioAttributes();
            public Builder SetUsage(AudioUsageKind usage) { a.Usage = usage; return this; }
            public Builder SetContentType(AudioContentType contentType) { a.ContentType = contentType; return this; }
            public AudioAttributes Build() => a;
        }
    }

    public class Ringtone
    {
        internal Ringtone(Android.Net.Uri uri) { Uri = uri; }

        public Android.Net.Uri Uri { get; }
        public AudioAttributes AudioAttributes { get; set; }
        public bool IsPlaying { get; private set; }

        public void Play() => IsPlaying = true;
        public void Stop() => IsPlaying = false;
    }

    public static class RingtoneManager
    {
        public static Ringtone GetRingtone(Context context, Android.Net.Uri uri)
        {
            var ringtone = new Ringtone(uri);
            lock (Phone.Lock)
                Phone.Ringtones.Add(ringtone);
            return ringtone;
        }
    }
}

namespace Android.Media.Session
{
    public class MediaSession { }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public abstract class Style
        {
            internal abstract void Apply(Notification n);
        }

        public class BigTextStyle : Style
        {
            string bigText, summary;
            public BigTextStyle BigText(string text) { bigText = text; return this; }
            public BigTextStyle SetSummaryText(string text) { summary = text; return this; }
            internal override void Apply(Notification n) { n.BigText = bigText; n.SummaryText = summary; }
        }

        public class Builder
        {
            readonly Notification n = new Notification();
            Style style;

            public Builder(Context context, string channelId) { n.ChannelId = channelId; }

            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) { n.LargeIcon = icon; return this; }
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            public Builder SetSound(Android.Net.Uri sound) { n.Sound = sound; return this; }
            public Builder SetStyle(Style s) { style = s; return this; }

            public Notification Build()
            {
                style?.Apply(n);
                return n;
            }
        }
    }
}
