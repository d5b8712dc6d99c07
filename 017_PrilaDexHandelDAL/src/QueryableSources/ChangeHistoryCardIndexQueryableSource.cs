/*
 * Card-index data source for change history rows. It passes its dependencies and the view name
 * "ChangeHistoryCardIndexView" to the generic base.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Repositories;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Interfaces.DTO.History;
using PrilaDex.Handel.Interfaces.Providers;

namespace PrilaDex.Handel.Dal.QueryableSources
{
    public class ChangeHistoryCardIndexQueryableSource :
        CardIndexQueryableSource<ChangeHistoryCardIndexDTO>
    {
        /// <summary>
        /// The last base argument names the database object that the card index reads. Renaming the
        /// view means changing this string.
        /// </summary>
        public ChangeHistoryCardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository, 
            IColumnDescriptionNavigator columnDescriptionNavigator, IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "ChangeHistoryCardIndexView")
        {
        }
    }
}
