/*
 * Supplies the source fragments for a scriptable production-worker class through
 * ICSharpScriptBuilder. The using lines, the read-only body, the class name, the namespace and the
 * interface name come back as strings. Usings and EditableBody fall back to the defaults whenever
 * the stored text is null or empty. The read-only body exposes both a GetWorkers delegate and a
 * Workers list, besides InsertBreakpoint and the constructor. The template adds form hooks and
 * hooks for workers being added and removed.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionWorkerScriptBuilder : ICSharpScriptBuilder
    {
        private string _usings;
        private string _editableBody;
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
"using DevExpress.XtraBars.Ribbon;";
        }

        /// <summary>
        /// Version is a plain stored number; nothing in this class reads it.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Assigning null or "" makes the getter return GetDefaultUsings again.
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
        /// Assigning null or "" makes the getter return GetDefaultEditableBody again.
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
        /// GetWorkers and Workers are auto-properties with public setters and no initializer, so
        /// both are null in the generated class until something assigns them.
        /// </summary>
        public string GetReadonlyBody()
        {
            return @"
public Func<IEnumerable<ProductionWorker>> GetWorkers { get; set; }
public List<ProductionWorker> Workers { get; set; }
public Action InsertBreakpoint { get; private set; }
public ProductionWorkerScript()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        /// <summary>
        /// Both the namespace and the interface name are taken from IWorkerScript.
        /// </summary>
        public string GetNamespace() => typeof(IWorkerScript).Namespace;

        public string GetInterfaces() => typeof(IWorkerScript).FullName;

        public string GetClassName() => "ProductionWorkerScript";

        /// <summary>
        /// The form hooks cast their argument to UIWorkers, and WorkerAdded and WorkerRemoved are
        /// empty.
        /// </summary>
        public string GetDefaultEditableBody()
        {
            string value = @"
/// <summary>
/// PrilaDex.Manufacturing.UI.UIWorkers
/// </summary>    
public void FormLoaded(object form)
{
        var workersForm = (PrilaDex.Manufacturing.UI.UIWorkers)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UI.UIWorkers
/// </summary>    
public void FormClosed(object form)
{
    var workerForms = (PrilaDex.Manufacturing.UI.UIWorkers)form;
}

public void WorkerAdded(ProductionWorker worker)
{

}
public void WorkerRemoved(ProductionWorker worker)
{

}";
            return value;
        }
    }

}
