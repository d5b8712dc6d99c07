/*
 * Card-index data source for KSeF department rows, typed as HmKSeFDepartmentsCardIndexDTO. It
 * hands its dependencies and a view name to the generic base.
 */
using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Repositories;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Interfaces.DTO.Departments;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.Providers;

namespace PrilaDex.Handel.Dal.QueryableSources
{
    public class KSeFDepartmentsCardIndexQueryableSource :
        CardIndexQueryableSource<HmKSeFDepartmentsCardIndexDTO>
    {
        public KSeFDepartmentsCardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch) 
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, nameof(KSeFDepartmentsCardIndexView))
        {
        }

        /// <summary>
        /// Returns the base query unchanged.
        /// </summary>
        public override IQueryable Query => base.Query;
    }
}
