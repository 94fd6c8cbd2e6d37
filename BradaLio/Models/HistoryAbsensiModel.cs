namespace BradaLio.Models
{
    public class HistoryAbsensiModel
    {
        public string tgl_str { get; set; }
        public string nama_hari { get; set; }
        public string jam_masuk { get; set; }
        public string jam_pulang { get; set; }
    }
}
