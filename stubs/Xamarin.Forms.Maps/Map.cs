// Stand-in for the Xamarin.Forms.Maps package: plain views and values, nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace Xamarin.Forms.Maps
{
    public enum MapType { Street, Hybrid }

    public readonly struct Position
    {
        [JsonConstructor]
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public readonly struct Distance
    {
        Distance(double meters) { Meters = meters; }

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Meters / (6371000 * Math.PI / 180);
            return new MapSpan(center, latitudeDegrees, latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180));
        }
    }

    public class Pin : Element
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));
        public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin));
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }

    public class MapElement : Element
    {
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
    }

    public class Polygon : MapElement
    {
        public Color FillColor { get; set; }
        public IList<Position> Geopath { get; } = new List<Position>();
    }

    public class Map : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Map),
            propertyChanged: (b, o, n) => ((Map)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map),
            propertyChanged: (b, o, n) => ((Map)b).MakePins());

        public Map(MapSpan region)
        {
            MoveToRegion(region);
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public MapType MapType { get; set; }
        public bool IsShowingUser { get; set; }
        public IList<MapElement> MapElements { get; } = new List<MapElement>();
        public IList<Pin> Pins { get; } = new List<Pin>();
        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// The visible region takes the span at once here; in the real map the platform renderer
        /// sets it after the map has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= OnItemsChanged;
            if (newSource is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += OnItemsChanged;
            MakePins();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => MakePins();

        /// <summary>
        /// Rebuilds every pin from the whole source on each change, dropping pins added by hand;
        /// the real map updates only the items a collection change names.
        /// </summary>
        void MakePins()
        {
            Pins.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
                if (ItemTemplate.CreateContent() is Pin pin)
                {
                    pin.BindingContext = item;
                    pin.Parent = this;
                    Pins.Add(pin);
                }
        }
    }
}
