namespace BradaLio.Models
{
    public class TimesheetModel
    {
        public string tipe { get; set; }
        public string jam { get; set; }
        public string tanggal { get; set; }
    }
}
