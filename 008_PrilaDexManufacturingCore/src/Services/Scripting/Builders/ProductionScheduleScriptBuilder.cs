/*
 * Supplies the source fragments for a scriptable production-schedule class through
 * ICSharpScriptBuilder. The using lines, the read-only body, the class name, the namespace and the
 * interface name come back as strings. Usings and EditableBody return their defaults whenever the
 * stored text is null or empty. The read-only body declares a Schedule property, an
 * InsertBreakpoint action and a constructor. The template holds only a load hook and a close hook
 * for the form.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Scripting;
using System;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionScheduleScriptBuilder : ICSharpScriptBuilder
    {
        private string _usings;
        private string _editableBody;
        /// <summary>
        /// Unlike the order and receipt lists, this one contains no
        /// PrilaDex.Manufacturing.Integration namespace.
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
"using DevExpress.XtraBars.Ribbon;";
        }

        public int Version { get; set; }

        /// <summary>
        /// Null or "" makes the getter return GetDefaultUsings.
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
        /// Null or "" makes the getter return GetDefaultEditableBody.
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
        /// The constructor name ProductionScheduleScript must match GetClassName.
        /// </summary>
        public string GetReadonlyBody()
        {
            return @"
public ProductionSchedule Schedule { get; set; }
public Action InsertBreakpoint { get; private set; }
public ProductionScheduleScript()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        public string GetNamespace() => typeof(IScheduleScript).Namespace;

        public string GetInterfaces() => typeof(IScheduleScript).FullName;

        public string GetClassName() => "ProductionScheduleScript";


        /// <summary>
        /// The template starts with a single space, followed by the verbatim text, which opens with
        /// a line break. It ends with a blank line after the FormClosed method, and both hooks cast
        /// their argument to UIScheduler.
        /// </summary>
        public string GetDefaultEditableBody()
        {
            string value = " "+@"
/// <summary>
/// PrilaDex.Manufacturing.UI.UIScheduler
/// </summary>    
public void FormLoaded(object form)
{
        var scheduleForm = (PrilaDex.Manufacturing.UI.UIScheduler)form;
}

/// <summary>
/// PrilaDex.Manufacturing.UI.UIScheduler
/// </summary>    
public void FormClosed(object form)
{
    var scheduleForm = (PrilaDex.Manufacturing.UI.UIScheduler)form;
}

";
            return value;
        }
    }

}
