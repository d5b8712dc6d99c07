/*
 * A cloud-to-desktop user type that declares no members or data.
 */
namespace PrilaDex.Common.Business.Interfaces.CloudToDesktopUsers.DTO
{
    public class CloudToDesktopUser
    {
    }
}
