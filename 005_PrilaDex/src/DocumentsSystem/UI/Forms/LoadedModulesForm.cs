/*
 * Fills a list with every module returned by GetModules, showing each module type's assembly name,
 * company name and file version, then opens the form modally. The list view sorts rows ascending
 * by the first column.
 */
using PrilaDex.UI.Forms;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Forms
{
    /// <summary>
    /// Wyświetlenie załadowanych modułów
    /// </summary>
    public partial class LoadedModulesForm : FormWithHelpCtrl
    {
       public LoadedModulesForm()
        {
            InitializeComponent();
            this.HelpProvider.SetHelpKeyword(this, "150554");

        }

       /// <summary>
       /// Wyświetla listę załadowanych modułów
       /// </summary>
       public void ShowModules()
       {
           Symfonia.Common.Defs.IModule[] modules;
           // The status that GetModules returns is passed through Verify before the modules array
           // is used.
           Symfonia.Common.Defs.SCTUtility.Verify(Symfonia.Common.Application.FModules.GetModules(out modules));

           foreach (Symfonia.Common.Defs.IModule mod in modules)
           {
               System.Reflection.Assembly assembly = mod.GetType().Assembly;
               // The version data is read from the assembly's file on disk, found through its
               // Location.
               System.Diagnostics.FileVersionInfo version = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);

               ListViewItem item = new ListViewItem(
                   new string[]
                   {
                       assembly.GetName().Name,
                       version.CompanyName,
                       version.FileVersion,
                   }
               );
               lvModules.Items.Add(item);
           }

           // The form opens only after the list is filled, and the call blocks until it closes.
           this.ShowDialog();
       }

    }
}
