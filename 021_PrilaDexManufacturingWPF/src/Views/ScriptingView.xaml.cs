/*
 * Code-behind for a C# scripting window. The constructor shows a wait splash if none is already
 * visible and assigns the DataContext before InitializeComponent, so OnInitialized can inspect it.
 * OnInitialized then wires C# highlighting, a completion engine shared by the code and usings
 * editors, the read-only editor handed to the view model, and an error-line background renderer,
 * each only when the DataContext implements the matching interface. Choosing the read-only tab
 * refreshes that document and runs the error check, choosing the context tab expands a property
 * grid category, and closing asks the view model whether the window may close.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.XtraSplashScreen;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.Base.Utils;
using PrilaDex.Common.Platform.Scripting.CodeEditor;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Highlighting;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Rendering;
using PrilaDex.Common.Platform.Scripting.CodeIntellisense;

namespace PrilaDex.Manufacturing.WPF.Views
{
    public partial class ScriptingView
    {
        public ScriptingView([JetBrains.Annotations.NotNull] object dataContext)
        {
            // Avoids showing a second wait form when one is already on screen.
            if (SplashScreenManager.Default == null || !SplashScreenManager.Default.IsSplashFormVisible)
            {
                SplashScreenManager.ShowForm(typeof(Core.UIWaitForm), true, true);
                SplashScreenManager.Default.SetWaitFormCaption("Proszę czekać...");
                SplashScreenManager.Default.SetWaitFormDescription(
                    "Uruchamianie Modułu\nCSharpScripting");
            }

            DataContext = dataContext;

            InitializeComponent();

            // Closes any visible splash once the view is built, including one that was already
            // showing before this constructor ran.
            if (SplashScreenManager.Default.IsSplashFormVisible)
            {
                SplashScreenManager.CloseForm(false);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            CodeTextEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("C#");

            if (DataContext is IViewModelScriptBuilder viewModelScriptBuilder)
            {
                // The usings text is read through a delegate, so completion always sees what the
                // usings editor holds at the moment it runs; the reference list is copied once
                // here.
                var completion = new CSharpCompletion(viewModelScriptBuilder.ScriptBuilder,
                    () => UsingsTextEditor.Text, viewModelScriptBuilder.References.ToList());

                // Both editors share one completion instance, and therefore the same script
                // builder and references.
                CodeTextEditor.Completion = completion;
                UsingsTextEditor.Completion = completion;
            }

            if (DataContext is IDocumentViewService scriptingVm)
            {
                scriptingVm.ReadonlyTextEditor = ReadonlyTextEditor;
            }

            if (DataContext is IViewModelErrorService errorService)
            {
                var errorLineBackgroundRenderer = 
                    new HighlightErrorLineBackgroundRenderer(ReadonlyTextEditor, errorService);

                // Adding the renderer to the text view makes the read-only editor paint the lines
                // the error service reports.
                ReadonlyTextEditor.TextArea.TextView.BackgroundRenderers.Add(errorLineBackgroundRenderer);
            }
        }

        private async void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (DataContext is IDocumentViewService scriptingVm)
                {
                    // Only the first newly added item is compared, so the check applies to the tab
                    // that just became selected.
                    if (e.AddedItems.Count > 0 && Equals(e.AddedItems[0], ReadonlyTab))
                    {
                        // The document is refreshed before errors are checked, so the check runs
                        // against current text.
                        scriptingVm.RefreshReadonlyDocument();

                        if (DataContext is IViewModelErrorService errorService)
                        {
                            await errorService.CheckErrorsCommand.ExecuteAsync().ConfigureAwait(false);
                        }
                    }

                    else if (e.AddedItems.Count > 0 && Equals(e.AddedItems[0], ContextTab))
                    {
                        PropertyGridControl.Expand("<Misc>");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private async void ScriptingView_OnClosing(object sender, CancelEventArgs e)
        {
            if (DataContext is IViewModelCloser viewModelCloser)
            {
                // The view model decides; a false answer cancels the close.
                if (!await viewModelCloser.WindowClosing()) e.Cancel = true;
            }
        }
    }
}
