namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// A plugin of a card index (a side bar) shown in a panel of the given name, so that the card
    /// index can find its panel again (when it is collapsed ...).
    /// </summary>
    public interface IPluginNameProvider
    {
        string Name { get; }
    }
}
