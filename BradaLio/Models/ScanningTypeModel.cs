namespace BradaLio.Models
{
    public class ScanningTypeModel
    {
        public string Name { get; set; }
        public string Image { get; set; }
        public ScanningTypeEnum ScanningTypeEnum { get; set; }
    }
}
