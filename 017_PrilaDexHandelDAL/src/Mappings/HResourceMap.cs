/*
 * Maps two unrelated entities for EF6, Note to table NT and Inventory to InventoryView, both in
 * schema HM, each keyed on Id with explicit column names.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class NoteMap : EntityTypeConfiguration<Note>
	{
		public NoteMap()
		{
			ToTable("NT", "HM");
			HasKey(n => n.Id);

			Property(n => n.Flag).HasColumnName("flag");
			Property(n => n.Subtyp).HasColumnName("subtyp");
			Property(n => n.Typ).HasColumnName("typ");
			Property(n => n.Baza).HasColumnName("baza");
			// Opis is the only Note property marked optional, so it may be null, while the other
			// mapped properties keep the default nullability of their types.
			Property(n => n.Opis).HasColumnName("opis").IsOptional();
		}
	}

	public class InventoryMap : EntityTypeConfiguration<Inventory>
	{
		public InventoryMap()
		{
			ToTable("InventoryView", "HM");
			HasKey(d => d.Id);

			Property(d => d.Shortcut).HasColumnName("Shortcut");
			Property(d => d.Name).HasColumnName("Name");
			Property(d => d.Flag).HasColumnName("Flag");
			Property(d => d.InventoryCode).HasColumnName("InventoryCode");
			Property(d => d.InventoryName).HasColumnName("InventoryName");
			Property(d => d.InventoryCity).HasColumnName("InventoryCity");
			Property(d => d.InventoryStreet).HasColumnName("InventoryStreet");
			Property(d => d.InventoryHouseNumber).HasColumnName("InventoryHouseNumber");
			Property(d => d.InventoryApartmentNumber).HasColumnName("InventoryApartmentNumber");
			Property(d => d.InventoryPostalCode).HasColumnName("InventoryPostalCode");
			Property(d => d.InventoryNip).HasColumnName("InventoryNip");
			Property(d => d.Province).HasColumnName("Province");
			Property(d => d.Telephone1).HasColumnName("Telephone1");
			Property(d => d.Telephone2).HasColumnName("Telephone2");
			Property(d => d.Fax).HasColumnName("Fax");
			Property(d => d.Email).HasColumnName("Email");
			Property(d => d.WWW).HasColumnName("WWW");

			// Ignored properties are neither read nor written by EF, so after a query they keep
			// whatever default value the Inventory class gives them.
			Ignore(d => d.IsActive);
			Ignore(d => d.IsSubDepartment);
			Ignore(d => d.UseInInventoryDocumentReportsAsReceiver);
		}
	}
}
