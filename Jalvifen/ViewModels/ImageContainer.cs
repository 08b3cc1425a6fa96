/*
 * Holds one image for display (its index, URL, title and raw bytes), with only ImageSource stored
 * through the base view model's GetValue and SetValue.
 */
using System;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
	public class ImageContainer : BaseViewModel
	{
		public int Index { get; set; }

		private string _url;

		public string Url
		{
			get => _url;
			set
			{
				_url = value;
			}
		}

		public string Title { get; set; }

		public byte[] ImageBytes { get; set; }

		public ImageSource ImageSource
		{
			get => GetValue<ImageSource>();
			set => SetValue(value);
		}

		public ImageContainer() : base()
		{
		}
	}
}
