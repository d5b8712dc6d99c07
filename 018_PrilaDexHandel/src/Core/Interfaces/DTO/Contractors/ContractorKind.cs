using PrilaDex.Common.Interfaces;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>
    /// CardName simply echoes Name, so changing Name changes the card name as well.
    /// </summary>
    public class ContractorKind : ICartIndexKind
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Skrót
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Opis
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Typ dokumentu
        /// </summary>
        public short DocumentBaseType { get; set; }

        public string DocumentType { get; set; }

        public string DocumentSeries { get; set; }

        /// <summary>
        /// nazwa katragorii
        /// </summary>
        public string CardName
        {
            get { return Name; }
        }
    }
}
