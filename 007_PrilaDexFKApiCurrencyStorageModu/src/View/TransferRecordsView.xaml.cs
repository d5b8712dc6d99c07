namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    using PrilaDex.App.Interfaces;
    using PrilaDex.Common.Controls;
    using PrilaDex.Common.Styles.Generic.Behaviors;
    using PrilaDex.FK.Api.CurrencyStorageModule.Model;
    using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
    using System.Windows;

    /// <summary>
    /// This class represents MVVM view that displays the records of the transfer opposite account.
    /// </summary>
    public partial class TransferRecordsView : System.Windows.Controls.UserControl, ICustomZoomAreas, IHasControlParams
    {
        public ControlParams ctrlParams;

        /// <summary>
        /// Exposes the fixed title and size that the host uses for this view.
        /// </summary>
        ControlParams IHasControlParams.ControlParams { get { return ctrlParams; } }

        /// <summary>Data context display managed by this view.</summary>
        public readonly TransferRecordsVM VM;

        /// <summary>ctor.</summary>
        public TransferRecordsView(TransferRecordsVM vm)
        {
            this.InitializeComponent();
            // The records dialog opens at 800 by 400 with this Polish title.
            ctrlParams = new ControlParams("Zapisy konta przeciwstawnego", new Size(800, 400));
            this.VM = vm;
            this.DataContext = vm;
        }
    }
}
