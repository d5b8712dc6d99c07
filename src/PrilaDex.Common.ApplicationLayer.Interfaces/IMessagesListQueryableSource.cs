/*
 * Gives a messages view what it binds: the message store, an untyped query over its rows, and the
 * descriptions of the grid's columns.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.ApplicationLayer.Interfaces;
using PrilaDex.Common.Interfaces;
using System.Linq;
using System.Windows.Data;
using System;

namespace PrilaDex.Common.ApplicationLayer.Interfaces
{
    public interface IMessagesListQueryableSource
    {
        IMessageStore MessageStore { get; }
        IQueryable Query { get; }
        IColumnDynamicPropertyData[] ColumnDescriptions { get; }
    }
}
