/*
 * Lets the user edit a script (an editable body plus a usings section and a debug flag), check it
 * for compile errors, save it to the database or reset it to its defaults. The constructor loads
 * any stored script into the two documents and takes a snapshot of their text and the flag.
 * WindowClosing compares against that snapshot to detect unsaved changes, and Reset and a
 * successful Save refresh it. Save and CheckErrors both compile through ScriptingService and lock
 * on that object, so the two compiles never overlap.
 */
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services.Scripting;
using PrilaDex.Manufacturing.WPF.Utils.Scripting.Interfaces;
using Symfonia.MF.Reports.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrilaDex.Reports.Common.AsyncCommand;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using Prism.Ioc;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Document;
using PrilaDex.Common.Platform.Scripting.Base.ViewModel;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;
using PrilaDex.Common.Platform.Scripting.Compiler.Instructions;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.References;
using PrilaDex.Common.Platform.Scripting.Compiler.CompilerExtensions;

namespace PrilaDex.Manufacturing.WPF.ViewModel
{
    public class ScriptingViewModel<TScript> : ScriptingViewModelBase<TScript>, IViewModelCloser, IViewModelErrorService, IPropertyGridContext where TScript : IScript
    {
        /// <summary>
        /// Snapshot used for change detection: body text, then usings text, then the flag as text,
        /// joined together; for example body "x", usings "y" and debug off give "xyFalse".
        /// </summary>
        private string _initialState;
        private bool _isDebugMode;
        private object _context;

        public ScriptingViewModel(ICSharpScriptBuilder scriptProvider) : base(scriptProvider)
        {
            {
                ScriptingService = Globals.BISession.ServiceContainer.Container.Resolve<ScriptingService>();
                IScriptingReferencesService scriptingReferencesService =
                            Globals.BISession.ServiceContainer.Container.Resolve<IScriptingReferencesService>();

                // References are filled on a background task, so the constructor does not wait for
                // the assembly list to be read.
                Task.Factory.StartNew(() => { References = scriptingReferencesService.GetAssemblies().ToObservableCollection(); });
                // Both commands run their compile on a thread-pool thread, so the dialogs they
                // show must go through the editor's dispatcher.
                CheckErrorsCommand = new AwaitableCommand(async x => await Task.Run(() => CheckErrors()));
                SaveCommand = new AwaitableCommand(() => Task.Run(() => Save()));
            }
            ResetCommand = new AwaitableCommand(Reset);

            // When no script is stored, the documents keep their current text and the debug flag
            // stays false.
            Script script = ScriptingService.GetDatabaseScriptObject<TScript>();

            if (script != null)
            {
                EditableDocument.Text = script.GetStringFromBytes(script.EditableBody);
                UsingsSectionDocument.Text = script.GetStringFromBytes(script.Usings);
                IsDebugMode = script.DebugMode;
            }
            // Taken after loading, so a freshly opened window counts as unchanged.
            _initialState = EditableDocument.Text + UsingsSectionDocument.Text + IsDebugMode.ToString();
            UnloadedCommand = new AwaitableCommand(WindowClosing);
        }

