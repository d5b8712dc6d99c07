namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>
    /// Where a signal goes: the tab it is published in, or every tab.
    /// </summary>
    public enum EventPubSubScope
    {
        Local,
        AllTabs,
    }
}
