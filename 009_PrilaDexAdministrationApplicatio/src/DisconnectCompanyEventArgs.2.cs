using Symfonia.Common.Defs;

namespace PrilaDex.Administration.ApplicationLayer;

/// <summary>
/// Class describes an event that is passed to handlers of the
/// <see cref="DisconnectCompanyEventHandler"/> delegate.
/// </summary>
public class DisconnectCompanyEventArgs : ResultEventArgs<DisconnectCompanyResult>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DisconnectCompanyEventArgs"/> class.
    /// </summary>
    public DisconnectCompanyEventArgs()
    {
        // Starts with a default result, so handlers always receive a non-null Result they can fill
        // in or replace.
        Result = new DisconnectCompanyResult();
    }
}
