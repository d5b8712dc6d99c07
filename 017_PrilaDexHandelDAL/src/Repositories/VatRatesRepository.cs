/*
 * Serves VAT rates from a list held in memory, loaded from the trade database the first time a
 * lookup reads VatRatesSource. The list is dropped, and reloaded on the next read, when the user
 * logs off, when an update for "XT" arrives, or on Dispose. Every lookup filters that same list
 * with LINQ, mostly preferring active rates and falling back to inactive ones, and writes are
 * refused.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Repozytorium do stawek VAT
    /// </summary>
    public class VatRatesRepository: IVatRatesRepository, IDisposable
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private App.Interfaces.BasUpdate.BasUpdateHelper basUpdateHelper;
        private ILoginService loginService;
        /// <summary>
        /// Null means not loaded; readers go through VatRatesSource, which fills it on demand.
        /// </summary>
        private List<VatRate> cachedVatRatesList;

        public VatRatesRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdateSubscription, ILoginService loginService)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.loginService = loginService;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
            this.basUpdateHelper = new BasUpdateHelper(basUpdateSubscription);
            // An update only nulls the cache; reloading waits for the next read.
            this.basUpdateHelper.Subscribe(OnBasUpdate, ("XT"));
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            cachedVatRatesList = null;
        }

        private void OnBasUpdate(BasUpdateInfoEx obj)
        {
            this.cachedVatRatesList = null;
        }

        /// <summary>
        /// Lista stawek VAT z cache
        /// </summary>
        protected List<VatRate> VatRatesSource
        {
            get
            {
                #region var source
                // A null cache, whether never filled or cleared by an event or Dispose, triggers a
                // fresh query here.
                if (this.cachedVatRatesList == null)
                {
                    this.LoadVatRatesToCache();
                }
                #endregion
                return cachedVatRatesList;
            }
        }

        /// <summary>
        /// Pobranie stawek VAT do cache
        /// </summary>
        public void LoadVatRatesToCache()
        {
            #region var source
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // ToList runs the query while the context is still open, since it is disposed
                // right after; the whole list is replaced, not merged.
                this.cachedVatRatesList = tradeDbContext.VatRates.ToList();
            }
            #endregion


        }
        /// <summary>
        /// Zwraca stawkę o podanym Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public VatRate GetById(int id)
        {
            #region vtr

            return VatRatesSource.FirstOrDefault(x => x.Id == id);
            #endregion
        }
        /// <summary>
        /// Zwraca stawkę nieliczoną w rejestrach VAT
        /// </summary>
        /// <returns></returns>
        public VatRate GetNP()
        {
            #region vtr
            var vrList = VatRatesSource.Where(x => x.Type == VatRateType.NP && ((x.Flag & VatRate.ActiveFlag) == VatRate.ActiveFlag)).ToList();
            // Exactly one active NP rate is returned directly; with none or several, the first
            // rate of any type or state whose Flag has the NPFlag bits is used instead, or null.
            if(vrList.Count != 1)
            {
                return VatRatesSource.FirstOrDefault(x=>(x.Flag & VatRate.NPFlag)== VatRate.NPFlag);
            }
            return vrList[0];
            #endregion
        }
        /// <summary>
        /// Zwraca stawkę RR
        /// </summary>
        /// <returns></returns>
        public VatRate GetRR()
        {
            #region vtr
            var vatrates = VatRatesSource.Where(x => x.IsRR);

            // Preference order: first active RR rate, then any RR rate, then GetDefault(), which
            // gives the active rate with the lowest OrderNumber or null.
            return vatrates.FirstOrDefault(x => x.IsActive)
                ?? vatrates.FirstOrDefault()
                ?? GetDefault();
            #endregion
        }

        /// <summary>
        /// Pobiera stawki VAT o wskazanych Id
        /// </summary>
        /// <param name="vatRateIds"></param>
        /// <returns></returns>
        public List<VatRate> GetAll(int[] vatRateIds)
        {
            #region var source

            // Keeps cached rates whose Id is in vatRateIds, in cache order; an Id listed twice
            // yields that rate twice, unknown Ids are skipped and an empty array gives an empty
            // list.
            return VatRatesSource.Join(vatRateIds, vr => vr.Id, vrid => vrid,
                (vr, vrid) => new
                {
                    VatRate = vr,
                    InVatRateIdsArray = vrid == vr.Id
                }).Where(x => x.InVatRateIdsArray)
                .Select(x => x.VatRate)
                .ToList();
            #endregion
        }

        /// <summary>
        /// Zwraca listę stawek VAT
        /// </summary>
        /// <param name="date">data ważnosci stawki</param>
        /// <returns></returns>
        public List<VatRate> GetAll(DateTime? date=null)
        {
            if (date.HasValue)
            {
                // A rate matches when date lies in its inclusive DateFrom..DateTo range, and a
                // missing bound is replaced by date itself so it never excludes; a rate with only
                // DateTo set is kept for every date up to and including DateTo. Active state is
                // not checked.
                return VatRatesSource.Where(vr => (vr.DateFrom ?? date.Value) <= date.Value && (vr.DateTo ?? date.Value) >= date.Value || vr.DateFrom == null && vr.DateTo == null).ToList();
            }
            // Without a date the cached list instance itself is returned, not a copy.
            return VatRatesSource;
        }
        /// <summary>
        /// Zwraca najpierwszą stawkę VAT
        /// <param>date</param> można wyszukać po dacie
        /// </summary>
        /// <returns></returns>
        public VatRate GetDefault(DateTime? date = null)
        {
            if (date.HasValue)
            {
                // Same date window as GetAll(date), then lowest OrderNumber; unlike the branch
                // without a date, inactive rates can be chosen.
                return VatRatesSource.Where(vr => (vr.DateFrom ?? date.Value) <= date.Value && (vr.DateTo ?? date.Value) >= date.Value || vr.DateFrom == null && vr.DateTo == null).OrderBy(x => x.OrderNumber).FirstOrDefault();
            }
            return VatRatesSource.Where(x => x.IsActive).OrderBy(x => x.OrderNumber).FirstOrDefault();
        }

        /// <summary>
        /// Zwraca pierwszą stawkę o podanym typie
        /// </summary>
        /// <param name="subType">typ stawki</param>
        public VatRate GetBySubTyp(short subType)
        {
            // subType is cast straight to VatRateType; an active rate of that type is preferred,
            // then the first of any state, else null.
            var item = VatRatesSource.Where(x => x.Type == (VatRateType)subType && ((x.Flag & VatRate.ActiveFlag) == VatRate.ActiveFlag)).FirstOrDefault();
            if (item == null)
            {
                item = VatRatesSource.Where(x => x.Type == (VatRateType)subType).FirstOrDefault();
            }
            return item;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the cached list is released; a later read through VatRatesSource would
                    // load it again.
                    cachedVatRatesList = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        public void Save(VatRate vatRate)
        {
            // Rates are read-only through this repository; both write methods throw
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public void Delete(int id)
        {
            throw new NotSupportedException();
        }
    }
}