        /// <summary>
        /// Reset acts only on a Yes answer. It restores the builder's default body and usings,
        /// clears debug mode, deletes any stored script and commits, then retakes the snapshot so
        /// the reset state is not reported as a change on close.
        /// </summary>
        private Task Reset(object arg)
        {
            if (DXMessageBox.Show("Czy napewno chcesz przywrócić scripting do ustawień fabrycznych?", "",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                EditableDocument.Text = ScriptBuilder.GetDefaultEditableBody();
                UsingsSectionDocument.Text = ScriptBuilder.GetDefaultUsings();
                IsDebugMode = false;
                Script script = ScriptingService.GetDatabaseScriptObject<TScript>();
                if (script != null)
                {
                    script.Delete();
                    script.Session.CommitTransaction();
                }
                _initialState = EditableDocument.Text + UsingsSectionDocument.Text + IsDebugMode.ToString();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns whether closing may go ahead. Unchanged text gives true. Otherwise Yes returns
        /// the result of Save, No returns true and discards the edits, and Cancel returns false.
        /// </summary>
        public Task<bool> WindowClosing()
        {
            if (_initialState != EditableDocument.Text + UsingsSectionDocument.Text + IsDebugMode.ToString())
            {
                MessageBoxResult messageBoxResult = DXMessageBox.Show("Wykryto zmiany. Czy chcesz zapisać skrypt?", "", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (messageBoxResult == MessageBoxResult.Yes)
                    return Task.FromResult(Save());
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return Task.FromResult(false);
                }
            }
            return Task.FromResult(true);
        }

        public AwaitableCommand UnloadedCommand { get; set; }

        public bool IsDebugMode
        {
            get { return _isDebugMode; }
            set { _isDebugMode = value; OnPropertyChanged("IsDebugMode"); }
        }

        public ICommand CheckErrorsCommand { get; set; }

        /// <summary>
        /// Copies both documents into the builder and compiles them. If there are no errors, it
        /// creates the script object and then inserts a new database row or updates the existing
        /// one. It returns false when compilation fails or when nothing differs from the stored
        /// copy.
        /// </summary>
        private bool Save()
        {
            try
            {
                lock (ScriptingService)
                {
                    ScriptBuilder.EditableBody = EditableDocument.Text;
                    ScriptBuilder.Usings = UsingsSectionDocument.Text;
                    ICompilerInstructions instructions = new CompilerInstructions();

                    // In debug mode a debugger is launched if none is attached, and the compiler
                    // is told to build for debugging.
                    if (IsDebugMode)
                    {
                        if (!Debugger.IsAttached)
                        {
                            Debugger.Launch();
                        }

                        instructions.DebugMode = true;
                    }

                    // The instructions are passed by reference, so the instance used below to
                    // create the object is whatever the compile leaves there.
                    Assembly assembly = ScriptingService.CompileDocument(EditableDocument, out var errors, ref instructions, ScriptBuilder);

                    Errors = errors;

                    // A null error list marks a successful compile.
                    if (Errors == null)
                    {

                        CompiledScript = assembly.CreateObject<TScript>(instructions);

                        Script script = ScriptingService.GetDatabaseScriptObject<TScript>();
                        if (script == null)
                        {
                            // With no stored row yet, a new script is added using the builder's
                            // current body and usings.
                            ScriptingService.AddScriptToDatabase<TScript>(ScriptBuilder, IsDebugMode);
                        }
                        else
                        {
                            // When the stored body, usings and flag match the editor exactly, the
                            // user is told there is nothing to save and false is returned. The
                            // snapshot already matches in this case.
                            if (script.GetStringFromBytes(script.EditableBody) + script.GetStringFromBytes(script.Usings) + script.DebugMode.ToString() == EditableDocument.Text + UsingsSectionDocument.Text + IsDebugMode.ToString())
                            {
                                ReadonlyTextEditor.Dispatcher?.Invoke(() => DXMessageBox.Show("Nie wykryto zmiany do zapisu.", "", MessageBoxButton.OK, MessageBoxImage.Hand));
                                return false;
                            }
                            else
                            {
                                // Each update raises the stored version by one and records the
                                // time and the current user before committing.
                                script.Version = ++script.Version;
                                script.EditableBody = script.GetBytesFromString(EditableDocument.Text);
                                script.Usings = script.GetBytesFromString(UsingsSectionDocument.Text);
                                script.LastModificationDate = DateTime.Now;
                                script.ModificatedBy = Globals.BISession.UserInfo.CurrentUserData.UserName;
                                script.DebugMode = IsDebugMode;
                                script.Session.Save(script);
                                script.Session.CommitTransaction();
                            }
                        }
                        // Retaken only after a compile succeeds and the row is inserted or
                        // updated.
                        _initialState = EditableDocument.Text + UsingsSectionDocument.Text + IsDebugMode.ToString();
                    }
                    else
                    {
                        // Reports only the first compile error, with its line and text. The
                        // dispatcher call is needed because Save usually runs off the UI thread.
                        ReadonlyTextEditor.Dispatcher?.Invoke(() => DXMessageBox.Show("Wystąpił błąd przy kompilacji skryptu zlecenia. \n" +
                            $"Linia: {errors.FirstOrDefault()?.Line} \n" +
                            "Opis: " + errors.FirstOrDefault()?.ErrorText, "", MessageBoxButton.OK, MessageBoxImage.Hand));
                        // A failed compile clears the previously compiled script.
                        CompiledScript = default(TScript);
                        return false;
                    }
                    ReadonlyTextEditor.Dispatcher?.Invoke(() => DXMessageBox.Show("Skrypt zapisany pomyślnie", "", MessageBoxButton.OK, MessageBoxImage.Asterisk));
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        public IScriptingService ScriptingService { get; }
        /// <summary>
        /// TryEnter makes an error check return at once, without compiling, while a save or another
        /// check holds the lock. Only the usings are copied into the builder, and the body is
        /// passed as the document itself.
        /// </summary>
        private Task CheckErrors()
        {
            if (Monitor.TryEnter(ScriptingService))
            {

                try
                {
                    ICompilerInstructions instructions = new CompilerInstructions();
                    ScriptBuilder.Usings = UsingsSectionDocument.Text;
                    ScriptingService.CompileDocument(EditableDocument, out var errors, ref instructions, ScriptBuilder);

                    Errors = errors;

                    ReadonlyTextEditor.Dispatcher?.Invoke(() =>
                    {
                        if (Errors == null)
                        {
                            DocumentLine line = ReadonlyTextEditor.Document.GetLineByNumber(1);
                            ReadonlyTextEditor.TextArea.TextView.Redraw(line, DispatcherPriority.Normal);
                        }
                        else
                            foreach (var error in Errors)
                            {
                                DocumentLine line = ReadonlyTextEditor.Document.GetLineByNumber(error.Line);
                                ReadonlyTextEditor.TextArea.TextView.Redraw(line, DispatcherPriority.Normal);
                            }
                    });
                }
                finally
                {
                    // Releases the lock even if compiling or redrawing throws.
                    Monitor.Exit(ScriptingService);
                }
            }
            return Task.CompletedTask;
        }

        public ICommand SaveCommand { get; }
        public ICommand ResetCommand { get; }
        /// <summary>
        /// Setting the context raises a change notification so bound views refresh.
        /// </summary>
        public object Context { get => _context; set { _context = value; OnPropertyChanged("Context"); } }
        /// <summary>
        /// The interface's error list reads and writes the same Errors property that compiles fill.
        /// </summary>
        IList<IListItem> IViewModelErrorService.Errors { get => Errors; set => Errors = value; }
    }
}
