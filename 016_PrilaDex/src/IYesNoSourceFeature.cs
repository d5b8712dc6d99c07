/*
 * Custom yes and no texts for a feature, together with a Use flag.
 */
namespace PrilaDex
{
    public interface IYesNoSourceFeature
    {
        bool Use { get; }
        string YesText { get; }
        string NoText { get; }
    }
}
