using System;
using System.Collections.Generic;
using System.Linq;
using Jalvifen.Database.Repository;
using Jalvifen.Model;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>
    /// Builds every page and popup of the app, through each of its constructors, on the headless
    /// Android platform, with a stored user who has synced.
    /// </summary>
    [Collection("App")]
    public class PagesTests : IClassFixture<DatabaseFixture>
    {
        static object Argument(Type type) =>
            type == typeof(int) ? 1 :
            type == typeof(string) ? "anna@example.com" :
            type == typeof(byte[]) ? Array.Empty<byte>() :
            type.IsEnum ? Enum.GetValues(type).GetValue(0) :
            type == typeof(ProductDetailViewModel) ? new ProductDetailViewModel(new ProductModel { Id = 1, Name = "Rose" }) :
            type == typeof(CompanyDetailViewModel) ? new CompanyDetailViewModel { Company = new CompanyModel { Id = 1, Name = "Grower" } } :
            type == typeof(HomeCampaignDetailViewModel) ? new HomeCampaignDetailViewModel(new HomepageItemModel { HeaderTitle = "Spring" }) :
            type == typeof(SearchViewModel) ? new SearchViewModel { SearchFilter = new SearchFilter() } :
            type == typeof(SearchResultViewModel) ? new SearchResultViewModel(new List<ProductModel>()) :
            type == typeof(SearchResultCompanyViewModel) ? new SearchResultCompanyViewModel((SearchViewModel)Argument(typeof(SearchViewModel)), new List<CompanyModel>()) :
            Activator.CreateInstance(type);

        [Fact]
        public void EveryPageAndPopupIsBuiltWithEachConstructor()
        {
            Settings.Save(new User { Name = "Anna", Email = "anna@example.com", Occupation = "Florist", LastSyncDateTime = DateTime.Now });
            using var app = new AppDriver();
            app.Run(() => BaseRepository.CreateTables());
            var constructors = typeof(App).Assembly.GetTypes()
                .Where(t => typeof(Page).IsAssignableFrom(t) && !t.IsAbstract)
                .SelectMany(t => t.GetConstructors()).ToList();
            var failures = app.Run(() =>
            {
                var failed = new List<string>();
                foreach (var constructor in constructors)
                {
                    try
                    {
                        constructor.Invoke(constructor.GetParameters().Select(p => Argument(p.ParameterType)).ToArray());
                    }
                    catch (Exception e)
                    {
                        failed.Add($"{constructor.DeclaringType.Name}({constructor.GetParameters().Length}): {e.InnerException ?? e}");
                    }
                }
                return failed;
            });
            Assert.Empty(failures);
            Assert.True(constructors.Count > 40);
        }
    }
}
