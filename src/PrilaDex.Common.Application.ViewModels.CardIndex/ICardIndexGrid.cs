using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces.Lists;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The grid of a card index as its view and view model use it: the current row, the selection
    /// and moving through the visible rows.
    /// </summary>
    public interface ICardIndexGrid
    {
        int CurrentRowId { get; }

        int SelectedRowsCount { get; }

        bool AllRowsSelected { get; }

        event EventHandler RowVisibilityChanged;

        bool SetFocus();

        void UseSelectedRowsId(Action<List<int>> iteration);

        void UseSelectedRowsId(Action<IEnumerable<int>> iteration);

        void UseSelectedRowsId(Action<ICardIndexQueryFilter> iteration);

        void ClearSelection();

        void ResetSelection();

        int GetFirstVisibleRowId();

        int GetPreviousVisibleRowId(int id);

        int GetNextVisibleRowId(int id);

        int GetLastVisibleRowId();

        int GetFirstVisibleRowId(IListNavigationClient client);

        int GetPreviousVisibleRowId(int id, IListNavigationClient client);

        int GetNextVisibleRowId(int id, IListNavigationClient client);

        int GetLastVisibleRowId(IListNavigationClient client);

        CardIndexPosition GetRowPositionType(int id);
    }
}
