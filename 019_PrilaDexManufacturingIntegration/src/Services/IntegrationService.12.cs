/*
 * Contains helper routines for building inventory documents. SplitNumberToArray breaks a quantity
 * into unit-sized parts. ValidateDocumentCreation checks the request data and the state of the
 * commercial instance before a document is created. GetSequenceNumber fills a numbering template
 * with date tokens, an order number, a site code, a counter and the ISO-style week from
 * GetWeekOfYear. SetHmfVisiblity toggles the visibility of the held instance.
 */
using NLog;
using Symfonia.Hmf.Common.Constants;
using PrilaDex.Manufacturing.Integration.GeneralService;
using PrilaDex.Manufacturing.Integration.GeneralService.Repository;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Model.ERPConfiguration;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.Integration.HmfImportExportContract.Model;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Extensions;


namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        #region Metody pomocnicze

        /// <summary>
        /// Each whole unit becomes a 1, and any fractional remainder is appended as a last element.
        /// For example, 2.5 gives [1, 1, 0.5], 3 gives [1, 1, 1] and 0 gives an empty list.
        /// </summary>
        public List<double> SplitNumberToArray(decimal positionQuantity)
        {
            var IloscFloor = Math.Floor(positionQuantity);

            var result = new List<double>(0);

            for (int i = 0; i < IloscFloor; i++)
            {
                result.Add(1);
            }

            // Sprawdzenie, czy reszta z dzielenia nie jest zerem
            if (IloscFloor < positionQuantity)
            {
                // Dodanie reszty do wyniku
                result.Add((double)(positionQuantity - (decimal)IloscFloor));
            }

            return result;
        }

        /// <summary>
        /// Walidacja danych do utworzenia dokumentu
        /// </summary>
        /// <param name="param">Parametry</param>
        /// <returns>Rezultat walidacji</returns>
        private IResult ValidateDocumentCreation(CreateDocumentParam param)
        {
            // Wywołano bez zadnych parametrów
            if (param == null)
                return new Error("Nie podano parametrów");

            // Brak dokumentu źródłowego do kopiowania
            if (param.InventoryDocument == null)
                return new Error("Nie podano dokumentu magazynowego");

            // Brak pozycji dokumentu
            if (param.InventoryDocument.DocumentPositions == null)
                return new Error("Nie podano pozycji dokumentu magazynowego");

            // Brak pozycji dokumentu
            if (param.InventoryDocument.DocumentPositions.Count == 0)
                return new Error("Nie podano pozycji dokumentu magazynowego");

            // Pozycja bez wybranego produktu
            if (param.InventoryDocument.DocumentPositions.Any(c => c.ProductId == 0))
                return new Error("Nie znaleziono ID Produktu");

            // Nie ma zainicjalizowanej instancji handlu
            if (!_initalized)
                return new Error("Instancja handlu nie została zainicjalizowana");

            // Problem z pobraniem faktorii
            if (GetXFactory() is Error)
                return new Error("Problem z pobraniem faktorii.");

            // Wystąpił problem z logowaniem w trakcie inicjowania instancji handlu
            if (_application == null)
                return new Error("Logowanie do aplikacji \"Handel ERP\" nie powiodło się.");

            // A transfer (MM) needs a destination site code. Other document types skip this check.
            if (param.InventoryDocumentType == InventoryDocumentType.MM && string.IsNullOrEmpty(param.DestinationSiteCode))
                return new Error("Docelowy magazyn nie został wskazany");

            // Corrections need document-level correction info. Every position must also point to a
            // corrected line number greater than zero, so a single position without it rejects the
            // whole document.
            if (param.InventoryDocumentType == InventoryDocumentType.IncomeCorrection || param.InventoryDocumentType == InventoryDocumentType.IssueCorrection)
            {
                if (param.CorrectionInfo == null)
                    return new Error("Nie podano informacji o dokumencie korygowanym");

                if (param.InventoryDocument.DocumentPositions.Any(c => c.PositionCorrectionInfo == null || c.PositionCorrectionInfo.CorrectionToLp<=0))
                    return new Error("Nie podano informacji o pozycji korygowanej");
            }

            return new Success();
        }

        /// <summary>
        /// Week numbering uses the calendar week rule and first day of week of the pl-PL culture.
        /// If anything throws, for example when the culture is unavailable, the method returns 0.
        /// </summary>
        public static int GetWeekOfYear(DateTime dateTime)
        {
            int weekOfYear = 0;
            try
            {
                var myCulture = new CultureInfo("pl-PL");
                var cal = myCulture.Calendar;
                var rule = myCulture.DateTimeFormat.CalendarWeekRule;
                var firstDay = myCulture.DateTimeFormat.FirstDayOfWeek;
                weekOfYear = cal.GetWeekOfYear(dateTime, rule, firstDay);
            }
            catch { }

            return weekOfYear;
        }
        /// <summary>
        /// Tokens are replaced in sequence on the running string. Longer tokens sharing a prefix go
        /// first: #Data before #D, #m2 before #m, and #n4/#n3/#n2 before #n. Otherwise "#n4" with
        /// number 7 would become "74" instead of "0007". Any exception is swallowed and the partly
        /// processed template is returned.
        /// </summary>
        public static string GetSequenceNumber(string template, int number, string ordernumber, string inventoryCode)
        {
            try
            {
                if (template.Contains("#Data"))
                {
                    // Captures the text inside #Data(...) and uses it as a DateTime format string.
                    // For example, #Data(yyyyMM) is replaced by the current year and month.
                    string dataPattern = @"#Data\((?<data>[^\(\)]*)\)";

                    foreach (Match match in Regex.Matches(template, dataPattern, RegexOptions.IgnoreCase))
                    {
                        template = template.Replace("#Data(" + match.Groups["data"].Value + ")", DateTime.Now.ToString(match.Groups["data"].Value));
                    }
               }



                template = template.Replace("#d", DateTime.Today.Day.ToString());
                template = template.Replace("#D", DateTime.Today.Day.ToString("D2"));

                template = template.Replace("#z", ordernumber);
                template = template.Replace("#Z", ordernumber);

                template = template.Replace("#m2", DateTime.Today.Month.ToString("D2"));
                template = template.Replace("#M2", DateTime.Today.Month.ToString("D2"));

                template = template.Replace("#m", DateTime.Today.Month.ToString());
                // Uppercase #M is zero-padded like #m2, while lowercase #m is not padded, so March
                // gives "03" and "3" respectively.
                template = template.Replace("#M", DateTime.Today.Month.ToString("D2"));

                // #r takes the last two digits of the four-digit year, and #R takes the whole
                // year.
                template = template.Replace("#r", DateTime.Today.Year.ToString().Substring(2, 2));
                template = template.Replace("#R", DateTime.Today.Year.ToString().Substring(0, 4));

                template = template.Replace("#W", inventoryCode);

                template = template.Replace("#n4", number.ToString("D4"));
                template = template.Replace("#n3", number.ToString("D3"));
                template = template.Replace("#n2", number.ToString("D2"));
                template = template.Replace("#n", number.ToString());

                template = template.Replace("#T", ((int)IntegrationService.GetWeekOfYear(DateTime.Now)).ToString("D2"));
                // DayOfWeek counts from Sunday as 0, so Monday becomes "01" and Sunday becomes
                // "00".
                template = template.Replace("#t", ((int)DateTime.Now.DayOfWeek).ToString("D2"));
            }
            catch
            {
            }
            return template;
        }


        #endregion

        #region Metody klasy

        public void SetHmfVisiblity(bool visibilityFlag)
        {
            // Does nothing when no instance is held.
            if (_hmfInstance != null)
            {
                _hmfInstance.Visible = visibilityFlag;
            }
        }

        #endregion
    }
}
