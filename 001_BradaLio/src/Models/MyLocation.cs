using Xamarin.Forms.Maps;

namespace BradaLio.Models
{
    public class MyLocation
    {
        public MyLocation(string address, string description, Position position)
        {
            Address = address;
            Description = description;
            Position = position;
        }

        public string Address { get; set; }
        public string Description { get; set; }
        public Position Position { get; set; }
    }
}
