/*
 * Prism publish-subscribe event carrying a BasUpdateInfo payload, with no members of its own.
 */
using Prism.Events;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Handel.Core.Interfaces.Events.Inventories
{
    public class ModifyInventoryStateBasUpdateEvent : PubSubEvent<BasUpdateInfo>
    {
    }
}
