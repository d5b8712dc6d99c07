using System;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Type of method that is used to handle company disconnecting.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Company disconnecting event arguments.</param>
    public delegate DisconnectCompanyResult DisconnectCompanyEventHandler(
        object sender,
        DisconnectCompanyEventArgs e);
}
