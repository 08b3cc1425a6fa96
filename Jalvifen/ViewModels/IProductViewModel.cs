namespace Jalvifen.ViewModels
{
    /// <summary>
    /// A view model that lists products and keeps one detail view model per product.
    /// </summary>
    public interface IProductViewModel
    {
    }
}
