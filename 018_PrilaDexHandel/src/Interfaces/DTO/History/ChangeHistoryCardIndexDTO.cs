/*
 * Flat row of a change-history list: which entity, by id and name, changed, what kind of
 * modification was made, by which user and when.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.History
{
    public class ChangeHistoryCardIndexDTO
    {
        public int Id { get; set; }
        public string DataName { get; set; }
        public string EntityType { get; set; }
        public string ModificationStatus { get; set; }
        public int EntityId { get; set; }
        public string EntityName { get; set; }
        public string CreatedByUser { get; set; }
        public DateTime CreatedDateTime { get; set; }
    }
}
