/*
 * Carries one event stored as JSON text for a document GUID, with its id and timestamp.
 */
namespace PrilaDex.Common.Business.Interfaces.SodCloud.DTO
{
    using System;

    public class SodCloudEventDTO
    {
        public int Id { get; set; }

        public Guid DocumentGuid { get; set; }

        public string JsonEvent { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
