/*
 * Keeps the grid controller that the base data provider creates, so that IsRowLoaded can ask it
 * whether a row handle's data has been loaded.
 */
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace PrilaDex.Common.Controls
{
    public class CardIndexGridDataProvider : GridDataProvider
    {
        private BaseGridController gridController_ = null;

        public CardIndexGridDataProvider(IDataProviderOwner owner) : base(owner) { }

        public bool? IsRowLoaded(int rowHandle)
        {
            return gridController_?.IsRowLoaded(rowHandle);
        }

        protected override BaseGridController CreateDataController()
        {
            // The assignment stores the base controller and also returns it. Until the base class
            // calls this method, IsRowLoaded returns null instead of true or false.
            return gridController_ = base.CreateDataController();
        }
    }
}
