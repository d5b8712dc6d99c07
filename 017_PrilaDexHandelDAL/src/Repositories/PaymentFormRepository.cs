/*
 * Keeps every payment form in an in-memory list that is loaded on first access through
 * PaymentFormsSource. The list is dropped when the user logs off, or when an "XT" base-update
 * notification carries one of three "super" values; the next read then reloads it. GetById,
 * GetByKlient, GetDefaultPaymentID and GetFormRegisterType read only from that cache.
 * GetDefaultPaymentForm calls a stored procedure on every call.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;


namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Repository implementation for PaymentForms retrieval from database
    /// </summary>
    public class PaymentFormRepository : IPaymentFormRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly ILoginService loginService;
        private readonly BasUpdateHelper basUpdate;

        /// <summary>
        /// Local list containing PaymentForms
        /// </summary>
        private List<PaymentForm> cachedPaymentFormsList;

        /// <summary>
        /// The subscriptions made here keep this instance referenced by the login service and the
        /// BasUpdateHelper.
        /// </summary>
        public PaymentFormRepository(ITradeDbContextFactory tradeDbContextFactory, ILoginService loginService, BasUpdateHelper basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.loginService = loginService;
            this.basUpdate = basUpdate;

            loginService.UserLoggedOff += LoginService_UserLoggedOff;

            basUpdate.Subscribe(ClearCacheOnBasUpdateInfo, "XT");
        }

        /// <summary>
        /// Clears the cache only when the notification has data, its "super" field parses as an
        /// int, and that value is one of the three listed.
        /// </summary>
        private void ClearCacheOnBasUpdateInfo(BasUpdateInfoEx obj)
        {
            if (obj.HasData() == true)
            {
                var superInfo = obj.FieldToInt("super");

                if (superInfo.Valid == true)
                {
                    if (superInfo.Value == 6660
                        || superInfo.Value == 6670
                        || superInfo.Value == 6680)
                    {
                        cachedPaymentFormsList = null;
                    }
                }
            }
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            cachedPaymentFormsList = null;
        }

        /// <summary>
        /// List containing PaymentForms, source from DB
        /// </summary>
        protected List<PaymentForm> PaymentFormsSource
        {
            get
            {
                // Null means never loaded or cleared, and triggers a fresh read from the database.
                if (cachedPaymentFormsList == null)
                {
                    LoadPaymentFormsToCache();
                }

                return cachedPaymentFormsList;
            }
        }

        /// <summary>
        /// Loads all PaymentForms, stores them in cachedPaymentFormsList list.
        /// </summary>
        public void LoadPaymentFormsToCache()
        {
            using (var context = tradeDbContextFactory.Create())
            {
                cachedPaymentFormsList = context.PaymentForms.ToList();
            }
        }

        /// <summary>
        /// Implements retrieval of all payment forms list
        /// </summary>
        /// <returns></returns>
        public List<PaymentForm> GetAll()
        {

            // Returns the cached list instance itself, not a copy.
            return PaymentFormsSource;
        }



        /// <summary>
        /// Looks up the form whose Id equals the argument and returns its Klient. For example, a
        /// form with Id 3 and Klient 7 gives 7 for input 3, and null if no form has that Id.
        /// </summary>
        public int? GetDefaultPaymentID(int formaplatn)
        {
            var paymentForm = PaymentFormsSource.FirstOrDefault(x => x.Id == formaplatn);

            if (paymentForm != null)
            {
                return paymentForm.Klient;
            }

            return null;
        }

        /// <summary>
        /// Bypasses the cache and the factory, and returns the first value of the procedure's
        /// result, or null when it returns no rows.
        /// </summary>
        public int? GetDefaultPaymentForm(int userId)
        {
            using (var ctx = new TradeDbContext())
            {
                var param1 = new System.Data.SqlClient.SqlParameter("@userId", userId);
                var query = ctx.Database.SqlQuery<int?>("exec HM.GetDefaultPaymentForm @userId", param1);
                return query?.FirstOrDefault();
            }
        }


        public PaymentForm GetById(int Id)
        {
            return PaymentFormsSource.FirstOrDefault(x => x.Id == Id);
        }

        public PaymentForm GetByKlient(int klientId)
        {
            // If several forms share a Klient, the first in cache order wins.
            return PaymentFormsSource.FirstOrDefault(x => x.Klient == klientId);
        }

        public int GetFormRegisterType(int klientId)
        {
            var form = GetByKlient(klientId);
            // A missing form gives 0 rather than an exception.
            return (form == null) ? 0 /* brak typu */ : form.RegistryType;
        }
    }
}
