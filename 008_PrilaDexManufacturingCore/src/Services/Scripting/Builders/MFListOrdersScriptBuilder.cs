/*
 * Builds the parts from which the orders-list script class is generated. These are the default
 * using directives, a fixed read-only constructor block, the namespace and full interface name
 * taken from IListOrdersScript, the class name, and a default editable body with form and order
 * hooks. Usings and EditableBody keep whatever the caller assigns but return the defaults while
 * the stored value is null or empty. ScriptingService reads GetClassName, GetNamespace, Version,
 * Usings and EditableBody to fill compiler instructions and prepare code.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using System;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class MFListOrdersScriptBuilder : ICSharpScriptBuilder
    {
        private string _usings;
        private string _editableBody;
        public string GetDefaultUsings()
        {
            // The directives are separated by \n and returned as one string, which Usings hands
            // out whenever no custom value is stored.
            return "using System;\nusing PrilaDex.Manufacturing.Core.Business;\nusing System.Windows.Forms;\nusing PrilaDex.Manufacturing.Core.Enums;" +
                "\nusing System.Collections.Generic;\nusing DevExpress.Xpo;\nusing DevExpress.XtraBars;\n" +
                "using DevExpress.XtraEditors;\nusing DevExpress.XtraBars.Ribbon;";
        }
        /// <summary>
        /// ScriptingService copies this value unchanged into the compiler instructions.
        /// </summary>
        public int Version { get; set; }

        public string Usings
        {
            get
            {
                // An empty string counts as unset, so assigning "" brings back the default
                // directives rather than clearing them.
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
            // The constructor in this text is named like GetClassName's result; C# requires a
            // constructor to carry its class name.
            return @"
public Action InsertBreakpoint { get; private set; }
public MFListOrdersScriptBuilder()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        public string GetNamespace() => typeof(IListOrdersScript).Namespace;

        public string GetInterfaces() => typeof(IListOrdersScript).FullName;

        public string GetClassName() => "MFListOrdersScriptBuilder";

        public string GetDefaultEditableBody()
        {
            // Each form stub casts its object argument to OrdersList, so passing any other form
            // type makes that cast throw InvalidCastException.
            string defaultEditableBody = @" 
/// <summary>
/// PrilaDex.Manufacturing.UIMFList.OrdersList
/// </summary>    
public void FormLoaded(object form)
{
        var ordersForm = (PrilaDex.Manufacturing.UIMFList.OrdersList)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UIMFList.OrdersList
/// </summary>    
public void FormClosed(object form)
{
    var ordersForm = (PrilaDex.Manufacturing.UIMFList.OrdersList)form;
}
   
public void OrderCreated(ProductionOrder order)
{

}
";
            return defaultEditableBody;
        }
    }
}
