using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using System.Linq;

namespace PrilaDex.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// Repository for price lists, including their RTF notes and a check on whether they are in
    /// use.
    /// </summary>
    public interface IPriceListRepository
    {
        /// <summary>
        /// Metoda zwracająca PriceLists z kluczem obcym dla ContractorGroups
        /// </summary>
        /// <param name="workingContext">WorkingContext, umożliwiający sprawdzanie uprawnień</param>
        /// <returns>Iqueryable </returns>
        IQueryable<PriceList> GetIQueryable(WorkingContext workingContext);

        /// <summary>
        /// Pobranie cennika
        /// </summary>
        /// <returns>Cennik</returns>
        PriceList GetById(int id);

        /// <summary>
        /// Pobranie cennika
        /// </summary>
        /// <returns>Cennik</returns>
        PriceList GetById(int id, WorkingContext workingContext);

        /// <summary>
        /// Zapisanie cennika
        /// </summary>
        /// <param name="priceList"></param>
        /// <returns>Identyfikator zapisanego wiersza</returns>
        int Save(PriceList priceList);

        /// <summary>
        /// Pobiera treść przypisanego cennika
        /// </summary>
        /// <param name="priceListId">Id cennika</param>
        /// <returns>Treść cennika w formacie RTF</returns>
        string GetNotice(int priceListId);

        /// <summary>
        /// Dodaje lub zastępuj treść informacji do cennika
        /// </summary>
        /// <param name="priceListId">Id cennika</param>
        /// <param name="text">Treść w formacie RTF</param>
        void SaveNotice(int priceListId, string text);

        /// <summary>
        /// Sprawdza czy cennik jest używany
        /// </summary>
        /// <param name="priceListid"></param>
        /// <returns>Prawda gdy używany lub fałsz</returns>
        bool IsPriceListUsed(int priceListid);
    }
}
