/*
 * Holds three bindable notification switches, notifikasi_masuk, notifikasi_pulang and
 * schedule_exac_alarm. Each one raises PropertyChanged only when its value actually changes, and
 * nothing in this class loads or stores them.
 */
using BradaLio.Interfaces;

namespace BradaLio.ViewModels
{
    public class NotifConfigViewModel : BaseViewModel
    {
        /// <summary>
        /// All three start false, since the constructor assigns nothing.
        /// </summary>
        private bool _notifikasi_masuk;
        private bool _notifikasi_pulang;
        private bool _schedule_exac_alarm;

        public bool notifikasi_masuk
        {
            get
            {
                return _notifikasi_masuk;
            }
            set
            {
                // The equality check means writing back the same value raises no event, so a
                // two-way binding does not trigger a repeat notification.
                if (_notifikasi_masuk != value)
                {
                    _notifikasi_masuk = value;
                    OnPropertyChanged("notifikasi_masuk");
                }
            }
        }

        public bool notifikasi_pulang
        {
            get
            {
                return _notifikasi_pulang;
            }
            set
            {
                if (_notifikasi_pulang != value)
                {
                    _notifikasi_pulang = value;
                    OnPropertyChanged("notifikasi_pulang");
                }
            }
        }

        public bool schedule_exac_alarm
        {
            get
            {
                return _schedule_exac_alarm;
            }
            set
            {
                if (_schedule_exac_alarm != value)
                {
                    _schedule_exac_alarm = value;
                    OnPropertyChanged("schedule_exac_alarm");
                }
            }
        }

        public NotifConfigViewModel()
        {
        }
    }
}
