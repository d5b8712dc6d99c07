/*
 * Exposes a list's current row, as its id and as the row object, and the list's selected rows, as
 * a list of ids, a sequence of ids or a count.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.SQL.DAL.DynamicDataAccess;
using PrilaDex.Common.SQL.DAL;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using System;

namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// ISelectedRowsProvider declares the same five members, with the same names and types.
    /// </summary>
    public interface ICurrentRowProvider
    {
        List<int> GetSelectedRowsId();
        IEnumerable<int> GetSelectedRowsIterator();
        int CurrentRowId { get; }
        object CurrentRow { get; }
        int SelectedRowsCount { get; }
    }
}
