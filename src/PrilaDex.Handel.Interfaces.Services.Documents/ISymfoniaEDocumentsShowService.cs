// The name 001's SymfoniaEDocumentsShowService implements; the contract is 018's ILorvomexEDocumentsShowService
// (the one the purchase resolver hands on), so this name only joins the class to it.
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ISymfoniaEDocumentsShowService : ILorvomexEDocumentsShowService
    {
    }
}
