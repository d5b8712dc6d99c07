using System;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>Asks the host to open the company database and log the user on; true when it did.</summary>
    public delegate bool LoginRequiredEventHandler(object sender, LoginRequiredEventArgs e);

    /// <summary>Asks the host to show and check the log-on to the common (company list) part.</summary>
    public delegate ILoginToCmnResult LoginToCmnRequiredEventHandler(object sender, LoginToCmnRequiredEventArgs e);

    /// <summary>Asks the host to show the licence registration; false when no licence was registered.</summary>
    public delegate bool RegisterLicenseEventHandler(object sender, EventArgs e);

    /// <summary>Asks the host to open the demo download page.</summary>
    public delegate string GetDemoLicenseHandler(object sender, EventArgs e);

    /// <summary>Asks the host whether the user may drop a database.</summary>
    public delegate bool CheckPermissionsToDropDBHandler(object sender, EventArgs e);

    /// <summary>Asks the host for the module that carries the permission code.</summary>
    public delegate string GetModuleWithPermissionCodeHandler(object sender, EventArgs e);
}
