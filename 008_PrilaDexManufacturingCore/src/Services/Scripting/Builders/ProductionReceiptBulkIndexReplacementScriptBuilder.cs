/*
 * Builds the parts from which the script class for bulk index replacement on production receipts
 * is generated. These are an extended set of default usings, a read-only constructor block, the
 * IReceiptBulkIndexReplacementScript namespace and full name, and the class name. The default
 * editable body holds form load and close stubs plus four hooks: one before and one after all
 * replacements, and one before and one after each single receipt. Usings and EditableBody return
 * the caller's value when one is stored and the defaults while it is null or empty.
 * ScriptingService reads these members to build compiler instructions and code.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using System;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionReceiptBulkIndexReplacementScriptBuilder : ICSharpScriptBuilder
    {
        private string _usings;
        private string _editableBody;

        public string GetDefaultUsings()
        {
            // Unlike the other builders, the defaults here add the Core.Models, Integration.Model
            // and Integration.Utils namespaces to the common nine directives, giving twelve in
            // all.
            return "using System;\nusing PrilaDex.Manufacturing.Core.Business;\nusing System.Windows.Forms;\n" +
                "using PrilaDex.Manufacturing.Core.Enums;\nusing PrilaDex.Manufacturing.Core.Models;\n" +
                "using System.Collections.Generic;\nusing DevExpress.Xpo;\nusing DevExpress.XtraBars;\n" +
                "using DevExpress.XtraEditors;\nusing DevExpress.XtraBars.Ribbon;\n" +
                "using PrilaDex.Manufacturing.Integration.Model;\nusing PrilaDex.Manufacturing.Integration.Utils;";
        }
        public int Version { get; set; }

        public string Usings
        {
            get
            {
                // Null or "" makes the getter produce the default directives, so a stored empty
                // value never reaches the code preparation step.
                if (string.IsNullOrEmpty(_usings))
                {
                    return GetDefaultUsings();
                }
                return _usings;
            }
            set { _usings = value; }
        }

        public string EditableBody
        {
            get
            {
                // A cleared body falls back to the default hook stubs listed in
                // GetDefaultEditableBody.
                if (string.IsNullOrEmpty(_editableBody))
                {
                    return GetDefaultEditableBody();
                }
                return _editableBody;
            }
            set { _editableBody = value; }
        }

        public string GetReadonlyBody()
        {
            return @"
public Action InsertBreakpoint { get; private set; }
public ProductionReceiptBulkIndexReplacementScript()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        public string GetNamespace() => typeof(IReceiptBulkIndexReplacementScript).Namespace;

        public string GetInterfaces() => typeof(IReceiptBulkIndexReplacementScript).FullName;

        public string GetClassName() => "ProductionReceiptBulkIndexReplacementScript";

        public string GetDefaultEditableBody()
        {
            // The two bool hooks return true and the two void hooks do nothing. The List<>
            // parameters rely on System.Collections.Generic being among the usings, so a custom
            // Usings without it would leave this default body uncompilable. Both form stubs cast
            // their argument to frmReceiptBulkIndexReplacement, which throws InvalidCastException
            // for any other form.
            string defaultEditableBody = @"
/// <summary>
/// PrilaDex.Manufacturing.UI.frmReceiptBulkIndexReplacement
/// </summary>    
public void FormLoaded(object form)
{
    var orderForm = (PrilaDex.Manufacturing.UI.frmReceiptBulkIndexReplacement)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UI.frmReceiptBulkIndexReplacement
/// </summary>    
public void FormClosed(object form)
{
    var orderForm = (PrilaDex.Manufacturing.UI.frmReceiptBulkIndexReplacement)form;
}

/// <summary>
/// Przed rozpoczęciem mechanizmu zamiany kolejno dla każdej z kart technologicznych
/// </summary>
public bool BeforeIndexReplacement(ProductionReceiptToReplaceDetails receiptToReplaceDetails)
{
    return true;
}

/// <summary>
/// Po sukcesywnym zakończeniu mechanizmu zamiany kolejno dla każdej z kart technologicznych
/// </summary>
public void AfterSuccessfulIndexReplacement(ProductionReceiptToReplaceDetails receiptToReplaceDetails)
{
    
}

/// <summary>
/// Przed rozpoczęciem mechanizmu zamiany
/// </summary>
public bool BeforeAllIndexesReplacement(List<ProductionReceiptToReplaceDetails> receiptsDetailsToReplaceList)
{
    return true;
}

/// <summary>
/// Przed zakończeniu mechanizmu zamiany
/// </summary>
public void AfterAllIndexesReplacement(List<ProductionReceiptToReplaceDetails> receiptsDetailsToReplaceList)
{
    
}";
            return defaultEditableBody;
        }
    }
}
