/*
 * Reads the accounting entries produced for a sale, purchase or inventory document through a
 * dynamic object that the resolver's factory creates. Each public method passes a fixed object
 * name to one shared routine. That routine sets the document id, calls Dekret, then copies each
 * returned record into a DTO.
 */
using PrilaDex.Handel.Interfaces.DTO.AccountingDecree;
using PrilaDex.Handel.Interfaces.Services.AccountingDecree;
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.HmfInterop;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class AccountingDecreeService : IAccountingDecreeService
    {
        private readonly IXFactoryResolver _xFactoryResolver;

        /// <summary>
        /// Evaluated on every access, so the factory is never cached here.
        /// </summary>
        private dynamic _xFactory => _xFactoryResolver.GetXFactory();

        public AccountingDecreeService(IXFactoryResolver xFactoryResolver)
        {
            _xFactoryResolver = xFactoryResolver;
        }

		public List<AccountingEntryDTO> GetEntriesForSaleDocument(int id)
		{
			return GetEntriesForDocument(id, "BDekretacjeSp");
		}

		public List<AccountingEntryDTO> GetEntriesForPurchaseDocument(int id)
		{
			return GetEntriesForDocument(id, "BDekretacjeZk");
		}

		public List<AccountingEntryDTO> GetEntriesForInventoryDocument(int id)
		{
			return GetEntriesForDocument(id, "BDekretacjeMg");
		}

		/// <summary>
		/// Null or empty text, and text DateTime.TryParse cannot read under the current culture,
		/// both give null instead of throwing.
		/// </summary>
		private static DateTime? GetDate(string s)
		{
			if (string.IsNullOrEmpty(s))
				return null;

			if (DateTime.TryParse(s, out var date))
				return date;

			return null;
		}

		private List<AccountingEntryDTO> GetEntriesForDocument(int id, string accountingDecreeName)
        {
            var records = new List<AccountingEntryDTO>();
			dynamic handel = _xFactory.NewObject(accountingDecreeName);
			dynamic header = handel.Params();

            // The id must be set on the header before Dekret runs, because the records are read
            // only after that call.
            header.id = id;
            handel.Dekret(header);

			// Records are 1-based, so the loop runs from 1 to Count inclusive, calling Count()
			// again on each pass. A count of 0 yields an empty list.
			for (int i = 1; i <= handel.Zapisy.Count(); i++)
			{
				dynamic item = handel.zapisy.item(i);

                var entry = new AccountingEntryDTO();

				// A flag is true only when the value equals 1, so 0 or 2 both give false.
				entry.Ma = (item.ma == 1);
				entry.Kwota = item.kwota;
				entry.KwotaPLN = item.kwotaPLN;
				entry.Konto = item.konto;
				entry.NumerDokDlaRK = item.numerDokDlaRK;
				entry.Guid = item.guid;
				entry.IdDlaRozliczen = item.idDlaRozliczen;
				entry.Opis = item.opis;
				entry.Rownolegly = (item.rownolegly == 1);
				entry.Lp = item.lp;
				entry.TypKh = item.typKh;
				entry.KontoKh = (item.kontoKh == 1);
				entry.CzyMag = item.czyMag == 1;
				entry.Kurs = item.kurs;
				entry.Waluta = item.waluta;
				// The null-conditional turns a missing value into null before parsing.
				entry.DataKPKW = GetDate(item.dataKPKW?.ToString());
				entry.EpStatus = item.epStatus;
				entry.LpWektor = item.lpWektor;
				entry.Rachunek = item.rachunek;
				entry.Termin = GetDate(item.termin?.ToString());

				records.Add(entry);
			}
			return records;
		}
	}
}
