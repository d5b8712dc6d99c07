/*
 * Exposes contractors from the ContractorsView source in the HM schema as a dynamically typed
 * query through the DynamicDataRepository base. The constructor sets the source names and passes
 * four field descriptions to Initialize. GetContractorsQueryable returns the base query unchanged.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.SQL.DAL.DynamicDataAccess;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    #region IDynamicContractorsRepository

    public class DynamicContractorsRepository : DynamicDataRepository, IDynamicContractorsRepository
    {
        #region Constructors

        public DynamicContractorsRepository(IDynamicQueryGenerator queryGenerator)
            : base(queryGenerator)
        {
            // The names are set before Initialize, which receives the same values.
            DataClassName = "ContractorsView";
            DataSchemaName = "HM";

            Initialize(DataClassName, DataSchemaName, GetDynamicPropertiesData());
        }

        #endregion

        #region DynamicDataRepository overrides

        /// <summary>
        /// Describes each exposed field by name and CLR type: Id as int, and Name, Shortcut and NIP
        /// as strings.
        /// </summary>
        private IDynamicPropertyData[] GetDynamicPropertiesData()
        {
            // Mapy poszczególnych pól.
            var dynamicPropertiesData = new IDynamicPropertyData[]
            {
                new DynamicPropertyData() { FieldName = "Id", FieldType = typeof(int), },
                new DynamicPropertyData() { FieldName = "Name", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "Shortcut", FieldType = typeof(string) },
                new DynamicPropertyData() { FieldName = "NIP", FieldType = typeof(string) }
            };

            return dynamicPropertiesData;
        }

        #endregion

        #region IDynamicContractorsRepository members

        /// <summary>
        /// Returns a non-generic IQueryable, so callers work with the dynamic row type and not a
        /// compiled entity class.
        /// </summary>
        public IQueryable GetContractorsQueryable()
        {
            return GetDataQueryable();
        }

        #endregion
    }

    #endregion
}
