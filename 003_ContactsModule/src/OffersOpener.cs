/*
 * Opens the details view for an offer by id, choosing between two views based on a stored work
 * parameter. OpenOffer ignores non-positive ids, stops with an error message when the module
 * permission check fails, records the offer as last viewed under the "Oferty" key, then asks
 * IsModernOffersViewAvailable which view to show. The newer view is resolved from the Unity
 * container inside the factory passed to the navigator and opened with fixed size, position and
 * progress settings. The older view is resolved and given the offer before navigation, with
 * default open parameters.
 */
using Contacts.ApplicationLayer.ViewModels.NewOffers;
using Contacts.BusinessLayer.DTOs;
using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.Interfaces.ApplicationServices;
using Contacts.ViewLayer.NewOffers;
using Contacts.ViewLayer.Offers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters.Filters;
using PrilaDex.Navigation.Interfaces;
using System.Windows;
using Unity;

namespace Contacts.Module
{
    public class OffersOpener
    {
        private readonly IAppNavigator appNavigator;
        private readonly IUnityContainer container;
        private readonly IModulePermissionManager modulePermissionManager;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly ICardIndexLastViewedItemsRepository lastViewedItemsRepository;
        private readonly IShowMessage showMessage;

        public OffersOpener(
            IAppNavigator appNavigator,
            IUnityContainer container,
            IModulePermissionManager modulePermissionManager,
            IWorkParametersRepository workParametersRepository,
            ICardIndexLastViewedItemsRepository lastViewedItemsRepository,
            IShowMessage showMessage)
        {
            this.appNavigator = appNavigator;
            this.container = container;
            this.modulePermissionManager = modulePermissionManager;
            this.workParametersRepository = workParametersRepository;
            this.lastViewedItemsRepository = lastViewedItemsRepository;
            this.showMessage = showMessage;
        }

        /// <summary>
        /// Only positive ids do anything, so 0 or -5 returns without any message. The permission
        /// check runs before the last-viewed record is saved, so a denied user leaves no record.
        /// </summary>
        public void OpenOffer(int offerId)
        {
            if (offerId > 0)
            {
                var comonDefsViewName = "Oferty";

                if (!modulePermissionManager.HasModulePermission())
                {
                    showMessage.ShowError("Brak prawa do modułu Contact Manager", "Brak uprawnień");

                    return;
                }

                lastViewedItemsRepository.SaveLastViewedItemsAsync(comonDefsViewName, offerId);

                if (IsModernOffersViewAvailable())
                {
                    // The view and its model are built only when the navigator invokes this
                    // factory. The DataContext is cast to the concrete view model, so the resolved
                    // view must carry that type. ContentId gives the navigator the offer id, and
                    // OpenNewIfExists is set to false alongside it.
                    appNavigator.ShowViewAsync<OfferDocumentDetailsMasterView>(() =>
                    {
                        var view = this.container.Resolve<OfferDocumentDetailsMasterView>();

                        ((OfferDocumentDetailsMasterViewModel)view.DataContext).Open(offerId);

                        return view;

                    }
                    , new OpenViewParams
                    {
                        OpenNewIfExists = false,
                        ViewType = typeof(OfferDocumentDetailsMasterView).ToString(),
                        ContentId = offerId,
                        OpenUsingLastFrameParams = true,
                        Size = new Size(815, 645),
                        Position = new Point(0, 0),
                        ProgressDelay = 0,
                        ShowProgressControl = true
                    });
                }
                else
                {
                    // In this branch the view is created and loaded with the offer before
                    // navigation starts, unlike the factory path above.
                    var control = this.container.Resolve<OfferDetailsMasterView>();
                    control.SetOffer(offerId);

                    appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => control, new OpenViewParams());
                }
            }
        }

        /// <summary>
        /// The modern view is chosen when parameter 1286 is missing or its numeric value is 0 or 1.
        /// Any other value, such as 2, selects the older view.
        /// </summary>
        public bool IsModernOffersViewAvailable()
        {
            var type = workParametersRepository.GetParameterById(1286);

            return type == null || type.NumericValue == 0 || type.NumericValue == 1;

        }
    }
}
