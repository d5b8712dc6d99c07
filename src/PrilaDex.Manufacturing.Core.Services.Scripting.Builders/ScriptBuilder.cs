using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using System;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    /// <summary>
    /// Template parts of a form's user script, as 008's builders write them one by one: the script class
    /// implements the form's script interface, its constructor carries the class name, and the default body
    /// holds the form handlers that cast the form argument to the form's type.
    /// </summary>
    public abstract class ScriptBuilder : ICSharpScriptBuilder
    {
        private readonly Type _scriptInterface;
        private readonly string _className;
        private readonly string _formType;
        private string _usings;
        private string _editableBody;

        protected ScriptBuilder(Type scriptInterface, string className, string formType)
        {
            _scriptInterface = scriptInterface;
            _className = className;
            _formType = formType;
        }

        public virtual string GetDefaultUsings()
        {
            return "using System;\nusing PrilaDex.Manufacturing.Core.Business;\nusing System.Windows.Forms;" +
                "\nusing PrilaDex.Manufacturing.Core.Enums;\nusing System.Collections.Generic;" +
                "\nusing DevExpress.Xpo;\nusing DevExpress.XtraBars;\nusing DevExpress.XtraEditors;\nusing DevExpress.XtraBars.Ribbon;";
        }

        public int Version { get; set; }

        public string Usings
        {
            get { return string.IsNullOrEmpty(_usings) ? GetDefaultUsings() : _usings; }
            set { _usings = value; }
        }

        public string EditableBody
        {
            get { return string.IsNullOrEmpty(_editableBody) ? GetDefaultEditableBody() : _editableBody; }
            set { _editableBody = value; }
        }

        public string GetReadonlyBody()
        {
            return @"
public Action InsertBreakpoint { get; private set; }
public " + _className + @"()
{
    InsertBreakpoint = new Action(System.Diagnostics.Debugger.Break);
}";
        }

        public string GetNamespace() => _scriptInterface.Namespace;

        public string GetInterfaces() => _scriptInterface.FullName;

        public string GetClassName() => _className;

        public virtual string GetDefaultEditableBody()
        {
            return @" 
/// <summary>
/// " + _formType + @"
/// </summary>    
public void FormLoaded(object form)
{
        var scriptForm = (" + _formType + @")form;
}

/// <summary>
/// " + _formType + @"
/// </summary>    
public void FormClosed(object form)
{
    var scriptForm = (" + _formType + @")form;
}
";
        }
    }
}
