/*
 * Picks each item's template: VerticalHomePageModel items get VerticalTemplate, and everything
 * else, null included, gets HorizontalTemplate.
 */
using Jalvifen.ViewModels.Home;
using Xamarin.Forms;

namespace Jalvifen.Views.ViewCells
{
    public class HomePageTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// Set by the consumer; if a template is left unset, the selector returns null for it.
        /// </summary>
        public DataTemplate HorizontalTemplate { get; set; }
        public DataTemplate VerticalTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if(item == null)
                return HorizontalTemplate;
            if (!(item is VerticalHomePageModel))
                return HorizontalTemplate;
            return VerticalTemplate;
        }
    }
}
