/*
 * Handles the status bar's change-user action by calling LoginUtilities.ChangeUser. Its result and
 * any exception go into one CResult, and an error is shown only when that result failed.
 */
using PrilaDex.DocumentsSystem.UI.Forms;
using PrilaDex.ElectronicTaxDeclarations.Definitions;
using PrilaDex.Reports;
using PrilaDex.UI;
using Symfonia.Common;
using Symfonia.Common.Defs;
using System;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Tools
{
    public class UIStatusBarChangeManagerPlugin : IStatusBarChangeManagerPlugin
    {
        public void ChangeUser()
        {
            var result = new CResult("UIStatusBarChangeManagerPlugin.ChangeUser");

            try
            {
                result.Add(LoginUtilities.ChangeUser());
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            if (result.Error) Messenger.ShowError(result);
        }
    }
}
