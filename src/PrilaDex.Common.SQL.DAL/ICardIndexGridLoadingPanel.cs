/*
 * Declares an empty interface; implementers take on no members.
 */
namespace PrilaDex.Common.SQL.DAL
{
    public interface ICardIndexGridLoadingPanel
    {
    }
}
