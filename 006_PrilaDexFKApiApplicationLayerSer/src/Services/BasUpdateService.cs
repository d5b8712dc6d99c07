/*
 * Listens for notifications on "uklady" through a helper built over the injected subscription, and
 * when one reports an Update operation, asks the JPK_KR_PD service to check and update its
 * settings for that notification's year and record.
 */
using System;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class BasUpdateService : IBasUpdateService
    {
        private readonly IBasUpdateSubscription _basUpdateSubscription;
        private IJPK_KR_PD_Service _JPK_KR_PD_Service;
        private BasUpdateHelper basUpdateHelper;

        public BasUpdateService(IBasUpdateSubscription basUpdateSubscription, IJPK_KR_PD_Service JPK_KR_PD_Service)
        {
            _basUpdateSubscription = basUpdateSubscription;
            _JPK_KR_PD_Service = JPK_KR_PD_Service;

            basUpdateHelper = new BasUpdateHelper(_basUpdateSubscription);

            // Registration happens during construction, so each instance receives these
            // notifications from the moment it is created.
            this.basUpdateHelper.Subscribe<BasUpdateInfoEx>(this.OnBasUpdateUklady, "uklady");
        }

        public void OnBasUpdateUklady(BasUpdateInfoEx infoEx)
        {
            // Notifications with any other operation type are ignored.
            if (infoEx.Operation == OperationType.Update)
            {
                _JPK_KR_PD_Service.CheckAndUpdateJPKSettings(infoEx.YearId, infoEx.RecordId);
            }
        }
    }
}
