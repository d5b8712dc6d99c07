/*
 * Flat counterpart that holds Status as a string and SelectedRows as an integer, with LocalProps
 * naming both properties in declaration order and exposed through Props.
 */
#region Using Directives

using PrilaDex.Common.Metadata.API.Services;

#endregion

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
public class ElementActivityChangerLight : LightDataRow
{
/// <summary>
///  Status
/// </summary>
public System.String Status { get; set; }
/// <summary>
///  SelectedRows
/// </summary>
public System.Int32 SelectedRows { get; set; }

protected static readonly string[] LocalProps = new string[] {
@"Status",@"SelectedRows"};

public static string[] Props
{
    get
    {
        return LocalProps;
    }
}
}
}
