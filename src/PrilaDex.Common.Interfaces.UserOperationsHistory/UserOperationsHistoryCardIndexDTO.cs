/*
 * Declares a class with no members, so its instances hold no data.
 */
namespace PrilaDex.Common.Interfaces.UserOperationsHistory
{
    public class UserOperationsHistoryCardIndexDTO
    {
    }
}
