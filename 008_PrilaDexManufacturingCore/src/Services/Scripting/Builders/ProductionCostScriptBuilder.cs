/*
 * Builds the parts from which the production-cost script class is generated: default usings, a
 * read-only constructor block, the ICostScript namespace and full name, the class name
 * ProductionCostScript, and default FormLoaded and FormClosed stubs for the UICosts form. Usings
 * and EditableBody store what the caller assigns and fall back to the defaults while the stored
 * value is null or empty. ScriptingService turns these values into compiler instructions and code.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using System;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionCostScriptBuilder : ICSharpScriptBuilder
    {
        private string _usings;
        private string _editableBody;
        public string GetDefaultUsings()
        {
            return "using System;\nusing PrilaDex.Manufacturing.Core.Business;\nusing System.Windows.Forms;" +
                "\nusing PrilaDex.Manufacturing.Core.Enums;\nusing System.Collections.Generic;" +
                "\nusing DevExpress.Xpo;\nusing DevExpress.XtraBars;\nusing DevExpress.XtraEditors;\nusing DevExpress.XtraBars.Ribbon;";
        }
        /// <summary>
        /// Passed unchanged into the compiler instructions by ScriptingService.
        /// </summary>
        public int Version { get; set; }

        public string Usings
        {
            get
            {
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
                // Null and "" both count as unset, so a cleared body is replaced by the default
                // stubs on the next read.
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
public ProductionCostScript()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        public string GetNamespace() => typeof(ICostScript).Namespace;

        public string GetInterfaces() => typeof(ICostScript).FullName;

        public string GetClassName() => "ProductionCostScript";

        public string GetDefaultEditableBody()
        {
            // Both stubs cast the object argument to UICosts; any other form type makes the cast
            // throw InvalidCastException.
            string defaultEditableBody = @" 
/// <summary>
/// PrilaDex.Manufacturing.UI.UICosts
/// </summary>    
public void FormLoaded(object form)
{
        var costForm = (PrilaDex.Manufacturing.UI.UICosts)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UI.UICosts
/// </summary>    
public void FormClosed(object form)
{
    var costForm = (PrilaDex.Manufacturing.UI.UICosts)form;
}

";
            return defaultEditableBody;
        }
    }
}
