/*
 * Maps the InventoryDocument entity onto table MG in schema HM for Entity Framework 6. Every
 * property is bound to an explicitly named column. No relationships are configured, so id columns
 * such as khid, magazyn, iddokkoryg and super stay plain values with no navigation properties.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Because this class is internal, only code in the same assembly can create it and add it to
    /// the model builder. AccountingPositionMap, by contrast, is public.
    /// </summary>
    internal class InventoryDocumentMap : EntityTypeConfiguration<InventoryDocument>
    {
        public InventoryDocumentMap()
        {
            ToTable("MG", "HM");
            HasKey(c => c.Id);

            Property(c => c.Name).HasColumnName("nazwa");
            Property(c => c.Description).HasColumnName("opis");
            // HasColumnType pins the column to SQL Server's bit type instead of relying on the
            // type EF would infer from the property's CLR type.
            Property(c => c.IsActive).HasColumnName("aktywny").HasColumnType("bit");
            Property(c => c.Flag).HasColumnName("flag");
            Property(c => c.SubType).HasColumnName("subtyp");
            Property(c => c.Type).HasColumnName("typ");
            Property(c => c.Tag).HasColumnName("znacznik");
            Property(c => c.Kind).HasColumnName("rodzaj");
            Property(c => c.Catalog).HasColumnName("katalog");
            Property(c => c.Info).HasColumnName("info");
            Property(c => c.DocumentNumber).HasColumnName("kod");
            Property(c => c.NumerationShortcut).HasColumnName("seria");
            Property(c => c.NumberInNumeration).HasColumnName("serianr");
            Property(c => c.Period).HasColumnName("okres");
            Property(c => c.NumerationDepartmentId).HasColumnName("seriadzial");
            Property(c => c.IssueDate).HasColumnName("data");
            Property(c => c.OperationDate).HasColumnName("datasp");
            Property(c => c.ContractorId).HasColumnName("khid");
            Property(c => c.ContractorAddress).HasColumnName("khadid");
            Property(c => c.ContractorDepartment).HasColumnName("khdzial");
            Property(c => c.IsSettled).HasColumnName("ok");
            Property(c => c.SettlementKind).HasColumnName("rr");
            Property(c => c.Term).HasColumnName("termin");
            Property(c => c.Net).HasColumnName("netto");
            Property(c => c.RecipientName).HasColumnName("odebrane");
            Property(c => c.DocumentSubtypeShortcut).HasColumnName("typ_dk");
            Property(c => c.PricesGroup).HasColumnName("grupacen");
            Property(c => c.VatRegister).HasColumnName("rejestrVat");
            Property(c => c.CorrectedDocumentId).HasColumnName("iddokkoryg");
            Property(c => c.FkFlag).HasColumnName("exp_fk");
            Property(c => c.ValueWZ).HasColumnName("wartoscWz");
            Property(c => c.StoreId).HasColumnName("magazyn");
            Property(c => c.Income).HasColumnName("przychod");
            Property(c => c.Expenditure).HasColumnName("rozchod");
            Property(c => c.ValueCorrection).HasColumnName("wartk");
            Property(c => c.AccountingPattern).HasColumnName("schemat");
            Property(c => c.IsNotIssued).HasColumnName("bufor");
            Property(c => c.StoreReckoningFlag).HasColumnName("rozlmg");
            // Here super is an ordinary scalar column. In AccountingPositionMap, a column with the
            // same name instead backs the hidden Document foreign key.
            Property(c => c.Super).HasColumnName("super");
            Property(c => c.Canceled).HasColumnName("anulowany");
            Property(c => c.IssuerId).HasColumnName("wystawil");
            // These audit columns are mapped like any other column, and nothing in this
            // configuration fills them. Whatever the properties hold at SaveChanges is what gets
            // written.
            Property(c => c.CreatedBy).HasColumnName("createdBy");
            Property(c => c.CreatedDate).HasColumnName("createdDate");
            Property(c => c.ModifiedBy).HasColumnName("modifiedBy");
            Property(c => c.ModificationDate).HasColumnName("modifiedDate");
            Property(c => c.RdfState).HasColumnName("statusRDF");
            // Guid is neither a key nor marked as store-generated, so on insert EF sends the
            // property's current value rather than letting the database supply one.
            Property(c => c.Guid).HasColumnName("guid");
        }
    }
}
