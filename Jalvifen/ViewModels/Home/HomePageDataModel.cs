/*
 * A bindable entry on the home page that holds an id, an image and the HomepageItemModel behind
 * it, all stored through BaseModel's GetValue and SetValue.
 */
using Jalvifen.Model;
using Jalvifen.Model.Sync;

namespace Jalvifen.ViewModels.Home
{
    public class HomePageDataModel : BaseModel
    {
        public string Id
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Image
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public HomepageItemModel DataItem
        {
            get => GetValue<HomepageItemModel>();
            set => SetValue(value);
        }
    }
}
