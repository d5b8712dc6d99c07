/*
 * Supplies a print UI command for a named view and prints one offer or several offers from a
 * card-index command parameter.
 */
using PrilaDex.App.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.Services.RepX
{
    public interface IRepXModule
    {
        object GetPrintUICommand<T>(string viewName) where T : CardIndexCommandParam;
        void PrintOffer(int id, string issueBy, string receivedBy, string documentNumber);
        void PrintOffers(CardIndexCommandParam cardIndexCommandParam);
    }
}
