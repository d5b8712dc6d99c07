#region Using Directives

using PrilaDex.Common.Metadata.API.Services;

#endregion

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
/// <summary>
/// Flat row form of ContractorContactPerson. Tags and DocumentTypes are plain strings here, even
/// though the full type holds them as dictionary wrappers.
/// </summary>
public class ContractorContactPersonLight : LightDataRow
{
/// <summary>
///  Id
/// </summary>
public System.Int32 Id { get; set; }
/// <summary>
///  FirstName
/// </summary>
public System.String FirstName { get; set; }
/// <summary>
///  SurName
/// </summary>
public System.String SurName { get; set; }
/// <summary>
///  Role
/// </summary>
public System.String Role { get; set; }
/// <summary>
///  Phone
/// </summary>
public System.String Phone { get; set; }
/// <summary>
///  Email
/// </summary>
public System.String Email { get; set; }
/// <summary>
///  Tags
/// </summary>
public System.String Tags { get; set; }
/// <summary>
///  DocumentTypes
/// </summary>
public System.String DocumentTypes { get; set; }
/// <summary>
///  IsActive
/// </summary>
public System.Boolean IsActive { get; set; }

/// <summary>
/// Names listed in the same order as the properties above. Adding or renaming a property needs a
/// matching entry here.
/// </summary>
protected static readonly string[] LocalProps = new string[] {
@"Id",@"FirstName",@"SurName",@"Role",@"Phone",@"Email",@"Tags",@"DocumentTypes",@"IsActive"};

public static string[] Props
{
    get
    {
        // Returns this same static array instance, not a copy.
        return LocalProps;
    }
}
}
}
