/*
 * Declares the view model of the inventory issue screen: commands bound to its controls, the
 * selected BOM item and delivery, and the view state. It also holds the last document info and
 * settable delegate hooks around loading and document creation.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using PrilaDex.Reports.Services.Interfaces.Orders;
using PrilaDex.Reports.Services.Interfaces.Views;
using Symfonia.MF.Reports.Models.Delivery;

namespace PrilaDex.Reports.Services.Interfaces.ViewModels
{
    /// <summary>
    /// A callback type taking one untyped argument, used by the hooks below.
    /// </summary>
    public delegate void IssueViewDelegate(object arg);

    public interface IInventoryIssueViewModel
    {
        ICommand ChangeDeliveriesCommand { get; set; }
        ICommand AddItemCommand { get; set; }
        ICommand InventoryButtonCommand { get; set; }
        ICommand SelectBomItemCommand { get; set; }
        /// <summary>
        /// Get-only, unlike the other commands, so callers cannot replace it.
        /// </summary>
        ICommand SelectPageForBomItemCommand { get; }
        ICommand AddUnitQTYCommand { get; set; }
        ICommand MinusUnitQTYCommand { get; set; }
        ICommand LoadedCommand { get; set; }
        ICommand UnloadedCommand { get; set; }
        ICommand MakeInventoryDocCommand { get; set; }

        IViewManager ViewManger { get; }
        InventoryIssueViewState InventoryIssueViewState { get; set; }
        BomItem SelectedItem { get; set; }
        /// <summary>
        /// Get-only, while the item selection above is settable.
        /// </summary>
        Delivery SelectedDelivery { get; }
        ILanguageManager LanguageManager { get; }
        IOrderRepository OrderRepository { get; }
        List<object> LastDocumentInfo { get; set; }
        /// <summary>
        /// These settable hooks, together with BeforeLoaded and AfterLoaded below, all share the
        /// IssueViewDelegate type.
        /// </summary>
        IssueViewDelegate AfterCreateDocument { get; set; }
        IssueViewDelegate BeforeLoaded { get; set; }

        IssueViewDelegate AfterLoaded { get; set; }
    }
}
