/*
 * Result type for a company disconnection, built with a resource message passed to the
 * AbstractResult base.
 */
using Symfonia.Common.Defs;
using PrilaDex.Administration.BusinessLayer.Resources;

namespace PrilaDex.Administration.ApplicationLayer;

/// <summary>
/// Result of company disconnecting.
/// </summary>
public class DisconnectCompanyResult : AbstractResult
{
    public DisconnectCompanyResult()
        : base(SCADResources.MSG_DisconnectCompanyResult)
    {
    }

}
