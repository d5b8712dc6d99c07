// Part of the trade metadata contracts (PrilaDex.Handel.Interfaces.Metadata) that no part of the first commit
// holds; written from its caller (001 ProductPackagesEventsDataOperationsService): the names of the
// operation parameters a card-index link and a list selection arrive under, as the sibling services read them.
namespace PrilaDex.Handel.Interfaces.Metadata
{
    public static class cpParamNames
    {
        public const string LinkClient = nameof(LinkClient);
        public const string UseLinkAction = nameof(UseLinkAction);
        public const string LinkType = nameof(LinkType);
        public const string SelectedItems = nameof(SelectedItems);
    }

    /// <summary>Root element names of the metadata forms (the name a form's data is created under).</summary>
    public static class RootComplexType
    {
        public const string Product = nameof(Product);
    }
}
