/*
 * Manages the user's lists: it loads them from UserListRepository into Items, deletes one after
 * the user confirms, and shares a list's product names through the system share dialog. There are
 * two loads. LoadItemsCommand keeps only lists with a description, while LoadAllItemsCommand and
 * the reload after a delete keep every list. Both loads check IsBusy, so a load requested while
 * another is running does nothing. Each load replaces Items with a new collection instead of
 * editing the existing one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Utils;
using Jalvifen.Utils;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Forms;

namespace Jalvifen.ViewModels
{
    public class ListsViewModel : BaseViewModel
    {
        public ObservableCollection<UserListModel> Items
        {
            get => GetValue<ObservableCollection<UserListModel>>();
            set => SetValue(value);
        }

        public Command LoadItemsCommand { get; set; }

        /// <summary>
        /// A new command object is created each time this property is read.
        /// </summary>
        public ICommand LoadAllItemsCommand => new Command(async () => await ExecuteLoadAllItemsCommand());

        public ListsViewModel()
        {
            Items = new ObservableCollection<UserListModel>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        public ICommand DeleteRow => new Command<object>(async e =>
        {
            var item = e as UserListModel;
            // Lists whose description is empty cannot be deleted and show no dialog.
            if (item.Description == string.Empty)
                return;

            ConfirmConfig config = new ConfirmConfig()
            {
                Title = TextResources.LblDeleteConfirmTitle,
                Message = TextResources.LblDeleteConfirmMessage + " " + item.Description,
                OkText = TextResources.BtnOk,
                CancelText = TextResources.BtnCancel,
            };

            var userResult = await UserDialogs.Instance.ConfirmAsync(config);

            if (!userResult)
                return;

            // Runs on the main thread, which is not blocked while it runs and is where the bound
            // list is replaced.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    SymetecHelper.TrackEvent("userlistEvent.deleted");
                    await UserListRepository.Delete(item);
                    // Reloads every list after the delete; this reload is skipped if another load
                    // still has IsBusy set.
                    await ExecuteLoadAllItemsCommand();
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => { App.HandleException(ex,true); });
                }
            });
        });

        public ICommand ShareRow => new Command<object>(async e =>
        {
            var item = e as UserListModel;

            // Text trace: products Rosa (Rose) and Tulipa (Tulip) give a newline, then "Rosa
            // (Rose), ", a newline and "Tulipa (Tulip)"; a list with no products shares empty
            // text.
            string txt = "";
            var prods = await UserListProductRepository.GetUserListProductsAll(item.Id);
            if (prods.Any())
            {
                txt += Environment.NewLine;
            }
            txt += string.Join(", " + Environment.NewLine,
                prods.Select(v => v.Name + " (" + v.CommonName + ")"));

            // When Share reports false, a one-second toast tells the user the list was not shared.
            if (!await CrossShare.Current.Share(new ShareMessage()
                    {Text = txt, Title = item.Description},
                new ShareOptions {ChooserTitle = TextResources.LblShare}))
            {
                UserDialogs.Instance.Toast(TextResources.MsgDidNotShareList, TimeSpan.FromSeconds(1));
            }
        });

        public async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var items = await UserListRepository.GetAll();
                // Unlike ExecuteLoadAllItemsCommand, this load hides lists with a null or empty
                // description.
                Items = new ObservableCollection<UserListModel>(items.Where(i => !string.IsNullOrEmpty(i.Description)));
            }
            catch (Exception)
            {
                // IGNORE
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task ExecuteLoadAllItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var items = await UserListRepository.GetAll();
                Items = new ObservableCollection<UserListModel>(items);
            }
            catch (Exception)
            {
                // IGNORE
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
