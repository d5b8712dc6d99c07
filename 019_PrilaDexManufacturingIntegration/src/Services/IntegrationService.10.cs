/*
 * Reads a document position's unit of measure and converts values by an item's default unit, using
 * late-bound objects: the document comes from _xFactory, the item is passed in. The item's
 * jmDomyslna picks the factor: 2 uses przelJmDod1, 3 uses przelJmDod2, and any other value leaves
 * the value unchanged. Any failure is rethrown as ProductionValidationException, naming the
 * document and position or the item's name and code.
 */
using System;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        /// <summary>
        /// Returns an empty string when Load does not return 0, including when it returns null. An
        /// exception inside the lookup, such as a position the document lacks, becomes a validation
        /// exception.
        /// </summary>
        private string GetPositionUoM(int docId, int position)
        {
            string itemUoM = string.Empty;
            try
            {
                dynamic document = ((dynamic)_xFactory).NewObject("BDokumentMg");
                int? loadResult = document.Load(string.Format("id={0}", docId));
                if (loadResult == 0)
                {
                    itemUoM = document.pozycje.item(position).jednostkaMiaryWp;
                }

            }
            catch
            {
                throw new Utils.ProductionValidationException(string.Format("Błąd podczas określania jednostki miary.\nDokument: {0}\nPozycja: {1}", docId, position));
            }
            return itemUoM;
        }

        /// <summary>
        /// Example: jmDomyslna 3 with przelJmDod2 12 returns 12, and jmDomyslna 1 returns 1.
        /// </summary>
        private decimal GetUoMConverter(dynamic tw)
        {
            decimal uoM = Decimal.One;
            try
            {
                switch ((int)tw.jmDomyslna)
                {
                    case 2:
                        uoM = (decimal)tw.przelJmDod1;
                        break;
                    case 3:
                        uoM = (decimal)tw.przelJmDod2;
                        break;
                }
            }
            catch (Exception)
            {
                throw new Utils.ProductionValidationException(string.Format("Błąd podczas przeliczania ceny we wskazanej pozycji.\nNazwa towaru: {0}\nKod towaru: {1}", (object)tw.nazwa, (object)tw.kod));
            }
            return uoM;
        }

        /// <summary>
        /// Multiplies the given value by the same factor GetUoMConverter selects, so 5 with factor
        /// 12 returns 60.
        /// </summary>
        private decimal GetItemValue(object tw, decimal itemValueStr)
        {
            try
            {
                switch ((int)((dynamic)tw).jmDomyslna)
                {
                    case 2:
                        itemValueStr *= (decimal)((dynamic)tw).przelJmDod1;
                        break;
                    case 3:
                        itemValueStr *= (decimal)((dynamic)tw).przelJmDod2;
                        break;
                }
            }
            catch (Exception)
            {
                throw new Utils.ProductionValidationException(string.Format("Błąd podczas przeliczania ceny we wskazanej pozycji.\nNazwa towaru: {0}\nKod towaru: {1}", (object)((dynamic)tw).nazwa, (object)((dynamic)tw).kod));
            }
            return itemValueStr;
        }
    }
}
