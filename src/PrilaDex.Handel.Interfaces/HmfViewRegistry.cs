/*
 * Modules call the Add methods to record settings views, contractor views and commands into three
 * public collections, which the shell reads back through the properties or through GetCommands.
 * Each Add…Command method files its command under one fixed kind string, and Add creates that
 * kind's list on first use. ClearRegistry empties all three collections at once. Nothing is
 * checked for duplicates, so registering the same command twice lists it twice.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.HmfInterop;

namespace PrilaDex.Handel.Interfaces
{
    /// <summary>
    /// The shell's registry of what modules add to the trade program's views: settings views (by
    /// type or by type name, under their tree nodes), contractor views and the menu and card-index
    /// commands, kept by the kind of view they go to ("Contractor", "ProductCardIndex" ...).
    /// </summary>
    public class HmfViewRegistry : IHmfViewRegistry
    {
        /// <summary>A settings view: its control (type, or type name and assembly) under its node.</summary>
        public class SettingsView
        {
            /// <summary>
            /// Only the Type overloads set ControlType; the name-based overload leaves it null and
            /// fills the three string fields instead, and the classification overload sets none of
            /// the four.
            /// </summary>
            public Type ControlType { get; set; }
            public string ControlTypeName { get; set; }
            public string ControlAssemblyName { get; set; }
            public string ControlSourceType { get; set; }
            public TreeNode Node { get; set; }
            /// <summary>
            /// Parent is null when the two-argument AddSettingsView is used.
            /// </summary>
            public TreeNode Parent { get; set; }
        }

        /// <summary>A command with its label, for the view kind it is kept under.</summary>
        public class Command
        {
            public string Name { get; set; }
            /// <summary>
            /// The MenuCommand or CardIndexMenuCommand is stored as a plain Delegate, so a reader
            /// must cast it back or call DynamicInvoke.
            /// </summary>
            public Delegate Handler { get; set; }
        }

        public List<SettingsView> SettingsViews { get; } = new List<SettingsView>();

        /// <summary>
        /// The tuple items are, in order, the control type, name, key and pane, as passed to
        /// AddContractorView.
        /// </summary>
        public List<Tuple<Type, string, int, int>> ContractorViews { get; } = new List<Tuple<Type, string, int, int>>();

        /// <summary>
        /// Each list keeps its commands in the order they were added.
        /// </summary>
        public Dictionary<string, List<Command>> Commands { get; } = new Dictionary<string, List<Command>>();

        /// <summary>
        /// For an unknown kind, a new empty list is returned but not stored, so adding to it
        /// registers nothing. For a known kind, the stored list itself is returned, so changes made
        /// through it reach the registry. A null kind throws from TryGetValue.
        /// </summary>
        public IList<Command> GetCommands(string kind) => Commands.TryGetValue(kind, out var list) ? list : (IList<Command>)new List<Command>();

        public void AddSettingsView(Type controlType, TreeNode node) => AddSettingsView(controlType, node, null);

        public void AddSettingsView(Type controlType, TreeNode node, TreeNode parent) =>
            SettingsViews.Add(new SettingsView { ControlType = controlType, Node = node, Parent = parent });

        public void AddSettingsView(string controlTypeName, string controlAssemblyName, string controlSourceType, TreeNode node, TreeNode parent) =>
            SettingsViews.Add(new SettingsView { ControlTypeName = controlTypeName, ControlAssemblyName = controlAssemblyName, ControlSourceType = controlSourceType, Node = node, Parent = parent });

        /// <summary>
        /// This adds a view with only its nodes, and no control type or name.
        /// </summary>
        public void AddSettingsClassificationView(TreeNode node, TreeNode parent) =>
            SettingsViews.Add(new SettingsView { Node = node, Parent = parent });

        public void AddContractorView(Type controlType, string name, int key, int pane) =>
            ContractorViews.Add(Tuple.Create(controlType, name, key, pane));

        /// <summary>
        /// For example, AddSaleCommand(cmd, "Print") files {Name = "Print"} under "Sale", and
        /// GetCommands("Sale") then returns it. "Product", "ProductInfo" and "ProductCardIndex" are
        /// three separate keys.
        /// </summary>
        public void AddContractorCommand(MenuCommand command, string name) => Add("Contractor", command, name);
        public void AddProductCommand(MenuCommand command, string name) => Add("Product", command, name);
        public void AddProductInfoCommand(MenuCommand command, string name) => Add("ProductInfo", command, name);
        public void AddOrderCommand(MenuCommand command, string name) => Add("Order", command, name);
        public void AddSaleCommand(MenuCommand command, string name) => Add("Sale", command, name);
        public void AddContractorCardIndexCommand(CardIndexMenuCommand command, string name) => Add("ContractorCardIndex", command, name);
        public void AddProductCardIndexCommand(CardIndexMenuCommand command, string name) => Add("ProductCardIndex", command, name);
        public void AddEmployeeCardIndexCommand(CardIndexMenuCommand command, string name) => Add("EmployeeCardIndex", command, name);
        public void AddTaxOfficeCardIndexCommand(CardIndexMenuCommand command, string name) => Add("TaxOfficeCardIndex", command, name);
        public void AddOwnOrderCardIndexCommand(CardIndexMenuCommand command, string name) => Add("OwnOrderCardIndex", command, name);
        public void AddForeignOrderCardIndexCommand(CardIndexMenuCommand command, string name) => Add("ForeignOrderCardIndex", command, name);
        public void AddSaleDocumentCardIndexCommand(CardIndexMenuCommand command, string name) => Add("SaleDocumentCardIndex", command, name);
        public void AddPurchaseDocumentCardIndexCommand(CardIndexMenuCommand command, string name) => Add("PurchaseDocumentCardIndex", command, name);
        public void AddInventoryDocumentCardIndexCommand(CardIndexMenuCommand command, string name) => Add("InventoryDocumentCardIndex", command, name);
        public void AddPaymentDocumentCardIndexCommand(CardIndexMenuCommand command, string name) => Add("PaymentDocumentCardIndex", command, name);
        public void AddCommissionCardIndexCommand(CardIndexMenuCommand command, string name) => Add("CommissionCardIndex", command, name);

        /// <summary>
        /// The same collection instances are kept, so references already taken to the properties
        /// still see the registry after clearing.
        /// </summary>
        public void ClearRegistry()
        {
            SettingsViews.Clear();
            ContractorViews.Clear();
            Commands.Clear();
        }

        private void Add(string kind, Delegate command, string name)
        {
            // The chained assignment stores a new list for the kind and also uses it for the Add
            // below.
            if (!Commands.TryGetValue(kind, out var list))
                Commands[kind] = list = new List<Command>();
            list.Add(new Command { Name = name, Handler = command });
        }
    }
}
