// Texts of the manufacturing windows' captions and the member names their lookups bind to
// (Resources.Labels.X). Key, Value, ID, Name and Description are used as FieldName/ValueMember/
// DisplayMember (Key/Value of EnumHelper.ToList's pairs, ID/Description of the sites, Name of the
// calendar types), so they hold the member names; the others are column captions, in the words the
// other windows use for the same fields ("Wielkość partii", "Wielkość szarży" as on the card).
namespace PrilaDex.Manufacturing.Resources
{
    public static class Labels
    {
        public const string Key = "Key";
        public const string Value = "Value";
        public const string ID = "ID";
        public const string Name = "Name";
        public const string Description = "Description";

        public const string Code = "Kod";
        public const string LP = "LP";
        public const string LPDetail = "LP pozycji planu";
        public const string SalesOrderNumber = "Nr zamówienia";
        public const string RoutingListHeader = "Karta technologiczna";
        public const string LotSize = "Wielkość partii";
        public const string Charge = "Wielkość szarży";
        public const string Quantity = "Ilość";
        public const string Date = "Data";
        public const string Priority = "Priorytet";
        public const string Comment = "Komentarz";
        public const string OrderDate2 = "Data zamówienia";
        public const string SiteCode = "Kod magazynu";
        public const string SiteDescription = "Magazyn";
        public const string DemandType = "Typ zapotrzebowania";
        public const string SystemComments = "Uwagi systemowe";
    }
}
