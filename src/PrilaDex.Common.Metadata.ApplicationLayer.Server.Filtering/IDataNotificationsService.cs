using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Events;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>Hands the data change notifications of the given data names to a handler.</summary>
    public interface IDataNotificationsService
    {
        void RegisterForDataNotifications(IEnumerable<string> dataNames, DataNotificationHandler handler, IEnumerable<string> relatedDataNames);

        void UnregisterFromDataNotifications(IEnumerable<string> dataNames, DataNotificationHandler handler);
    }
}
