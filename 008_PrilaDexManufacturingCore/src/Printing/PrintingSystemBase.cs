/*
 * Builds a DataSet named by ReportDatasourceName from SQL stored in system tables, for either a
 * printout or a report. GeneratePreview records the report key and the parameters, then
 * LoadDataSource picks a loader by the print type given to the constructor. The printout loader
 * assembles SELECT, WHERE, GROUP BY and ORDER BY text from every ProductionSysPrintouts row whose
 * ReportID matches and fills one table per row. The report loader looks up a ProductionSysReport
 * by integer key, stores the parameters in a table, substitutes #FieldID# placeholders in each
 * query and fills a table per query. The filled DataSet is kept in a field, handed out through an
 * out argument and released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrintingLinks;



namespace PrilaDex.Manufacturing.Core.Printing
{
    /// <summary>
    /// One report parameter: FieldID names the #FieldID# placeholder in report SQL, Caption and
    /// either Value or DateTime go into the parameter table, and Type selects which value and which
    /// quoting is used.
    /// </summary>
    public class ReportParameters
    {
        public String FieldID;
        public String Value;
        public String Caption;
        public String DateTime;
        public ParameterType Type;

        /// <summary>
        /// Date, Option and GridBind share the values of DateType, StandardType and ComplexType, so
        /// either name reaches the same switch case.
        /// </summary>
        public enum ParameterType:int { DateType,StandardType,ComplexType, Date = DateType, Option = StandardType, GridBind = ComplexType};    
 
        public ReportParameters()
        {

        }

    }
    
   
    public class PrintingSystemBase : IDisposable
    {
        public string ReportName;
        public string DataFileXML;

        /// <summary>
        /// Starts as an empty list, so the report loader's loops run zero times when a string was
        /// passed instead of parameter objects.
        /// </summary>
        public IEnumerable<ReportParameters> Parameters = new List<ReportParameters>();
        

        private PrintType _printType = PrintType.PrintTypePrintout;
        /// <summary>
        /// Raw SQL condition text, read only by the printout loader when a printout row has
        /// UseSQLWhere set.
        /// </summary>
        private string _reportParameters;
        /// <summary>
        /// Used only to look up the report definition by key.
        /// </summary>
        private DevExpress.Xpo.UnitOfWork _session;
        /// <summary>
        /// Owned by this instance; the same object is returned from GeneratePreview, so it becomes
        /// unusable for callers once Dispose runs.
        /// </summary>
        private DataSet _sourceDataset;

        public const string ReportDatasourceName = "ReportData";


        public PrintingSystemBase(PrintType printType,UnitOfWork session)
        {
            _printType = printType;
            _session = session;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed state is released; nulling the field makes a second Dispose call do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_sourceDataset != null)
                {
                    _sourceDataset.Dispose();
                    _sourceDataset = null;
                }
                
            }
        }

        /// <summary>
        /// A string argument becomes the extra SQL condition; any other object is cast to a
        /// ReportParameters sequence, and that cast throws InvalidCastException for other types.
        /// </summary>
        public virtual void GeneratePreview(string _reportName,String reportCaption, Object reportParameters,out DataSet reportdata)
        {
            string BasePath = null;

            ReportName = _reportName;

            if (reportParameters is string)
            {
                _reportParameters = reportParameters.ToString();
            }
            else
            {
                Parameters = (IEnumerable<ReportParameters>)reportParameters;
            }

            if(_printType == PrintType.PrintTypePrintout)
            {
                BasePath = Globals.BISession.PrintoutsPath;
            }
            else
            {
                BasePath = Globals.BISession.ReportsPath;
            }

            // On true the caller receives the instance's own DataSet, not a copy.
            if (!LoadDataSource())
            {
                reportdata = null;
            }
            else
            {
                reportdata = _sourceDataset;
            }
            

        }

               
        private bool LoadDataSource()
        {
            if (_printType == PrintType.PrintTypePrintout)
            {
                return LoadPrintoutData();
            }
            else
            {
                return LoadReportData();
            }
                
        }


        /// <summary>
        /// If no printout row matches, no DataSet is created here and the method still returns
        /// true, so on a fresh instance GeneratePreview hands back null.
        /// </summary>
        private bool LoadPrintoutData()
        {
            SqlDataAdapter _adapterSQL = null;
            string _query = "";

            // Matches printout rows whose ReportID equals ReportName as given, compared as a
            // string.
            CriteriaOperator op = new OperandProperty("ReportID") == new OperandValue(ReportName);

            using (XPCollection<ProductionSysPrintouts> prs = new XPCollection<ProductionSysPrintouts>(PersistentCriteriaEvaluationBehavior.BeforeTransaction,Globals.BISession.DBSystemSession, op))
            {

                if (prs.Count > 0)
                {
                    _sourceDataset = new DataSet(ReportDatasourceName);
                    _sourceDataset.DataSetName = ReportDatasourceName;

                    foreach (ProductionSysPrintouts p in prs)
                    {
                        //Select
                        _query = p.SQLQuery;

                        // where
                        if (!string.IsNullOrEmpty(p.SQLWhere))
                        {
                            // Example: SQLQuery "SELECT * FROM T", SQLWhere "A=1", UseSQLWhere set
                            // and condition "B=2" give "SELECT * FROM T WHERE A=1 AND B=2"; with
                            // an empty SQLWhere the result is "SELECT * FROM T WHERE B=2".
                            _query = string.Format("{0} WHERE {1}", _query, p.SQLWhere);

                            if (p.UseSQLWhere)
                            {
                                if (!string.IsNullOrEmpty(_reportParameters))
                                {
                                    _query = string.Format("{0} AND {1}", _query, _reportParameters);
                                }
                            }
                        }
                        else
                        {
                            if (p.UseSQLWhere)
                            {
                                if (!string.IsNullOrEmpty(_reportParameters))
                                {
                                    _query = string.Format("{0} WHERE {1}", _query, _reportParameters);
                                }
                            }
                        }                        
                        // GROUP BY and then ORDER BY are appended after any WHERE so the clauses
                        // stay in valid SQL order.
                        if (!string.IsNullOrEmpty(p.SQLGroupBy))
                        {
                            _query = string.Format("{0} GROUP BY {1}", _query, p.SQLGroupBy);
                        }
                        if (!string.IsNullOrEmpty(p.SQLOrderBy))
                        {
                            _query = string.Format("{0} ORDER BY {1}", _query, p.SQLOrderBy);
                        }
                       
                        //exec                        
                        SqlCommand _commandSQL = new SqlCommand(_query, Globals.BISession.DBConnection);
                        // Timeout in seconds comes from the shared session, as does the
                        // connection.
                        _commandSQL.CommandTimeout = Globals.BISession.ReportsTimeout;
                        _adapterSQL = new SqlDataAdapter(_commandSQL);
                        // Each printout row fills the table named by its DatasourceName; rows
                        // sharing a name add their results to the same table.
                        _adapterSQL.Fill(_sourceDataset, p.DatasourceName);
                        _adapterSQL.Dispose();                        
                    }

                }
                
            }

            return true;

        }

        /// <summary>
        /// ReportName must hold an integer key; Convert.ToInt32 throws on other text. After lookup
        /// ReportName is overwritten with the report's display name.
        /// </summary>
        private bool LoadReportData()
        {
          
            SqlDataAdapter _adapterSQL = null;
            string _query = null;
            ReportParameters p = null;

            // Holds one row per parameter, Caption with its value, so a report layout can print
            // the chosen parameters.
            DataTable dtParams = new DataTable("tblsysParams");
            DataRow drParams= null;

            ProductionSysReport ptSysReport = null;
            
            _sourceDataset = new DataSet(ReportDatasourceName);
            _sourceDataset.DataSetName = ReportDatasourceName;

            // The true argument makes XPO read the object from the database instead of the session
            // cache.
            ptSysReport = (ProductionSysReport)_session.GetObjectByKey(typeof(ProductionSysReport),Convert.ToInt32(ReportName), true);

            if (ptSysReport == null)
            {
                throw new System.Exception("Brak definicji raportu!");
            }
            else
            {
                ReportName = ptSysReport.ReportName;
            }


            dtParams.Columns.Add("ParamName", System.Type.GetType("System.String"));
            dtParams.Columns.Add("ParamVal", System.Type.GetType("System.String"));


            foreach (ReportParameters rp in Parameters)
            {
               
                p = (ReportParameters)rp;

                drParams = dtParams.NewRow();

                // Date parameters store their DateTime text; the other two types store Value. A
                // row is added even when no case matches.
                switch(p.Type)
                {
                    case ReportParameters.ParameterType.DateType:
                        {
                            drParams["ParamName"] = p.Caption;
                            drParams["ParamVal"] = p.DateTime;
                            break;
                        }
                    case ReportParameters.ParameterType.StandardType:
                        {
                            drParams["ParamName"] = p.Caption;
                            drParams["ParamVal"] = p.Value;
                            break;
                        }
                    case ReportParameters.ParameterType.ComplexType:
                        {
                            drParams["ParamName"] = p.Caption;
                            drParams["ParamVal"] = p.Value;
                            break;
                        }
                }

                dtParams.Rows.Add(drParams);
               
            }


            _sourceDataset.Tables.Add(dtParams);
            
           

            // Placeholders are replaced by text before execution. Standard values have quotes
            // doubled, O'Neil becomes O''Neil. Complex values double quotes and then turn "~#"
            // into a quote, so ~#A~#,~#B~# becomes 'A','B' for an IN list. Date parameters insert
            // Value unchanged, not DateTime.
            foreach (ProductionSysReportQuery sreportQuery in ptSysReport.ProductionSysReportQueries)
            {
                _query = sreportQuery.SQLQuery;

                foreach (ReportParameters apparam in Parameters)
                {
                    p = (ReportParameters)apparam;

                    switch (p.Type)
                    {
                        case ReportParameters.ParameterType.DateType:
                            {                            
                                _query = _query.Replace(string.Format("#{0}#", p.FieldID), p.Value);                                
                                break;
                            }
                        case ReportParameters.ParameterType.StandardType:
                            {
                                _query = _query.Replace(string.Format("#{0}#", p.FieldID), p.Value.Replace("'", "''"));
                                break;
                            }
                        case ReportParameters.ParameterType.ComplexType:
                            {                                
                                _query = _query.Replace(string.Format("#{0}#", p.FieldID), p.Value.Replace("'","''").Replace("~#","'"));
                                break;
                            }
                    }                    
                }

                // Only queries not flagged IsExternal are executed here.
                if (sreportQuery.IsExternal)
                {
                }
                else
                {
                    SqlCommand _commandSQL = new SqlCommand(_query, Globals.BISession.DBConnection);
                    _commandSQL.CommandTimeout = Globals.BISession.ReportsTimeout;
                    _adapterSQL = new SqlDataAdapter(_commandSQL);
                    // Each query's result becomes the table named by its TableName, alongside the
                    // parameter table.
                    _adapterSQL.Fill(_sourceDataset, sreportQuery.TableName);
                    _adapterSQL.Dispose();                    
                }

            }

            return true;
        }

    }

}
