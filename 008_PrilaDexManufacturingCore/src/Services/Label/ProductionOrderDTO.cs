/*
 * Wraps one ProductionOrder in a settable property that starts null.
 */
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.GU;

namespace PrilaDex.Manufacturing.Core.Services.Label
{
    public   class ProductionOrderDTO
    {
        public ProductionOrder ObiektZlecenia { get; set; }
    }


}
