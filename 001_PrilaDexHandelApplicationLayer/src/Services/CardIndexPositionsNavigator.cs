/*
 * Opens a full-screen card index view of type T whose filter is built from the rows selected in
 * the calling grid. The navigator is resolved lazily from the container on first use, while user
 * settings and the view itself are resolved on every call. The filter is either the grid's own
 * filter text with its leading '?' characters removed, or an IN list of ids obtained by running
 * the grid's SQL against the trade database.
 */
using System;
using System.Linq;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Application;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Dal;
using PrilaDex.Navigation.Interfaces;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// Otwiera widok kartoteki pozycji z filtrem utworzonym na podstawie zaznaczenia.
    /// </summary>
    public class CardIndexPositionsNavigator : ICardIndexPositionsNavigator
    {
        private readonly IUnityContainer container;
        /// <summary>
        /// Resolved on the first Value access, so constructing this service does not require
        /// IAppNavigator to be resolvable yet.
        /// </summary>
        private readonly Lazy<IAppNavigator> appNavigator;

        public CardIndexPositionsNavigator(IUnityContainer container)
        {
            this.container = container;
            appNavigator = new Lazy<IAppNavigator>(() => container.Resolve<IAppNavigator>());
        }

        /// <summary>
        /// Metoda pokazuje widok kartoteki pozycji
        /// </summary>
        public void ShowCardIndexPositionsView<T>(string title, CardIndexCommandParam cardIndexCommandParam) where T : CardIndexView
        {
            var openViewParams = new OpenViewParams()
            {
                ViewType = typeof(T).ToString(),
                OpenFullScreen = true,
                Title = title,
                ShowProgressControl = true,
                ProgressDelay = 0,
                CardIndexFilter = GetActiveSqlFilter(cardIndexCommandParam),
                OpenUsingLastFrameParams = UserSettingsHelper.ShouldUseLastFrameParams(container.Resolve<IUserSettingsService>())
            };

            // The view is passed as a delegate rather than an instance, which leaves it to the
            // provider to decide when T is resolved from the container.
            CardIndexViewProvider.ShowCardIndexView<T>(appNavigator.Value, () => container.Resolve<T>(), openViewParams);
        }

        /// <summary>
        /// Zwraca filtr SQL na podstawie selekcji
        /// </summary>
        /// <param name="cardIndexCommandParam"></param>
        /// <returns></returns>
        private string GetActiveSqlFilter(CardIndexCommandParam cardIndexCommandParam)
        {
            // Stays null when no parameter is given, no row is selected or the query returns no
            // ids; in those cases null is passed as CardIndexFilter.
            string result = null;

            if (cardIndexCommandParam != null)
            {
                // The filter context is refreshed before the grid filter is read. Grids that
                // expose no ICardIndexFilterContext skip this step through the null-conditional
                // call.
                cardIndexCommandParam.GetInterface<ICardIndexFilterContext>()?.RefreshFilterContext();
                string sqlCommand = cardIndexCommandParam.GetInterface<ICardIndexGrid>().GetActiveSqlFilter(true, false);

                if (cardIndexCommandParam.GetInterface<ICardIndexGrid>().SelectedRowsCount > 0)
                {
                    if (sqlCommand.StartsWith("?"))
                    {
                        result = "[Super] " + sqlCommand.TrimStart('?');
                    }
                    else
                    {
                        using (var context = new TradeDbContext())
                        {
                            // Each row returned by the grid's SQL is read as one int. For example,
                            // ids 5 and 9 produce the filter "[Super] IN (5,9)".
                            var ids = context.Database.SqlQuery<int>(sqlCommand).ToList();

                            if (ids.Count > 0)
                                result = "[Super] IN (" + string.Join(",", ids.Select(n => n.ToString()).ToArray()) + ")";
                        }
                    }
                }
            }

            return result;
        }
    }
}
