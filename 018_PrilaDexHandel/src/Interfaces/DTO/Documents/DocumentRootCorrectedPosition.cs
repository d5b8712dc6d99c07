using System;

namespace PrilaDex.Handel.Interfaces.DTO.Documents
{
    /// <summary>
    /// Klasa służąca do opisu korygowanej pozycji dokumentu
    /// </summary>
    public class DocumentRootCorrectedPosition
    {
        /// <summary>
        /// Identyfikator korygowanej pozycji (SQL.PozycjeDok.id w bazie Firmy)
        /// </summary>
        public int PositionId { get; set; }

        /// <summary>
        /// UGuid pozycji korygowanej
        /// </summary>
        public Guid? CorrectedPositionGuid { get; set; }
    }
}
