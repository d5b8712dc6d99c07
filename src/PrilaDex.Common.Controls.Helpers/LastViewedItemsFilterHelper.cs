using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Interfaces.CardIndex;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// The "recently viewed" filter of a card index's Id column: the custom function IsLastViewed(Id)
    /// is true for the ids the repository keeps for the card index, and the filter editors offer
    /// it as an operator. The function is registered again whenever the list of ids may have
    /// changed (UpdateFilterFunction), so a filter using it sees the current list.
    /// </summary>
    public static class LastViewedItemsFilterHelper
    {
        public const string FunctionName = "IsLastViewed";

        public static string Caption { get; set; } = "Ostatnio przeglądane";

        public static FilterEditorOperatorItem GetLastContactOperator(ICardIndexLastViewedItemsRepository repository, string cardIndexName)
        {
            UpdateFilterFunction(repository, cardIndexName);
            return new FilterEditorOperatorItem(FunctionName, new BaseEditSettings[0]) { Caption = Caption };
        }

        public static ExcelStyleFilterElementOperatorItem GetExcelLastContactOperator(ICardIndexLastViewedItemsRepository repository, string cardIndexName)
        {
            UpdateFilterFunction(repository, cardIndexName);
            return new ExcelStyleFilterElementOperatorItem(FunctionName, new BaseEditSettings[0]) { Caption = Caption };
        }

        /// <summary>Registers IsLastViewed with the ids viewed last in the card index.</summary>
        public static void UpdateFilterFunction(ICardIndexLastViewedItemsRepository repository, string cardIndexName)
        {
            var ids = new HashSet<int>(repository?.GetLastViewedItems(cardIndexName) ?? (IEnumerable<int>)new int[0]);
            var idList = ids.ToList();

            CriteriaOperator.RegisterCustomFunction(new CustomFilterFunction<int>(
                FunctionName,
                id => ids.Contains(id),
                op => Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), new[] { typeof(int) },
                    Expression.Constant(idList), Expression.Convert(op[0], typeof(int))),
                op => idList.Count == 0
                    ? "(1 = 0)"
                    : "(" + op[0] + " IN (" + string.Join(", ", idList.Select(i => i.ToString(CultureInfo.InvariantCulture))) + "))",
                FunctionName + "(Id)\n\n Zwraca True dla ostatnio przeglądanych pozycji kartoteki."));
        }
    }
}
