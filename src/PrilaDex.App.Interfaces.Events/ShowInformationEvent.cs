using Prism.Events;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Publishes a message to the information area of the main window.
    /// </summary>
    public class ShowInformationEvent : PubSubEvent<PrilaDex.App.Interfaces.ShowInformation.ShowInformation>
    {
    }
}
