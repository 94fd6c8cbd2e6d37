using System;
using System.Collections.Generic;

namespace BradaLio.Models
{
    public class GrpHistoryLogFPrintModel : List<HistoryLogFPrintModel>
    {
        public DateTime tgl { get; set; }
        public string tgl_str { get; set; }
        public string nama_hari { get; set; }
    }
}
