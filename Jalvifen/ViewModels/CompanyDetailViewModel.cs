/*
 * Holds one company and its display assets for a detail page. Construction loads the company from
 * the repository synchronously by blocking on a background task. LoadCompanyAssets then fills
 * logo, header, collection, inspiration and certificate data once, and the bound properties notify
 * the page as each value arrives. The website command and HasWebsite each look up the home page
 * again through the asset repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvifen;
using Jalvifen.Model;
using Acr.UserDialogs;
using Jalvifen.Model.Sync;
using System.Collections.ObjectModel;
using Jalvifen.Database.Images;

using Jalvifen.Database.Repository;
using Jalvifen.Utils;

namespace Jalvifen.ViewModels
{
    public class CompanyDetailViewModel : BaseViewModel, ICompanyViewModel
    {
        #region General

        /// <summary>
        /// The expression body builds a new Command on every read. The loading overlay stays up
        /// until the lookup finishes or fails. An empty or missing URI does nothing; otherwise the
        /// visit is tracked and the URI opened.
        /// </summary>
        public ICommand OpenWebsiteCommand => new Command(async () =>
        {

            using (UserDialogs.Instance.Loading())
            {
                try
                {
                    var homePageUri = await AssetRepository.GetHomePageUriByCompanyId(Company.Id);
                    if(!string.IsNullOrEmpty(homePageUri))
                    {
                        SymetecHelper.TrackEvent("companyDetailPageEvent.openWebsite", new Dictionary<string, object> { { "name", Company.Name }, { "jalvifenId", Company.JalvifenId }, { "url", homePageUri } });
                        Device.OpenUri(new Uri(homePageUri));
                    }
                }
                catch (Exception ex)
                {
                    await App.HandleExceptionAsync(ex);
                }
            }

        });

        public string CompanyHeaderUri
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string CompanyLogoUri
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public List<string> CompanyInspirationItems
        {
            get => GetValue<List<string>>();
            set => SetValue(value);
        }
        public List<string> CompanyCertificateItems
        {
            get => GetValue<List<string>>();
            set => SetValue(value);
        }

        public List<CompanyCollectionItemModel> CompanyCollectionItems
        {
            get => GetValue<List<CompanyCollectionItemModel>>();
            set => SetValue(value);
        }


        public CompanyModel Company
        {
            get => GetValue<CompanyModel>();
            set => SetValue(value);
        }



        /// <summary>
        /// Set only through SetSelectedCompanyIndex and raises no change notification.
        /// </summary>
        public int SelectedCompanyIndex { get; set; }

        public double CompanyCollectionItemsHeightRequest
        {
            get => GetValue<double>();
            set => SetValue(value);
        }
        #endregion

        public ObservableCollection<ImageContainer> CompanyInspirationImages { get; } = new ObservableCollection<ImageContainer>();


        public ObservableCollection<CompanyDetailViewModel> DetailCompanyViewModels { get; } = new ObservableCollection<CompanyDetailViewModel>();

        public CompanyDetailViewModel()
        {
            Title = TextResources.LblCompanyDetails;
        }





        /// <summary>
        /// Blocks the caller until Company is loaded; a failure in the load surfaces from Wait as
        /// an AggregateException.
        /// </summary>
        public CompanyDetailViewModel(int companyId) : this()
        {
            Task.Run(() => LoadCompanyDetails(companyId)).Wait();
        }

        /// <summary>
        /// Uses only the model's Id and reloads the company, then sets HasWebsite. It does not
        /// chain to the parameterless constructor, so Title is not set here.
        /// </summary>
        public CompanyDetailViewModel(CompanyModel companyModel)
        {
            Task.Run(async () =>
            {
                await LoadCompanyDetails(companyModel.Id);
                var homePageUri = await AssetRepository.GetHomePageUriByCompanyId(Company.Id);
                HasWebsite = !string.IsNullOrEmpty(homePageUri);
            }).Wait();
        }

        public bool HasWebsite
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool AssetsLoaded { get; private set; }
        /// <summary>
        /// AssetsLoaded is set only at the very end, so a call that throws partway can be repeated;
        /// calls after a successful load return at once.
        /// </summary>
        public virtual async Task LoadCompanyAssets()
        {
            if (AssetsLoaded) return;

            // A missing LogoAssetId is passed on as 0.
            CompanyLogoUri = await AssetRepository.GetCompanyLogoUri(Company.LogoAssetId.GetValueOrDefault());

            var headerLogos = await CompanyRepository.GetAssetsById(Company.Id);
            CompanyHeaderUri = await AssetRepository.GetCompanyHeaderLogo(Company.Id);

            // The condition reduces to IsGrower. Growers, whether breeders or not, get company
            // collection items; everyone else gets breeder collection items.
            if (Company.IsGrower || (Company.IsGrower && Company.IsBreeder))
            {
                CompanyCollectionItems = await CompanyRepository.GetCompanyCollectionItems(Company.Id);
            }
            else
                CompanyCollectionItems = await CompanyRepository.GetBreederCollectionItems(Company.Id);

            CompanyCollectionItems = CompanyCollectionItems.OrderBy(c => c.NameWithoutQuotes).ToList();

            // Two columns of 180-unit rows: 5 items give ceil(2.5) = 3 rows, or 540 units, and no
            // items give 0.
            CompanyCollectionItemsHeightRequest = GetGridContainerHeight(CompanyCollectionItems.Count(), 2, 180);

            CompanyInspirationItems = await AssetRepository.GetCompanyInspiration(Company.Id);
            // Cleared first so a retried load cannot duplicate images. The index is the position
            // at the time of adding, and the URL points to the ".M.jpg" variant of each asset.
            CompanyInspirationImages.Clear();
            // Replace removes every ".jpg" in the path, not only the suffix; "x/y.jpg" becomes
            // "x/y.M.jpg" after the base URL.
            CompanyInspirationItems.ForEach(p => CompanyInspirationImages.Add(new ImageContainer { Index = CompanyInspirationImages.Count, Url = Services.Constants.AmazonS3BaseUrl + p.Replace(".jpg","")  + ".M.jpg" }));

            // Images load in the background without being awaited, so they can arrive after
            // AssetsLoaded is set. The loop runs over a copy, which a retried load cannot change.
            Task.Run(async () => {
                foreach (var item in CompanyInspirationImages.ToList())
                {
                    item.ImageSource = await ImageViewHelper.GetImageSource(item.Url);
                }
            });

            CompanyCertificateItems = await AssetRepository.GetCompanyCertificates(Company.Id);


            AssetsLoaded = true;
        }


        public void SetSelectedCompanyIndex(int index)
        {
            SelectedCompanyIndex = index;
        }

        public void LoadCompanyDetails()
        {
        }

        /// <summary>
        /// Replaces Company with the repository record; derived view models may override the load.
        /// </summary>
        public async virtual Task LoadCompanyDetails(int companyId)
        {
            Company = await CompanyRepository.GetOneById(companyId);
            return;
        }

        /// <summary>
        /// Items divided by columns, rounded up to whole rows, times the row height.
        /// </summary>
        public static double GetGridContainerHeight(double itemCount, double columnCount, int rowHeight) => Math.Ceiling(itemCount / columnCount) * rowHeight;
    }
}
