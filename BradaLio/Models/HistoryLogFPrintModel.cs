using System;

namespace BradaLio.Models
{
    public class HistoryLogFPrintModel
    {
        public DateTime tgl { get; set; }
        public string tgl_str { get; set; }
        public string nama_hari { get; set; }
        public string jam { get; set; }
    }
}
