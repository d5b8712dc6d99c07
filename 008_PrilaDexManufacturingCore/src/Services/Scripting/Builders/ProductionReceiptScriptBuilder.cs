/*
 * Supplies the source fragments for a scriptable production-receipt class, following the same
 * pattern as the order builder. The using lines, the read-only body, the class name, the namespace
 * and the interface name are returned as strings. Usings and EditableBody fall back to their
 * defaults whenever the stored text is null or empty. The read-only body declares a Receipt
 * property, an InsertBreakpoint action and a constructor. The template gives each receipt hook an
 * empty implementation.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Integration.Model;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionReceiptScriptBuilder : ICSharpScriptBuilder
    {
        private string _usings;
        private string _editableBody;
        /// <summary>
        /// This list is the order builder's list without the Integration.Utils namespace.
        /// </summary>
        public string GetDefaultUsings()
        {
            return "using System;\n" +
"using PrilaDex.Manufacturing.Core.Business;\n" +
"using System.Windows.Forms;\n" +
"using PrilaDex.Manufacturing.Core.Enums;\n" +
"using System.Collections.Generic;\n" +
"using DevExpress.Xpo;\n" +
"using DevExpress.XtraBars;\n" +
"using DevExpress.XtraEditors;\n" +
"using DevExpress.XtraBars.Ribbon;\n" +
"using PrilaDex.Manufacturing.Integration.Model;";
        }

        public int Version { get; set; }

        /// <summary>
        /// Null or "" makes the getter return the defaults, so assigning an empty string restores
        /// them.
        /// </summary>
        public string Usings 
        {
            get
            {
                if (string.IsNullOrEmpty(_usings))
                {
                    return GetDefaultUsings();
                }
                else
                    return _usings;
            }
            set 
            {
                _usings = value;
            }

        }

        /// <summary>
        /// EditableBody falls back to GetDefaultEditableBody under the same null-or-empty rule.
        /// </summary>
        public string EditableBody
        {
            get
            {
                if (string.IsNullOrEmpty(_editableBody))
                {
                    return GetDefaultEditableBody();
                }
                else
                    return _editableBody;

            }
            set
            {
                _editableBody = value;
            }
        }

        /// <summary>
        /// The constructor name ProductionReceiptScript must stay equal to GetClassName, or C# will
        /// not accept it as a constructor.
        /// </summary>
        public string GetReadonlyBody()
        {
            return @"
public ProductionReceipt Receipt { get; set; }
public Action InsertBreakpoint { get; private set; }
public ProductionReceiptScript()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        /// <summary>
        /// Both the namespace and the interface name are taken from IReceiptScript.
        /// </summary>
        public string GetNamespace() => typeof(IReceiptScript).Namespace;

        public string GetInterfaces() => typeof(IReceiptScript).FullName;

        public string GetClassName() => "ProductionReceiptScript";

        /// <summary>
        /// Apart from the two form hooks, which cast to frmReceipt, every hook in this template is
        /// an empty void method, so none returns a value.
        /// </summary>
        public string GetDefaultEditableBody()
        {
            string value = @"
/// <summary>
/// PrilaDex.Manufacturing.UI.frmReceipt
/// </summary>    
public void FormLoaded(object form)
{
    var receiptForm = (PrilaDex.Manufacturing.UI.frmReceipt)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UI.frmReceipt
/// </summary>    
public void FormClosed(object form)
{
    var receiptForm = (PrilaDex.Manufacturing.UI.frmReceipt)form;
}

public void OperationAdded(ProductionReceiptOperation operation)
{

}

public void OperationDeleted(ProductionReceiptOperation productionReceiptOperation)
{

}

public void BomItemAdded(ProductionReceiptBOM item)
{

}

public void TrashAdded(ProductionReceiptTrash trashitem)
{

}

public void OrderCreated(ProductionOrder order)
{

}

public void StatusChanged(ReceiptStatus working)
{

}

public void RefreshPrices(List<ProductionReceiptBOM> productionReceiptBoMs)
{

}

public void MainItemSelected(ProductionInventoryItem item)
{

}";
            return value;
        }

    }

}
