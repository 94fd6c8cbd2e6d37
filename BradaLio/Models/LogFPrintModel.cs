namespace BradaLio.Models
{
    public class LogFPrintModel
    {
        public string time_fx { get; set; }
    }
}
