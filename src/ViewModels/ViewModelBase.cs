/*
 * Base of every view model: wraps one model instance, raises PropertyChanged for the views, and
 * makes each view model say how it refreshes all of its properties and how it is disposed.
 */
using System;
using System.ComponentModel;

namespace Maestro.Interface.ViewModels
{
    public abstract class ViewModelBase<T> : INotifyPropertyChanged, IDisposable
    {
        private readonly T _instance;

        protected ViewModelBase(T instance)
        {
            _instance = instance;
        }

        protected T Instance
        {
            get { return _instance; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void InvokePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract void Dispose();

        public abstract void ForceRefresh();
    }
}
