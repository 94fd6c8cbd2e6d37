using Xamarin.Forms.Maps;

namespace BradaLio.Models
{
    public class GeoLocationModel
    {
        public Position Position1 { get; set; }
        public Position Position2 { get; set; }
        public Position Position3 { get; set; }
        public Position Position4 { get; set; }
        public Position Position5 { get; set; }
        public Position Position6 { get; set; }
        public Position Position7 { get; set; }
        public Position Position8 { get; set; }
        public Position Position9 { get; set; }
    }
}
