using System.Configuration;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Joins a view to its page of the online help: F1 in the view opens the page of its help id at
    /// the address of the "HelpOnlineUrl" setting (the id takes the place of {0}).
    /// </summary>
    public class HelpOnline : IHelpOnline
    {
        public void SetHelpID(UserControl control, long helpId)
        {
            if (control == null)
                return;
            control.KeyDown += (s, e) =>
            {
                var url = ConfigurationManager.AppSettings["HelpOnlineUrl"];
                if (e.Key != Key.F1 || string.IsNullOrEmpty(url))
                    return;
                Process.Start(string.Format(url, helpId));
                e.Handled = true;
            };
        }
    }
}
