/*
 * Home page list models that hold HomePageDataModel entries plus left and right image sources. The
 * horizontal and vertical variants add nothing to the shared abstract base.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Xamarin.Forms;

namespace Jalvifen.ViewModels.Home
{
    public class HorizontalHomePageModel : HomePageListModel
    {
        public HorizontalHomePageModel() { }
    }

    public class VerticalHomePageModel : HomePageListModel
    {
        public VerticalHomePageModel() { }
    }

    public abstract class HomePageListModel : BaseModel
    {
        public ImageSource ImageSourceLeft
        {
            get => GetValue<ImageSource>();
            set => SetValue(value);
        }

        public ImageSource ImageSourceRight
        {
            get => GetValue<ImageSource>();
            set => SetValue(value);
        }

        public HomepageItemModel GetModel(string id)
        {
            // Returns null when no entry has the id. SingleOrDefault throws if two entries share
            // it.
            return Models.SingleOrDefault(m => m.Id == id)?.DataItem;
        }
        public HomepageItemModel GetModel(int index)
        {
            // An index outside the list returns null rather than throwing.
            return Models.ElementAtOrDefault(index)?.DataItem;
        }

        public ObservableCollection<HomePageDataModel> Models
        {
            get => GetValue<ObservableCollection<HomePageDataModel>>();
            set => SetValue(value);
        }

        protected HomePageListModel()
        {
            // The collection is created up front, so both GetModel overloads work on an empty
            // list.
            Models = new ObservableCollection<HomePageDataModel>();
        }
    }
}
