/*
 * Base view model whose Title and IsBusy raise PropertyChanged only when their value actually
 * changes. DataStore resolves IDataStore<Item> from DependencyService on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BradaLio.Interfaces;
using BradaLio.Models;

namespace BradaLio.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public IDataStore<Item> DataStore => Xamarin.Forms.DependencyService.Get<IDataStore<Item>>();

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Compares with the type's default equality. If the values are equal, it returns false and
        /// notifies no one. Otherwise it stores the value, runs onChanged before PropertyChanged,
        /// and returns true. CallerMemberName fills propertyName with the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Copying the handler to a local keeps the null check and the invoke on the same
            // delegate, even if handlers unsubscribe in between.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
