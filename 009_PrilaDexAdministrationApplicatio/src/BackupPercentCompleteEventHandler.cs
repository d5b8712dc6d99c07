using System;
using Microsoft.SqlServer.Management.Smo;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Type of method that is used to handle backup progress notifications.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Backup progress event arguments.</param>
    public delegate void BackupPercentCompleteEventHandler(
        object sender,
        PercentCompleteEventArgs e);
}
