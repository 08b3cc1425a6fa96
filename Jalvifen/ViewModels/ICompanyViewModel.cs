namespace Jalvifen.ViewModels
{
    /// <summary>
    /// A view model that lists companies and keeps one detail view model per company.
    /// </summary>
    public interface ICompanyViewModel
    {
    }
}
