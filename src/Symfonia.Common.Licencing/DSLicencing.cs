/*
 * Holds a one-table DataSet of licence numbers with a visibility flag.
 */
using System.Data;

namespace Symfonia.Common.Licencing
{
    /// <summary>The licences as data tables, for the conditions of FLicencing.GetLicences.</summary>
    public class DSLicencing : DataSet
    {
        public DSLicencing()
        {
            DataSetName = nameof(DSLicencing);
            Tables.Add(new LicencesDataTable());
        }

        /// <summary>
        /// Finds the table by the name its constructor passes, so the two names must stay equal.
        /// </summary>
        public LicencesDataTable Licences => (LicencesDataTable)Tables["Licences"];

        public class LicencesDataTable : DataTable
        {
            public LicencesDataTable() : base("Licences")
            {
                LicenceNumberColumn = Columns.Add("LicenceNumber", typeof(string));
                VisibleColumn = Columns.Add("Visible", typeof(bool));
            }

            public DataColumn LicenceNumberColumn { get; }
            public DataColumn VisibleColumn { get; }
        }
    }
}
