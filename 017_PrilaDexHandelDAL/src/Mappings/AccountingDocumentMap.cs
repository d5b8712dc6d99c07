/*
 * Maps the AccountingDocument entity onto table DK in schema HM with Entity Framework 6's fluent
 * API. It renames nearly every property to its column and fixes the store types for the boolean,
 * monetary and e-invoice columns. The two addresses are bound through foreign-key columns that
 * have no matching property on the entity. The mapping takes effect only once the configuration is
 * added to a DbModelBuilder's Configurations.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	internal class AccountingDocumentMap : EntityTypeConfiguration<AccountingDocument>
	{
		public AccountingDocumentMap()
		{
			// ToTable's second argument is the schema, so queries target HM.DK rather than the
			// default schema.
			this.ToTable("DK", "HM");
			// Id has no HasColumnName, so it keeps the conventional column name Id.
			this.HasKey(c => c.Id);
			this.Property(c => c.Name).HasColumnName("nazwa");
			this.Property(c => c.Description).HasColumnName("opis");
			// bit is SQL Server's boolean type, so IsActive reads back as true or false.
			this.Property(c => c.IsActive).HasColumnName("aktywny").HasColumnType("bit");
			this.Property(c => c.Flag).HasColumnName("flag");
			this.Property(c => c.SubType).HasColumnName("subtyp");
			this.Property(c => c.Tag).HasColumnName("znacznik");
			this.Property(c => c.Kind).HasColumnName("rodzaj");
			this.Property(c => c.Catalog).HasColumnName("katalog");
			this.Property(c => c.Info).HasColumnName("info");
			this.Property(c => c.DocumentNumber).HasColumnName("kod");
			this.Property(c => c.NumerationShortcut).HasColumnName("seria");
			this.Property(c => c.NumberInNumeration).HasColumnName("serianr");
			this.Property(c => c.Period).HasColumnName("okres");
			this.Property(c => c.NumerationDepartmentId).HasColumnName("seriadzial");
			this.Property(c => c.IssueDate).HasColumnName("data");
			this.Property(c => c.OperationDate).HasColumnName("datasp");
			this.Property(c => c.Maturity).HasColumnName("plattermin");
			this.Property(c => c.ReceiveDate).HasColumnName("datawplywu");
			// EF6's SQL Server provider pairs float with the CLR double type, so this property and
			// the other float columns below are expected to be double.
			this.Property(c => c.Net).HasColumnName("netto").HasColumnType("float");
			this.Property(c => c.Vat).HasColumnName("vat").HasColumnType("float");
			this.Property(c => c.DocumentValue).HasColumnName("wartoscSp").HasColumnType("float");
			this.Property(c => c.DocumentProfit).HasColumnName("zyskdod").HasColumnType("float");
			this.Property(c => c.NetInCurrency).HasColumnName("walNetto").HasColumnType("float");
			this.Property(c => c.GrossInCurrency).HasColumnName("walBrutto").HasColumnType("float");
			this.Property(c => c.Income).HasColumnName("wartPrzychod").HasColumnType("float");
			this.Property(c => c.CurrencyRateIncome).HasColumnName("kursDoch").HasColumnType("float");
			this.Property(c => c.CurrencyRate).HasColumnName("kurs").HasColumnType("float");
			this.Property(c => c.Expense).HasColumnName("koszt").HasColumnType("float");
			this.Property(c => c.ApproxmiatedExpense).HasColumnName("kosztAproksymowany").HasColumnType("float");
			// PaidUpAmount and Discount have no HasColumnType, so their store type follows the
			// property's CLR type by convention rather than being forced to float.
			this.Property(c => c.PaidUpAmount).HasColumnName("wplaty");
			this.Property(c => c.Discount).HasColumnName("rabat");
			this.Property(c => c.PaymentType).HasColumnName("plattyp");
			this.Property(c => c.RecipientName).HasColumnName("odebrane");
			this.Property(c => c.PricesGroup).HasColumnName("grupacen");
			this.Property(c => c.VatRegister).HasColumnName("rejestrVat");
			this.Property(c => c.VatRegister2).HasColumnName("rejestrVat2");
			this.Property(c => c.FkFlag).HasColumnName("exp_fk");
			this.Property(c => c.Receipt).HasColumnName("paragon");
			this.Property(c => c.ForeignDocumentNumber).HasColumnName("kod_obcy");
			this.Property(c => c.DepartmentId).HasColumnName("magazyn");
			this.Property(c => c.StoreFlag).HasColumnName("rozlmg");
			this.Property(c => c.PaymentMethod).HasColumnName("formaplatn");
			this.Property(c => c.AccountingPattern).HasColumnName("schemat");
			this.Property(c => c.InRegisterDate).HasColumnName("datarej");
			this.Property(c => c.InRegisterDate2).HasColumnName("datarej2");
			this.Property(c => c.Currency).HasColumnName("waluta");
			// smallint pairs with a 16-bit integer property in EF6.
			this.Property(c => c.EInvoice).HasColumnName("eFaktura").HasColumnType("smallint");
			this.Property(c => c.ForeignDate).HasColumnName("data_obcy");
			// ContractorId is a plain scalar with no navigation declared for it, so EF stores its
			// value without relating it to any entity.
			this.Property(c => c.ContractorId).HasColumnName("khid");
			// Independent association: the address key is stored in khadid, which has no property
			// on AccountingDocument, so it can be read or changed only through ContractorAddress.
			// HasRequired makes the relationship mandatory, so a document cannot be saved without
			// an address. WithMany() with no argument lets many documents share one address
			// without a back-collection on the address side.
			this.HasRequired(c => c.ContractorAddress).WithMany().Map(c => c.MapKey("khadid"));
			this.Property(c => c.RecipientId).HasColumnName("odid");
			// Same pattern as ContractorAddress, with the delivery address key in odadid;
			// RecipientId above stays an unrelated scalar.
			this.HasRequired(c => c.DeliveryAddress).WithMany().Map(c => c.MapKey("odadid"));
            this.Property(c => c.IsSettled).HasColumnName("ok");
			this.Property(c => c.SettlementKind).HasColumnName("rr");
			this.Property(c => c.CorrectedDocumentId).HasColumnName("iddokkoryg");
			this.Property(c => c.IsNotIssued).HasColumnName("bufor");
			this.Property(c => c.Super).HasColumnName("super");
			this.Property(c => c.RdfState).HasColumnName("statusRDF");
			this.Property(c => c.Canceled).HasColumnName("anulowany");
			this.Property(c => c.IssuerId).HasColumnName("wystawil");

            // These audit columns use camel-cased names, unlike the rest of the table. Nothing in
            // this mapping fills them, so their values come from whatever code sets the
            // properties.
            this.Property(c => c.CreatedBy).HasColumnName("createdBy");
            this.Property(c => c.CreationDate).HasColumnName("createdDate");
            this.Property(c => c.ModifiedBy).HasColumnName("modifiedBy");
            this.Property(c => c.ModificationDate).HasColumnName("modifiedDate");
		}
	}
}
