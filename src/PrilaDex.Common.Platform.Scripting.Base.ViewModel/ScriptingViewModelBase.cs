/*
 * Holds the editing state of a script window and turns it into full source. The constructor fills
 * the body and usings documents from the builder's stored values. RefreshReadonlyDocument writes
 * both texts back into the builder, then rebuilds ReadonlyDocument through
 * DocumentPreparationService. An editor handed in as ReadonlyTextEditor is bound to that same
 * document, so it shows each later refresh without further calls. The property setters raise
 * PropertyChanged with the name of the property being set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.Base.Services;
using PrilaDex.Common.Platform.Scripting.CodeEditor;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Document;

namespace PrilaDex.Common.Platform.Scripting.Base.ViewModel
{
    /// <summary>
    /// The editing state of a user script: the editable body and the usings (each a document that
    /// starts from the builder's values, or its defaults), the whole generated code shown read-only,
    /// the assemblies the script may use, the last compiler errors and the last compiled script.
    /// </summary>
    public abstract class ScriptingViewModelBase<TScript> : INotifyPropertyChanged, IViewModelScriptBuilder, IDocumentViewService
        where TScript : IScript
    {
        private readonly IDocumentPreparationService _documentPreparationService = new DocumentPreparationService();
        private ObservableCollection<Assembly> _references = new ObservableCollection<Assembly>();
        private IList<IListItem> _errors;
        private TScript _compiledScript;
        private TextEditor _readonlyTextEditor;

        protected ScriptingViewModelBase(ICSharpScriptBuilder scriptBuilder)
        {
            ScriptBuilder = scriptBuilder;
            // Only null falls back to the builder's default, so a stored empty body stays empty
            // rather than being replaced.
            EditableDocument = new TextDocument(scriptBuilder.EditableBody ?? scriptBuilder.GetDefaultEditableBody());
            UsingsSectionDocument = new TextDocument(scriptBuilder.Usings ?? scriptBuilder.GetDefaultUsings());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICSharpScriptBuilder ScriptBuilder { get; }

        public TextDocument EditableDocument { get; }

        public TextDocument UsingsSectionDocument { get; }

        /// <summary>The code the compiler gets (class, usings and body), as last refreshed.</summary>
        public TextDocument ReadonlyDocument { get; } = new TextDocument();

        public ObservableCollection<Assembly> References
        {
            get => _references;
            set { _references = value; OnPropertyChanged(); }
        }

        public IList<IListItem> Errors
        {
            get => _errors;
            set { _errors = value; OnPropertyChanged(); }
        }

        public TScript CompiledScript
        {
            get => _compiledScript;
            set { _compiledScript = value; OnPropertyChanged(); }
        }

        public TextEditor ReadonlyTextEditor
        {
            get => _readonlyTextEditor;
            set
            {
                _readonlyTextEditor = value;
                // Assigning the document copies its text into the editor at once and subscribes
                // the editor to its later changes.
                if (value != null) value.Document = ReadonlyDocument;
                OnPropertyChanged();
            }
        }

        public void RefreshReadonlyDocument()
        {
            // Writing both texts back means a view model built later from the same builder starts
            // from them, since the constructor reads EditableBody and Usings.
            ScriptBuilder.EditableBody = EditableDocument.Text;
            ScriptBuilder.Usings = UsingsSectionDocument.Text;
            // The Text setter raises TextChanged only when the generated code differs, so a
            // refresh with no edits leaves the bound editor untouched.
            ReadonlyDocument.Text = _documentPreparationService.PrepareDocumentCode(ScriptBuilder, EditableDocument.Text, UsingsSectionDocument.Text);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
