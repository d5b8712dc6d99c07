using Symfonia.Common.Defs;

namespace PrilaDex.Administration.ApplicationLayer;

/// <summary>
/// Enumeration containing states of user privilege to the connected database.
/// </summary>
public enum DisconnectCompanyUserPrivilege
{
    /// <summary>
    /// Granted privilege.
    /// </summary>
    Granted,

    /// <summary>
    /// Revoked privilege.
    /// </summary>
    Revoked
}
