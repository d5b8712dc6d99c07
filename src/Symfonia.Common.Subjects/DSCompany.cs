using System;
using System.Data;

namespace Symfonia.Common.Subjects
{
    /// <summary>The company's data as data tables: one row per period of the company's data.</summary>
    public class DSCompany : DataSet
    {
        public DSCompany()
        {
            DataSetName = nameof(DSCompany);
            Tables.Add(new CompanyDataDataTable());
        }

        public CompanyDataDataTable CompanyData => (CompanyDataDataTable)Tables["CompanyData"];

        /// <summary>SSCommon.STCompanyData.</summary>
        public class CompanyDataDataTable : DataTable
        {
            public CompanyDataDataTable() : base("CompanyData")
            {
                ExtendedProperties["DbName"] = "SSCommon.STCompanyData";
                IdColumn = Columns.Add("Id", typeof(int));
                GuidColumn = Columns.Add("Guid", typeof(Guid));
                BeginDateColumn = Columns.Add("BeginDate", typeof(DateTime));
            }

            public DataColumn IdColumn { get; }
            public DataColumn GuidColumn { get; }
            public DataColumn BeginDateColumn { get; }
        }
    }
}
