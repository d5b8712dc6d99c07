/*
 * Exposes short product information from the ProductShortInfo source in the HM schema as a
 * dynamically typed query through the DynamicDataRepository base. The constructor sets the source
 * names and passes eight field descriptions to Initialize. GetProductsShortInfoQueryable returns
 * the base query unchanged.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.SQL.DAL.DynamicDataAccess;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    #region IDynamicProductRepository

    public class DynamicProductRepository : DynamicDataRepository, IDynamicProductRepository
    {
        #region Constructors

        public DynamicProductRepository(IDynamicQueryGenerator queryGenerator)
            : base(queryGenerator)
        {
            // The names are set before Initialize, which receives the same values.
            DataClassName = "ProductShortInfo";
            DataSchemaName = "HM";

            Initialize(DataClassName, DataSchemaName, GetDynamicPropertiesData());
        }

        #endregion

        #region DynamicDataRepository overrides

        /// <summary>
        /// Describes each exposed field by name and CLR type. Id is int and InventoryState is
        /// double. Tag, Shortcut, Name, Unit, DefaultUnit and VatRate are strings, so the VAT rate
        /// is exposed as text.
        /// </summary>
        private IDynamicPropertyData[] GetDynamicPropertiesData()
        {
            // Mapy poszczególnych pól.
            var dynamicPropertiesData = new IDynamicPropertyData[]
            {
                new DynamicPropertyData() { FieldName = "Id", FieldType = typeof(int), },
                new DynamicPropertyData() { FieldName = "Tag", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "Shortcut", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "Name", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "InventoryState", FieldType = typeof(double) },
                new DynamicPropertyData() { FieldName = "Unit", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "DefaultUnit", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "VatRate", FieldType = typeof(string) }
            };

            return dynamicPropertiesData;
        }

        #endregion

        #region IDynamicProductRepository members

        /// <summary>
        /// Returns a non-generic IQueryable, so callers work with the dynamic row type and not a
        /// compiled entity class.
        /// </summary>
        public IQueryable GetProductsShortInfoQueryable()
        {
            return GetDataQueryable();
        }

        #endregion
    }

    #endregion
}
