using System;

namespace BradaLio.Models
{
    public class CheckFPNotifResult
    {
        public bool IsNotify { get; set; }
        public DateTime NotifyDate { get; set; }
        public string Head { get; set; }
        public string Text { get; set; }
    }
}
