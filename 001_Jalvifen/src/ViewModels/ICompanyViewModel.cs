using System.Collections.ObjectModel;

namespace Jalvifen.ViewModels
{
    /// <summary>
    /// A view model that lists companies and keeps one detail view model per company.
    /// </summary>
    public interface ICompanyViewModel
    {
        ObservableCollection<CompanyDetailViewModel> DetailCompanyViewModels { get; }
        int SelectedCompanyIndex { get; set; }
        void SetSelectedCompanyIndex(int index);
        void LoadCompanyDetails();
    }
}
