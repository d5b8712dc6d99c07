/*
 * Flat counterpart that holds SupervisorId and SelectedRows as plain integers, with LocalProps
 * listing those two names in declaration order for callers reading Props.
 */
#region Using Directives

using PrilaDex.Common.Metadata.API.Services;

#endregion

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
public class ContactPersonSupervisorSelectorLight : LightDataRow
{
/// <summary>
///  SupervisorId
/// </summary>
public System.Int32 SupervisorId { get; set; }
/// <summary>
///  SelectedRows
/// </summary>
public System.Int32 SelectedRows { get; set; }

protected static readonly string[] LocalProps = new string[] {
@"SupervisorId",@"SelectedRows"};

public static string[] Props
{
    get
    {
        return LocalProps;
    }
}
}
}
