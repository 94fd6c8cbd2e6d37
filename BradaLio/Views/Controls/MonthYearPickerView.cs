/*
 * A month-and-year picker bound as strings. Fill lists the months from MaxDate back to MinDate as
 * MM/yyyy items, and Select shows the item for Date. Picking an item writes Date back as the first
 * day of that month in MM.dd.yyyy. Date is two-way, so a change from either side passes through
 * this code. A null or empty MinDate or MaxDate stands for the current month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace BradaLio.Views.Controls
{
    public class MonthYearPickerView : ContentView
    {
        const string ItemFormat = "MM/yyyy";
        const string DateFormat = "MM.dd.yyyy";

        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(string), typeof(MonthYearPickerView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((MonthYearPickerView)b).Select());
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(string), typeof(MonthYearPickerView), null, propertyChanged: (b, o, n) => ((MonthYearPickerView)b).Fill());
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(string), typeof(MonthYearPickerView), null, propertyChanged: (b, o, n) => ((MonthYearPickerView)b).Fill());
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(MonthYearPickerView), 14d, propertyChanged: (b, o, n) => ((MonthYearPickerView)b)._picker.FontSize = (double)n);

        readonly Picker _picker = new Picker { Title = "Bulan" };

        public MonthYearPickerView()
        {
            Content = _picker;
            _picker.SelectedIndexChanged += (sender, e) =>
            {
                // Date is written only when the picked month differs from Date's month, so a
                // Select caused by a Date change keeps the day. For example, Date 03.15.2024 with
                // item 03/2024 stays as it is, while item 02/2024 sets 02.01.2024.
                if (_picker.SelectedItem is string item && (string.IsNullOrEmpty(Date) || Parse(Date).ToString(ItemFormat, CultureInfo.InvariantCulture) != item))
                    Date = DateTime.ParseExact(item, ItemFormat, CultureInfo.InvariantCulture).ToString(DateFormat, CultureInfo.InvariantCulture);
            };
        }

        public string Date
        {
            get { return (string)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public string MinDate
        {
            get { return (string)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        public string MaxDate
        {
            get { return (string)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        void Fill()
        {
            var items = new List<string>();
            var min = string.IsNullOrEmpty(MinDate) ? DateTime.Now : Parse(MinDate);
            var max = string.IsNullOrEmpty(MaxDate) ? DateTime.Now : Parse(MaxDate);
            // The list runs newest first, with both ends cut to the first of the month. MinDate
            // 11.20.2023 and MaxDate 02.05.2024 give 02/2024, 01/2024, 12/2023 and 11/2023. If min
            // falls after max, the list is empty.
            for (var month = new DateTime(max.Year, max.Month, 1); month >= new DateTime(min.Year, min.Month, 1); month = month.AddMonths(-1))
                items.Add(month.ToString(ItemFormat, CultureInfo.InvariantCulture));
            _picker.ItemsSource = items;
            Select();
        }

        // Month first, as the view models (MM.dd.yyyy) and the XAML (MM/dd/yyyy) write it, whatever the culture.
        static DateTime Parse(string date) => DateTime.Parse(date, CultureInfo.InvariantCulture);

        void Select()
        {
            // Nothing happens until Fill has set ItemsSource, so a Date bound earlier is shown
            // once Fill runs and calls Select.
            if (_picker.ItemsSource != null && !string.IsNullOrEmpty(Date))
                _picker.SelectedItem = Parse(Date).ToString(ItemFormat, CultureInfo.InvariantCulture);
        }
    }
}
