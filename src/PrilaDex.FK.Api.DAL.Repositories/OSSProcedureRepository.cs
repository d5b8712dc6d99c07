/*
 * Collects the VAT register entries marked OSS from the quarter's documents and converts each net
 * and VAT amount to EUR. It groups them into numbered form sections, serialises the rows to JSON
 * and stores that JSON under a guid, replacing any earlier set kept under the same guid. Reading
 * and deleting then work on the stored JSON by guid alone. The Quarter fragment is shared by the
 * three entry queries and fixes @p0 to @p4: journal source, buffer source, buffer flag, year and
 * quarter. The buffer setting is kept as a configuration entry at database scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The OSS procedure's data: the VAT register entries marked OSS (FK.rejestry) of the quarter's documents, from
    /// the ledger or also the buffer (source 1), summed into the VIU-DO form's rows and kept as JSON under a guid
    /// (FK.ossDane); the setting whether the buffer counts is a configuration entry of the company database.
    /// Amounts are in the entry's currency (PLN where none); each currency's rate (PLN for one unit, EUR's among
    /// them) turns them into EUR.
    /// </summary>
    public class OSSProcedureRepository : IOSSProcedureRepository
    {
        /// <summary>
        /// When this entry is absent, the buffer setting reads as false.
        /// </summary>
        private const string IncludeBufferEntry = "OSSProcedure.IncludeDataFromBuffer";
        private const string Quarter = " FROM FK.rejestry r JOIN FK.dokumenty d ON d.id = r.dokument AND d.rokId = r.rokId" +
            " WHERE r.oss = 1 AND (d.zrodlo = @p0 OR d.zrodlo = @p1 AND @p2 = 1) AND YEAR(d.dataokr) = @p3 AND DATEPART(QUARTER, d.dataokr) = @p4";

        /// <summary>EUR and the currencies of the quarter's OSS entries (PLN aside).</summary>
        public IEnumerable<string> ReadCurrenciesInQuarterlyPeriod(int quarter, int year) =>
            new[] { "EUR" }.Union(FkSql.Query("SELECT DISTINCT ISNULL(r.waluta, 'PLN') AS waluta" + Quarter, r => r.Get<string>("waluta"),
                (byte)DocumentSource.Journal, (byte)DocumentSource.Buffer, true, year, quarter).Where(c => c != "PLN").OrderBy(c => c)).ToList();

        /// <summary>
        /// A source of 1 adds the buffer's documents. The rates must contain "EUR" and every
        /// non-PLN currency of the entries, or ToEuro throws KeyNotFoundException.
        /// </summary>
        public string CalculateOSSDetailedData(byte source, int quarter, int year, Dictionary<string, double> currencies, Guid guid)
        {
            var entries = FkSql.Query("SELECT r.netto, r.vat, ISNULL(r.waluta, 'PLN') AS waluta, r.stawka, r.rodzajStawki, r.rodzajDostawy, r.krajDostawy, r.krajWysylki," +
                " r.idVAT, r.idNIP, r.korektaRok, r.korektaKwartal" + Quarter, r => new Entry
                {
                    Net = ToEuro(r.Get<decimal>("netto"), r.Get<string>("waluta"), currencies),
                    Vat = ToEuro(r.Get<decimal>("vat"), r.Get<string>("waluta"), currencies),
                    Row = new OSSDetailedDataDTO
                    {
                        stawka = r.Get<double?>("stawka"),
                        rodzajStawki = r.Get<string>("rodzajStawki"),
                        rodzajDostawy = r.Get<string>("rodzajDostawy"),
                        skrotDostawy = r.Get<string>("krajDostawy"),
                        skrotWysylki = r.Get<string>("krajWysylki"),
                        identyfikatorVAT = r.Get<string>("idVAT"),
                        identyfikatorNIP = r.Get<string>("idNIP"),
                        korektaRok = r.Get<int?>("korektaRok"),
                        korektaKwartal = r.Get<int?>("korektaKwartal"),
                    },
                }, (byte)DocumentSource.Journal, (byte)DocumentSource.Buffer, source == 1, year, quarter);

            var rows = new List<OSSDetailedDataDTO>();
            // Sums are rounded to two places only after adding up, not per entry. With withNet
            // false, nettoEUR stays null. Rows are appended in call order, which becomes the order
            // of the JSON array.
            void Sum(int section, IEnumerable<Entry> group, OSSDetailedDataDTO row, bool withNet = true)
            {
                row.section = section;
                row.nettoEUR = withNet ? (double)Math.Round(group.Sum(e => e.Net), 2) : (double?)null;
                row.vatEUR = (double)Math.Round(group.Sum(e => e.Vat), 2);
                rows.Add(row);
            }
            // Entries with a correction year are left out of sales and reach only sections 50, 60
            // and 70.
            var sales = entries.Where(e => e.Row.korektaRok == null).ToList();
            // An empty or missing dispatch country counts as a supply from Poland. Except then
            // works by reference, which suits this case because both lists hold the same Entry
            // objects.
            var fromPoland = sales.Where(e => string.IsNullOrEmpty(e.Row.skrotWysylki) || e.Row.skrotWysylki == "PL").ToList();
            var fromAbroad = sales.Except(fromPoland).ToList();
            // Supplies from Poland (20) and from other member states (30), by country and rate; the services' and goods' totals of each.
            foreach (var g in fromPoland.GroupBy(e => new { e.Row.skrotDostawy, e.Row.rodzajDostawy, e.Row.rodzajStawki, e.Row.stawka }).OrderBy(g => g.Key.skrotDostawy))
                Sum(20, g, g.First().Copy());
            foreach (var g in fromAbroad.GroupBy(e => new { e.Row.skrotDostawy, e.Row.skrotWysylki, e.Row.identyfikatorVAT, e.Row.identyfikatorNIP, e.Row.rodzajDostawy, e.Row.rodzajStawki, e.Row.stawka })
                .OrderBy(g => g.Key.skrotDostawy))
                Sum(30, g, g.First().Copy());
            // Goods compares rodzajDostawy with "Towar" exactly, so any other value, null
            // included, is summed as a service here and in section 31.
            Sum(21, fromPoland.Where(e => !e.Goods), new OSSDetailedDataDTO());
            Sum(22, fromPoland.Where(e => e.Goods), new OSSDetailedDataDTO());
            Sum(31, fromAbroad.Where(e => !e.Goods), new OSSDetailedDataDTO());
            Sum(32, fromAbroad.Where(e => e.Goods), new OSSDetailedDataDTO());
            Sum(40, sales, new OSSDetailedDataDTO());
            // Corrections of earlier quarters (50) by country and period; the VAT due by country (60) and in all (70).
            foreach (var g in entries.Where(e => e.Row.korektaRok != null).GroupBy(e => new { e.Row.skrotDostawy, e.Row.korektaRok, e.Row.korektaKwartal }).OrderBy(g => g.Key.skrotDostawy))
                Sum(50, g, new OSSDetailedDataDTO { skrotDostawy = g.Key.skrotDostawy, korektaRok = g.Key.korektaRok, korektaKwartal = g.Key.korektaKwartal }, false);
            // This grouping takes all entries, corrections included. The default string ordering
            // puts a null country's group first.
            foreach (var g in entries.GroupBy(e => e.Row.skrotDostawy).OrderBy(g => g.Key))
                Sum(60, g, new OSSDetailedDataDTO { skrotDostawy = g.Key }, false);
            Sum(70, entries, new OSSDetailedDataDTO(), false);

            var json = JsonConvert.SerializeObject(rows);
            // The DELETE makes a reused guid overwrite its row; FK.ossDane keys on guid, so a bare
            // INSERT would fail.
            FkSql.Execute("DELETE FROM FK.ossDane WHERE guid = @p0; INSERT INTO FK.ossDane (guid, zrodlo, kwartal, rok, dane) VALUES (@p0, @p1, @p2, @p3, @p4)",
                guid, source, quarter, year, json);
            return json;
        }

        /// <summary>
        /// Returns null when no data is stored under the guid.
        /// </summary>
        public string ReadOSSDetailedData(Guid guid) =>
            FkSql.Query("SELECT dane FROM FK.ossDane WHERE guid = @p0", r => r.Get<string>("dane"), guid).FirstOrDefault();

        public void DeleteOSSDetailData(Guid guid) => FkSql.Execute("DELETE FROM FK.ossDane WHERE guid = @p0", guid);

        /// <summary>True when an OSS entry of the quarter lacks its country of consumption, its kind of supply or its rate.</summary>
        public bool ExistsIncompleteOssProcedureData(byte source, int quarter, int year) => Convert.ToInt32(FkSql.Scalar(
            "SELECT COUNT(*)" + Quarter + " AND (r.krajDostawy IS NULL OR r.rodzajDostawy IS NULL OR r.rodzajStawki IS NULL OR r.stawka IS NULL)",
            (byte)DocumentSource.Journal, (byte)DocumentSource.Buffer, source == 1, year, quarter)) > 0;

        /// <summary>
        /// Each step's result goes through CResult.Verify before the next, so the value is saved
        /// only after it has been set.
        /// </summary>
        public void UpdateProcedureOSSIncludeDataFromBufferSetting(bool includeDataFromBuffer)
        {
            CResult.Verify(FConfig.SetEntityValue(IncludeBufferEntry, includeDataFromBuffer, ConfigEntryScope.Database));
            CResult.Verify(FConfig.SaveConfig(ConfigEntryScope.Database));
        }

        public bool ReadProcedureOSSIncludeDataFromBuffer()
        {
            // The value is read only once the entry is known to exist.
            CResult.Verify(FConfig.EntityExists(IncludeBufferEntry, ConfigEntryScope.Database, out bool exists));
            if (!exists)
                return false;
            CResult.Verify(FConfig.GetEntityValue(IncludeBufferEntry, ConfigEntryScope.Database, out bool value));
            return value;
        }

        private class Entry
        {
            public decimal Net;
            public decimal Vat;
            public OSSDetailedDataDTO Row;

            public bool Goods => Row.rodzajDostawy == "Towar";

            /// <summary>
            /// A JSON round trip gives a separate object carrying the row's serialised properties.
            /// </summary>
            public OSSDetailedDataDTO Copy() => JsonConvert.DeserializeObject<OSSDetailedDataDTO>(JsonConvert.SerializeObject(Row));
        }

        /// <summary>
        /// With rates in PLN per unit, 100 USD at USD 4.00 and EUR 4.30 gives 100 × 4.00 / 4.30 ≈
        /// 93.02 EUR, and 430 PLN gives 430 / 4.30 = 100 EUR.
        /// </summary>
        private static decimal ToEuro(decimal amount, string currency, Dictionary<string, double> rates) =>
            amount * (decimal)(currency == "PLN" ? 1.0 : rates[currency]) / (decimal)rates["EUR"];
    }
}
