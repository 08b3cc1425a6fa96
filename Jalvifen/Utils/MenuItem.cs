/*
 * Backs one tappable row: each constructor chains to the title-and-action one and may add a
 * thumbnail or an image url, and a tap calls Navigate, which runs the stored action. Only
 * ImageSource raises PropertyChanged, so an image loaded after the row is shown still appears;
 * Icon, Distance and DataItem must be set before binding.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Jalvifen.Utils
{
    /// <summary>
    /// A row of a menu or result list; a tap runs its action.
    /// </summary>
    public class MenuItem : IMenuItem, ITypedMenuItem, INotifyPropertyChanged
    {
        readonly Action _action;
        /// <summary>
        /// Backing field for ImageSource, whose setter notifies even when the value is unchanged.
        /// </summary>
        ImageSource _imageSource;

        public MenuItem(string title, Action action)
        {
            Title = title;
            _action = action;
        }

        public MenuItem(string title, byte[] thumbnail, Action action) : this(title, action) => Thumbnail = thumbnail;

        public MenuItem(string title, string imageUrl, Action action) : this(title, action) => ImageUrl = imageUrl;

        /// <summary>
        /// The user-list rows pass the flag; nothing reads it.
        /// </summary>
        public MenuItem(string title, byte[] thumbnail, bool userListRow, Action action) : this(title, thumbnail, action) { }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; }
        public byte[] Thumbnail { get; }
        public string ImageUrl { get; }
        public string Icon { get; set; }
        public int Distance { get; set; }
        public object DataItem { get; set; }

        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageSource)));
            }
        }

        /// <summary>
        /// When the action is null, a tap does nothing.
        /// </summary>
        public void Navigate() => _action?.Invoke();
    }
}
