namespace BradaLio.Models
{
    public class FPrintModel
    {
        public int idwenrollnumber { get; set; }
        public string pegawaiid { get; set; }
        public int jenis { get; set; }
        public string deviceid { get; set; }
        public string username { get; set; }
        public string position { get; set; }
        public double altitude { get; set; }
        public bool Success { get; set; }
        public string Head { get; set; }
        public string Text { get; set; }
    }
}
