/*
 * Maps two read models of contractors onto two database views in the HM schema, both keyed by Id.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class ContractorsBaseWithoutGUKMap : EntityTypeConfiguration<ContractorsBaseWithoutGUK>
    {
        public ContractorsBaseWithoutGUKMap()
        {
            // Same setup as ContractorsBaseMap below, but rows are read from the view variant
            // without GUK.
            ToTable("ContractorsBaseViewWithoutGUK", schemaName: "HM");
            HasKey(t => t.Id);
        }
    }

    public class ContractorsBaseMap : EntityTypeConfiguration<ContractorsBase>
    {
        public ContractorsBaseMap()
        {
            ToTable("ContractorsBaseView", schemaName: "HM");
            HasKey(t => t.Id);
        }
    }
}
