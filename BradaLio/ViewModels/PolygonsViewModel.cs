/*
 * Holds one map pin at the coordinates given to the constructor, exposed as a non-generic
 * IEnumerable for binding; the altitude argument is accepted but not put on the pin.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BradaLio.Models;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Maps;

namespace BradaLio.ViewModels
{
    public class PolygonsViewModel : BaseViewModel
    {
        private readonly ObservableCollection<MyLocation> _locations;

        public IEnumerable PinLocations => _locations;

        public PolygonsViewModel(double Latitude, double Longitude, double Altitude)
        {
            _locations = new ObservableCollection<MyLocation>
            {
                new MyLocation("New York, USA", "The City That Never Sleeps", new Position(Latitude, Longitude))
            };
        }
    }
}
