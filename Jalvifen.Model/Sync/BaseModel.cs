using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Jalvifen.Helpers.Extensions;
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Property values are kept in a dictionary keyed by property name, and setting a value raises
    /// PropertyChanged only when it differs.
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets Dictionary for extra properties
        /// </summary>
        [Ignore]
        protected ObservableDictionary _values { get; } = new ObservableDictionary();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets Property value for Key
        /// </summary>
        /// <param name="key"></param>
        [Ignore]
        public virtual object this[string key]
        {
            // The indexer reads and writes the same dictionary as GetValue and SetValue, but
            // raises no change event itself.
            get => _values[key];
            set => _values[key] = value;
        }

        /// <summary>
        /// Gets Property value from dictionary by key name;
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual T GetValue<T>([CallerMemberName] string key = null)
        {
            // The stored object is cast to T. A value stored under the same key as another type
            // throws InvalidCastException.
            if (_values.TryGetValue(key, out var val))
                return (T)val;
            // A key never set returns default(T), for example 0 for an int or null for a string.
            return default;
        }

        /// <summary>
        /// Sets Property value to dictionary by key name;
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="key"></param>
        public virtual void SetValue<T>(T value, [CallerMemberName] string key = null)
        {
            // The first set of a key always counts as a change, even when the value is default.
            bool changed = true;
            // A null value compared with a stored value counts as changed, even when both are
            // null.
            if (_values.TryGetValue(key, out var val))
                changed = !(value?.Equals(val) ?? false) || (val != null && value == null);

            // The value is always stored, even when it is unchanged.
            _values[key] = value;

            if (changed)
                OnPropertyChanged(key);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="key"></param>
        protected virtual void OnPropertyChanged(string key)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(key));
        }
    }
}
