/*
 * Records an event for a document Guid with a JSON payload string.
 */
using System;

namespace PrilaDex.Common.Business.Interfaces.Services
{
    public interface ISodCloudEventService
    {
        void AddSodCloudEvent(Guid documentGuid, string json);
    }
}
