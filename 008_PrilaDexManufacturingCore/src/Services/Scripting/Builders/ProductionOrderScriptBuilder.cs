/*
 * Supplies the C# source fragments for a scriptable production-order class through
 * ICSharpScriptBuilder. These are the using lines, a fixed read-only body, and an editable body of
 * hook methods. The class name and the interface's namespace and full name are returned alongside.
 * Usings and EditableBody keep whatever was assigned and fall back to the built-in defaults
 * whenever the stored text is null or empty. The read-only body declares an Order property, an
 * InsertBreakpoint action and a constructor. The editable template gives each order hook a default
 * implementation.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Integration.Model;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionOrderScriptBuilder : ICSharpScriptBuilder
    {
        /// <summary>
        /// Both fields are null until assigned; the getters below treat null and empty the same
        /// way.
        /// </summary>
        private string _usings;
        private string _editableBody;
        /// <summary>
        /// The lines are joined with \n and the last one has no trailing newline.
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
"using PrilaDex.Manufacturing.Integration.Model;\n" +
"using PrilaDex.Manufacturing.Integration.Utils;";
        }

        public int Version { get; set; }

        /// <summary>
        /// The getter returns GetDefaultUsings whenever the stored text is null or empty, so
        /// assigning "" brings the defaults back instead of clearing them. The default string is
        /// built again on each read, not cached.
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
        /// The same fallback rule applies here: null or "" makes the getter return
        /// GetDefaultEditableBody.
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
        /// The constructor is named ProductionOrderScript, the same text GetClassName returns. C#
        /// accepts it as a constructor only when the two names match, so renaming one requires
        /// renaming the other. InsertBreakpoint is bound to Debugger.Break, so script code can call
        /// InsertBreakpoint() to stop in an attached debugger.
        /// </summary>
        public string GetReadonlyBody()
        {
            return @"
public ProductionOrder Order { get; set; }
public Action InsertBreakpoint { get; private set; }
public ProductionOrderScript()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        /// <summary>
        /// Both the namespace and the interface name come from IOrderScript through typeof, so they
        /// follow that interface if it moves or is renamed.
        /// </summary>
        public string GetNamespace() => typeof(IOrderScript).Namespace;

        public string GetInterfaces() => typeof(IOrderScript).FullName;

        public string GetClassName() => "ProductionOrderScript";

        /// <summary>
        /// In the template, the form hooks cast their object argument to frmOrder. Each bool hook
        /// returns true. The After, Added and Deleted hooks are empty. The correction hook takes
        /// isBufor by ref, so a script can change that flag for the caller.
        /// </summary>
        public string GetDefaultEditableBody()
        {
            string value = @"
/// <summary>
/// PrilaDex.Manufacturing.UI.frmOrder
/// </summary>    
public void FormLoaded(object form)
{
        var orderForm = (PrilaDex.Manufacturing.UI.frmOrder)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UI.frmOrder
/// </summary>    
public void FormClosed(object form)
{
    var orderForm = (PrilaDex.Manufacturing.UI.frmOrder)form;
}

/// <summary>
/// Przed zamknięciem zlecenia
/// </summary>
public bool BeforeClosedOrder(ProductionOrder productionOrder)
{
    return true;
}

/// <summary>
/// Przed wystawieniem korekty podczas zamykania zlecenia. Jeśli zwrócona wartość 'false' wystawianie danej korekty zostanie pominięte.
/// </summary>
public bool BeforeGeneratingCorrectionDocumentOnClosingOrder(ProductionOrder productionOrder, ProductionInventoryDoc incomeDocumentToCorrect, InventoryDocument incomeDocumentCorrection, ref bool isBufor)
{
    return true;
}

/// <summary>
/// Po zamknięciu zlecenia
/// </summary>
public bool AfterClosedOrder(ProductionOrder productionOrder)
{
    return true;
}

/// <summary>
/// Dokument wydania
/// </summary>
public bool BeforeIssueDocumentCreation()
{
    return true;
}

public void AfterIssueDocumentCreation(List<HMDocResultInfo> documents)
{

}

/// <summary>
/// Dokument korekty wydania
/// </summary>
public bool BeforeIssueCorrectionDocumentCreation()
{
    return true;
}


public void AfterIssueCorrectionDocumentCreation(List<HMDocResultInfo> documents)
{

}

/// <summary>
/// Wykonaj zwroty
/// </summary>
public bool BeforeMakingReturns()
{
    return true;
}


public void AfterMakingReturns(List<HMDocResultInfo> documents)
{

}

/// <summary>
/// Dokument przyjęcia
/// </summary>
public bool BeforeIncomeDocumentCreation()
{
    return true;
}

public void AfterIncomeDocumentCreation(HMDocResultInfo document)
{

}

/// <summary>
/// Zmiana nazwy dostawy dokumentu przyjęcia
/// </summary>
public void ChangeDeliveryNames(ref string deliveryName, ref DocumentNumberInfo documentNumberInfo)
{

}

/// <summary>
/// Dokument korekty przyjęcia
/// </summary>
public bool BeforeIncomeCorrectionDocumentCreation()
{
    return true;
}

public void AfterIncomeCorrectionDocumentCreation(HMDocResultInfo document)
{

}

/// <summary>
/// Dokument przyjęcia odpadu
/// </summary>
public bool BeforeIncomeTrashDocumentCreation()
{
    return true;
}

public void AfterIncomeTrashDocumentCreation(List<HMDocResultInfo> documents)
{

}

public void BomItemAdded(ProductionOrderBOM orderBomItem)
{

}

public void BomItemDeleted(ProductionOrderBOM orderBomItem)
{

}

public void WorkCardAdded(ProductionOrderJob job)
{

}

public void WorkCardDeleted(ProductionOrderJob job)
{

}

public void TrashAdded(ProductionOrderTrash productionOrderTrash)
{

}

public void TrashDeleted(ProductionOrderTrash productionOrderTrash)
{

}
public void CostAdded(ProductionOrderCost cost)
{

}

public void CostDeleted(ProductionOrderCost cost)
{

}";
            return value;
        }

    }

}
