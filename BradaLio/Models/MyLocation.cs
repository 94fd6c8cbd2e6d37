using System.ComponentModel;
using Xamarin.Forms.Maps;

namespace BradaLio.Models
{
    public class MyLocation : INotifyPropertyChanged
    {
        Position _position;

        public MyLocation(string address, string description, Position position)
        {
            Address = address;
            Description = description;
            Position = position;
        }

        public string Address { get; set; }
        public string Description { get; set; }

        public Position Position
        {
            get { return _position; }
            set { _position = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position))); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
