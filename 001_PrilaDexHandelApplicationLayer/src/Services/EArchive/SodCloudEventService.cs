/*
 * Records an event, given as a JSON string, against a document GUID. It wraps the event in a
 * SodCloudEvent stamped with the local time and passes it to the repository.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Common.Business.Interfaces.Services;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class SodCloudEventService : ISodCloudEventService
    {
        private readonly ISodCloudEventRepository sodCloudEventRepository;

        public SodCloudEventService(ISodCloudEventRepository sodCloudEventRepository)
        {
            this.sodCloudEventRepository = sodCloudEventRepository;
        }
        public void AddSodCloudEvent(Guid documentGuid, string json)
        {
            // The JSON is stored as given and is not parsed or validated here.
            sodCloudEventRepository.AddSodCloudEvent(new SodCloudEvent
            {
                DocumentGuid = documentGuid,
                JsonEvent = json,
                timeStamp = DateTime.Now
            });
        }
    }

}
