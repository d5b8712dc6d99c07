using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionItemAttributes
    {
        NumerationType fNumerationType;

        /// <summary>How the item's numbers are given (item card, "Numeracja"), kept with the item's attributes.</summary>
        public NumerationType NumerationType
        {
            get { return fNumerationType; }
            set { SetPropertyValue("NumerationType", ref fNumerationType, value); }
        }
    }
}
