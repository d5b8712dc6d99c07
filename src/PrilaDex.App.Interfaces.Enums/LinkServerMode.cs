using System;

namespace PrilaDex.App.Interfaces.Enums
{
    /// <summary>
    /// How the form that serves a link behaves towards its client (the "LinkServerMode" argument
    /// of a form opened for a link); the settings of a further level are shifted by six bits.
    /// </summary>
    [Flags]
    public enum LinkServerMode
    {
        None = 0,

        /// <summary>The form returns its result to the client.</summary>
        Client = 1,

        /// <summary>The client refreshes its data after the form returns.</summary>
        RefreshAfterReturn = 2,

        AllSettings = Client | RefreshAfterReturn,
    }
}
