/*
 * Backs a color-picking page. A tap on an image yields a hex color that becomes TappedColor. That
 * value fans out into whole-number channels, the display values, Hex and the shown Color. Alpha
 * then dims that color toward a floor and slides an indicator box across the screen. The search
 * command looks up matches for the current channels and raises ColorSelected with them, and the
 * copy commands put Hex or the channel triple on the clipboard after a confirmation. The page is
 * reached through the base Page property cast to ColorPickerPage.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.Utils.Enums;
using Jalvifen.Utils.Interfaces;
using Exception = System.Exception;
using Jalvifen.Controls;
using Jalvifen.Views.DetailPages;
using Jalvifen.Database.Repository;

namespace Jalvifen.ViewModels
{
    public class ColorPickerViewModel : BaseViewModel
    {
        /// <summary>
        /// A public delegate field rather than an event; OnColorSelected raises it with a null
        /// sender once a search finishes.
        /// </summary>
        public EventHandler<ColorPickedEventsArgs> ColorSelected;

        IPixelHelper _pixelHelper;
        /// <summary>
        /// Resolved from the DependencyService on first access and cached in _pixelHelper after
        /// that.
        /// </summary>
        public IPixelHelper PixelHelper => _pixelHelper ??= DependencyService.Get<IPixelHelper>();


        public ImageSource BackgroundImageSource { get; }
        public byte[] ImageBytes { get; set; }
        /// <summary>
        /// Null whenever Page is unset or is not a ColorPickerPage.
        /// </summary>
        ColorPickerPage _parent => Page as ColorPickerPage;
        float? _navBarHeight = null;

        public double X
        {
            get => GetValue<double>();
            set => SetValue(value);
        }
        public double Y
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        public Xamarin.Forms.Color TappedColor
        {
            get => GetValue<Xamarin.Forms.Color>();
            // Order matters for the display values. Red, Green and Blue use Convert.ToInt32, which
            // rounds half to even. GetHexString, called here and again from the Color setter,
            // truncates and overwrites DisplayRed, DisplayGreen and DisplayBlue. For R = 0.5, Red
            // becomes 128 but DisplayRed ends at 127.
            set
            {
                SetValue(value);
                Red = Convert.ToInt32(value.R * 255.0);
                Green = Convert.ToInt32(value.G * 255.0);
                Blue = Convert.ToInt32(value.B * 255.0);
                DisplayRed = Red;
                DisplayGreen = Green;
                DisplayBlue = Blue;
                Hex = GetHexString(value);
                Color = value;
            }
        }

        public double Alpha
        {
            get => GetValue<double>();
            // Scales the whole-number channels by Alpha, lifts each by a fixed 0.15 and caps it at
            // the tapped channel. With Red 200 and Alpha 0.5: 100/255 + 0.15 ≈ 0.542, which stays
            // under the cap 200/255 ≈ 0.784. With Alpha 1 the sum is ≈ 0.934, capped to 0.784,
            // which is the tapped color. Red, Green, Blue and TappedColor stay unchanged; only
            // Color and Hex follow.
            set
            {
                SetValue(value);

                var red = value * Red;
                var blue = value * Blue;
                var green = value * Green;
                var whitePoint = 0.15d;


                var redDouble = red / 255;
                var greenDouble = green / 255;
                var blueDouble = blue / 255;

                redDouble += whitePoint;
                greenDouble += whitePoint;
                blueDouble += whitePoint;

                if (redDouble > TappedColor.R)
                    redDouble = TappedColor.R;

                if (greenDouble > TappedColor.G)
                    greenDouble = TappedColor.G;

                if (blueDouble > TappedColor.B)
                    blueDouble = TappedColor.B;

                Color = new Xamarin.Forms.Color(redDouble, greenDouble, blueDouble);
                MoveIndicator();
            }
        }


        /// <summary>
        /// Whole 0–255 channels taken from TappedColor; they feed Alpha, the search and the RGB
        /// copy, and do not follow later changes to Color.
        /// </summary>
        public int Red
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int Green
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int Blue
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public string Hex
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Every assignment recomputes Hex, and through GetHexString it also rewrites the Display
        /// values.
        /// </summary>
        public Xamarin.Forms.Color Color
        {
            get => GetValue<Xamarin.Forms.Color>();
            set
            {
                SetValue(value);
                Hex = GetHexString(value);
            }
        }

        public int DisplayRed
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int DisplayGreen
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int DisplayBlue
        {
            get => GetValue<int>();
            set => SetValue(value);
        }


        /// <summary>
        /// Alpha is set before TappedColor, so that first Alpha pass runs before any channels are
        /// set, and its Color is then replaced by white.
        /// </summary>
        public ColorPickerViewModel()
        {
            BackgroundImageSource = "colors.jpg";
            Alpha = 1;
            TappedColor = Xamarin.Forms.Color.White;
            Title = TextResources.LblColorPicker;
        }
        
        /// <summary>
        /// Chains to the default constructor first, so the bundled image is replaced by one built
        /// from the given bytes, which are kept in ImageBytes.
        /// </summary>
        public ColorPickerViewModel(byte[] backgroundImageBytes) : this()
        {
            ImageBytes = backgroundImageBytes;
            BackgroundImageSource = Services.Service.BaseService.GetImageSource(backgroundImageBytes);
        }

        /// <summary>
        /// The stream is read to its end before the chained constructors run; it is not closed
        /// here.
        /// </summary>
        public ColorPickerViewModel(Stream backgroundImageSource) : this(ReadImageStreamFully(backgroundImageSource))
        {
        }


        /// <summary>
        /// Adding and subtracting half the box width cancel, so newX is Alpha × (ScreenWidth − box
        /// width). With a 400-wide screen and a 40-wide box, Alpha 0.5 gives 180 and Alpha 1 gives
        /// 360, flush with the right edge.
        /// </summary>
        public void MoveIndicator()
        {
            if (_parent?.ColorBox == null)
                return;


            var possibleWidth = App.ScreenWidth - _parent.ColorBox.Width;
            var newX = (Alpha * possibleWidth + _parent.ColorBox.Width / 2) - _parent.ColorBox.Width / 2;

            RelativeLayout.SetXConstraint(_parent.ColorBox, Constraint.Constant(newX));
        }

        /// <summary>
        /// Copies from the stream's current position to its end in 16 KB chunks until Read returns
        /// 0; an empty remainder yields an empty array. The input stream is left open for the
        /// caller.
        /// </summary>
        public static byte[] ReadImageStreamFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Produces "#FF" followed by two uppercase hex digits per channel, with channels truncated
        /// rather than rounded, so white gives #FFFFFFFF. Unlike GetHexStringStatic, it also writes
        /// the truncated channels to the Display properties.
        /// </summary>
        public string GetHexString(Xamarin.Forms.Color color)
        {
            int r = (int)(color.R * 255);
            int g = (int)(color.G * 255);
            int b = (int)(color.B * 255);
            DisplayRed = r;
            DisplayGreen = g;
            DisplayBlue = b;
            string rgbStr = string.Format("{0:X2}{1:X2}{2:X2}", r, g, b);
            return "#FF" + rgbStr;
        }
        /// <summary>
        /// Produces the same string without touching any view-model state, so it needs no instance.
        /// </summary>
        public static string GetHexStringStatic(Xamarin.Forms.Color color)
        {
            int r = (int)(color.R * 255);
            int g = (int)(color.G * 255);
            int b = (int)(color.B * 255);
            string rgbStr = string.Format("{0:X2}{1:X2}{2:X2}", r, g, b);
            return "#FF" + rgbStr;
        }

        /// <summary>
        /// Null or empty input is ignored. Alpha is reset to 1 first; the dimmed Color that step
        /// produces is then replaced by the full tapped color.
        /// </summary>
        public void ConfigureColor(string hexColor)
        {
            if (string.IsNullOrEmpty(hexColor))
                return;


            Alpha = 1d;
            TappedColor = Xamarin.Forms.Color.FromHex(hexColor);
        }

        ICommand _copyCommandHex;
        /// <summary>
        /// Created once and cached. It asks for confirmation, then copies Hex and shows a
        /// one-second toast; any failure, including in the dialog, goes to App.HandleException.
        /// </summary>
        public ICommand CopyCommandHex => _copyCommandHex ??= new Command(async () =>
        {
            try
            {
                var confirm = await DialogService.DisplayAlert(TextResources.LblClipboard, string.Format(TextResources.LblCopyClipboard, Hex), TextResources.BtnCopyToClipboard, TextResources.BtnCancel);
                if (!confirm)
                    return;

                await Xamarin.Essentials.Clipboard.SetTextAsync(Hex);
                UserDialogs.Instance.Toast(string.Format(TextResources.LblCopiedHex, Hex), TimeSpan.FromSeconds(1));
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
        });



        ICommand _copyCommandRGB;
        /// <summary>
        /// Same flow for the channel triple, formatted as "R,G, B", for example "200,100, 50".
        /// </summary>
        public ICommand CopyCommandRGB => _copyCommandRGB ??= new Command(async () =>
        {
            try
            {
                var confirm = await DialogService.DisplayAlert(TextResources.LblClipboard, string.Format(TextResources.LblCopyClipboard, $"{Red},{Green}, {Blue}"), TextResources.BtnCopyToClipboard, TextResources.BtnCancel);
                if (!confirm)
                    return;

                await Xamarin.Essentials.Clipboard.SetTextAsync($"{Red},{Green}, {Blue}");
                UserDialogs.Instance.Toast(string.Format(TextResources.LblCopiedHex, $"{Red},{Green}, {Blue}"), TimeSpan.FromSeconds(1));
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
        });


        ICommand _searchCommand;
        /// <summary>
        /// Shows the loading overlay and queries matches off the UI thread. It then hides the
        /// overlay and raises ColorSelected on the main thread, where UI calls must run. The
        /// channels are read when the background work runs, and Hex only when the main-thread
        /// callback runs.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ??= new Command(async () =>
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                await Task.Run(async () =>
                {
                    var matches = await ColorMatchRepository.GetMatches(Red, Green, Blue, 100);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                        OnColorSelected(new ColorPickedEventsArgs(matches, Hex, Red, Green, Blue));
                    });
                });
            }
            catch (Exception ex)
            {
                App.HandleException(ex);
            }
        });

        private void OnColorSelected(ColorPickedEventsArgs args)
        {
            ColorSelected?.Invoke(null, args);
        }

        /// <summary>
        /// Uses _parent without a check, so Page must be a ColorPickerPage. The cursor is centred
        /// on the press point: a press at x 100 with a 20-wide cursor sets X to 90. The color then
        /// comes from the image's hex value for that press.
        /// </summary>
        public void HandleImageInteracted(ColorPickerImage image)
        {
            _parent.Cursor.IsVisible = true;
            Y = image.PressedY;
            Y -= (float)_parent.Cursor.Height / 2;
            X = image.PressedX - (float)_parent.Cursor.Width / 2;
            RelativeLayout.SetXConstraint(_parent.Cursor, Constraint.Constant(X));
            RelativeLayout.SetYConstraint(_parent.Cursor, Constraint.Constant(Y));
            ConfigureColor(image.HEXValue);
        }



    }
}
