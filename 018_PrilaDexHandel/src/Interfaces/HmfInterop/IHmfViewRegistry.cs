/*
 * Registry through which views and menu commands are added: settings views placed in a tree,
 * contractor views, and commands attached to contractor, product, order, sale and card-index
 * menus. Plain commands use the MenuCommand delegate, while card-index commands use the separate
 * CardIndexMenuCommand type. ClearRegistry is the only member that takes registrations back.
 */
using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Menu callback that receives an int id and a test flag and returns bool; because they share
    /// this signature, one method can serve as the handler for any of the plain Add...Command
    /// registrations.
    /// </summary>
    public delegate bool MenuCommand(int id, bool test);

    public interface IHmfViewRegistry
    {
        void AddSettingsView(Type controlType, TreeNode node);

        void AddSettingsView(Type controlType, TreeNode node, TreeNode parent);

        /// <summary>
        /// Identifies the control by type name, assembly name and source type strings instead of a
        /// Type object, which the other two overloads take.
        /// </summary>
        void AddSettingsView(string controlTypeName, string controlAssemblyName, string controlSourceType, TreeNode node, TreeNode parent);

        void AddSettingsClassificationView(TreeNode node, TreeNode parent);

        /// <summary>
        /// Besides the control type, takes a display name, an int key and an int pane.
        /// </summary>
        void AddContractorView(Type controlType, string name, int key, int pane);

        void
            AddContractorCommand(MenuCommand command, string name);

        void
            AddProductCommand(MenuCommand command, string name);

        void
            AddProductInfoCommand(MenuCommand command, string name);

        void
            AddOrderCommand(MenuCommand command, string name);

        void
            AddSaleCommand(MenuCommand command, string name);

        void AddContractorCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddProductCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddEmployeeCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddTaxOfficeCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddOwnOrderCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddForeignOrderCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddSaleDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddPurchaseDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddInventoryDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddPaymentDocumentCardIndexCommand(CardIndexMenuCommand command, string name);

        void AddCommissionCardIndexCommand(CardIndexMenuCommand command, string name);

        void ClearRegistry();
    }
}
