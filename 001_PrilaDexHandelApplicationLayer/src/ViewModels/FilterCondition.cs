/*
 * Lists filter matching modes: prefix match or substring match.
 */
namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public enum FilterCondition
    {
        StartsWith,
        Contains
    }
}
