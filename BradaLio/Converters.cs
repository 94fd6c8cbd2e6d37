using System;
using System.Globalization;
using BradaLio.Helpers;
using BradaLio.Models;
using Xamarin.Forms;

namespace BradaLio
{
    public class ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string file ? ImageSource.FromFile(file) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class WasteProcessingToColourConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((WasteProcessingEnum)value)
            {
                case WasteProcessingEnum.Recycle: return Color.FromHex("#2196F3");
                case WasteProcessingEnum.Green: return Color.FromHex("#4CAF50");
                case WasteProcessingEnum.Garbage: return Color.FromHex("#9E9E9E");
                default: return Color.FromHex("#8D6E63");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class WasteProcessingToPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((WasteProcessingEnum)value)
            {
                case WasteProcessingEnum.Recycle: return Application.Current.Resources.GetValue<string>("ArrowPath");
                case WasteProcessingEnum.Garbage: return Application.Current.Resources.GetValue<string>("BottlePath");
                default: return Application.Current.Resources.GetValue<string>("DotsPath");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class WasteProcessingToAdjectiveConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((WasteProcessingEnum)value)
            {
                case WasteProcessingEnum.Recycle: return "Recyclable";
                case WasteProcessingEnum.Green: return "Compostable";
                case WasteProcessingEnum.Garbage: return "Non-Recyclable";
                default: return "Yard Waste";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
