/*
 * Supplies the card index list of offer position documents, configured entirely through the base
 * class constructor with a fixed view name and two fixed GUIDs alongside the data, column and
 * feature services.
 */
using Contacts.Interfaces.DTO;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Repositories;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Users.Interfaces.Services;
using System;

namespace Contacts.Module.Sources
{
    public class OffersPostionsCardIndexListQueryableSource : CardIndexQueryableSource<OffersPositionsDocumentListDTO>
    {
        private readonly ILoginService loginService;

        /// <summary>
        /// The view name and both GUIDs are constants passed to the base class, so every instance
        /// is configured identically. The login service is only stored.
        /// </summary>
        public OffersPostionsCardIndexListQueryableSource(IDynamicDataRepository dynamicDataRepository,
                                        IColumnDescriptionNavigator columnDescriptionNavigator,
                                        ILoginService loginService,
                                        IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch
            ) : base(
                dynamicDataRepository,
                columnDescriptionNavigator,
                cardIndexFeaturesSwitch,
                "OffersPositionsDocumentsCardIndexView", 
                new Guid("2DDC10D4-8C36-4391-8B37-F01B56261969"),
                new Guid("6612FC2C-9964-4DA3-BDA8-602E7FFB20E5"))
        {
            this.loginService = loginService;
        }
    }
}
