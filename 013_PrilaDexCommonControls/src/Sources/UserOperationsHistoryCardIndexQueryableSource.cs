/*
 * Provides the card-index source for the user operations history view, bound to a fixed view name
 * and identifier. Query returns the base class query while FilterString is null. Otherwise it
 * returns a second query from a dynamic database context, which is created lazily and then cached.
 * A query-changed notification is raised only when the choice between the two flips.
 */
using System;
using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Repositories;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.UserOperationsHistory;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.Common.Controls.Sources
{
    public class UserOperationsHistoryCardIndexQueryableSource : CardIndexQueryableSource<UserOperationsHistoryCardIndexDTO>
    {
        public UserOperationsHistoryCardIndexQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ICardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(
                dynamicDataRepository,
                columnDescriptionNavigator,
                cardIndexFeaturesSwitch,
                "UserOperationsHistoryCardIndexView",
                new Guid("04D24429-E35D-450A-A5ED-7257BF46D866")
            )
        {
        }

        /// <summary>
        /// Overridden with an empty body, so this class prepares no column descriptions.
        /// </summary>
        protected override void PrepareColumnsDescriptions()
        {
        }

        private IDynamicDbBase context2;
        private bool useQuery2 = false;

        public override IQueryable Query
        {
            get
            {
                if (!useQuery2)
                {
                    return base.Query;
                }

                return Query2;
            }
        }

        private IQueryable Query2
        {
            get
            {
                // The repository's DataClassName is set to the grid's table before the context is
                // requested, so the context is built for that table. Later reads reuse the cached
                // context.
                if (context2 == null)
                {
                    dynamicDataRepository.DataClassName = gridDescription.TableName;
                    context2 = dynamicDataRepository.GetDynamicDb();
                }

                return context2.GetIQuerable();
            }
        }

        private UserOperationsHistoryCardIndexDTO dto = new UserOperationsHistoryCardIndexDTO();

        public override void OnFilterStringChanged()
        {
            base.OnFilterStringChanged();

            // An empty string still counts as a filter; only null goes back to the base query.
            var newValue = FilterString != null;

            // Notifies only on a switch. Going from null to "abc" calls FireQueryChanged, while
            // "abc" to "abcd" does not, because the query source stays the same.
            if (useQuery2 == newValue)
            {
                return;
            }

            useQuery2 = newValue;
            FireQueryChanged();
        }
    }
}
