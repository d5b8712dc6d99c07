namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// A kind of card index items: its id and the document type and base type it stands for.
    /// </summary>
    public interface ICartIndexKind
    {
        int Id { get; }

        short DocumentBaseType { get; }

        string DocumentType { get; }

        /// <summary>The short name of the kind shown on its card.</summary>
        string CardName { get; }
    }
}
