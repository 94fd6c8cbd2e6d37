using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BradaLio.Helpers
{
    public static class GlobalHelper
    {
        public static bool forceRefresh = false;

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }

        public static T GetValue<T>(this ResourceDictionary dictionary, string key)
        {
            return dictionary.TryGetValue(key, out var value) ? (T)value : default(T);
        }
    }
}
