/*
 * Adds a cancelable FocusedRowChanging event to the DevExpress grid table view by hooking a coerce
 * callback onto the focused-row-handle property, so a subscriber can veto moving focus to another
 * row.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using System;
using System.Windows;

namespace PrilaDex.PaymentNotificationSender.View
{
    public class CustomTableView : TableView
    {
        static CustomTableView()
        {
            // The metadata override also sets int.MinValue as the default handle; the callback
            // receives the requested handle as the base value.
            DataViewBase.FocusedRowHandleProperty.OverrideMetadata(typeof(CustomTableView), new FrameworkPropertyMetadata(int.MinValue, null, (d, e) => ((CustomTableView)d).CoerceFocusedRowHandle((int)e)));
        }

        public event CanceledEventHandler FocusedRowChanging;


        private object CoerceFocusedRowHandle(int value)
        {
            // Coercing to the handle already focused raises nothing; when a handler sets Cancel,
            // the current handle is returned, which keeps focus on the old row.
            if (FocusedRowHandle == value)
                return value;
            if (FocusedRowChanging != null)
            {
                var e = new CanceledEventArgs(FocusedRowHandle, value);
                FocusedRowChanging(this, e);
                if (e.Cancel)
                    return FocusedRowHandle;
            }
            return value;
        }
    }

    public class CanceledEventArgs : EventArgs
    {
        public CanceledEventArgs(int oldRowHandle, int newRowHandle)
        {
            OldRowHandle = oldRowHandle;
            NewRowHandle = newRowHandle;
            Cancel = false;
        }
        public int NewRowHandle { get; private set; }
        public int OldRowHandle { get; private set; }
        public bool Cancel { get; set; }
    }
}
