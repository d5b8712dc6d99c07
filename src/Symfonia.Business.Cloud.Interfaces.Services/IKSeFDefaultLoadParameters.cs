namespace Symfonia.Business.Cloud.Interfaces.Services
{
    /// <summary>Which invoices are loaded from KSeF by default: cost (purchase) ones, trade (sale) ones.</summary>
    public interface IKSeFDefaultLoadParameters
    {
        bool IsCost();

        bool IsTrading();
    }
}
