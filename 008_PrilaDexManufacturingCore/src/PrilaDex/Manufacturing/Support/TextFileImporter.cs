/*
 * Reads a text file in the Windows-1250 code page line by line and turns each line into a new row
 * of the given DataTable. Problems are collected as validation issues instead of being thrown.
 * ImportFile drives the loop. ImportLine calls the subclass's ParseValuesFromLine, then
 * PutValuesInRow and the ValidateDataRow hook, and only then adds the row. Each recorded issue
 * carries the current line number, and all of them are returned together once reading stops.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Support
{
    public abstract class TextFileImporter
    {
        private DataTable _data;
        private string _filePath;

        /// <summary>
        /// One-based number of the line being imported; ImportFile raises it before each read.
        /// </summary>
        private int _currentLineNumber;

        private ValidationIssuesList _importIssues = new ValidationIssuesList();

        public TextFileImporter(DataTable Data, string FilePath)
        {
            _data = Data;
            _filePath = FilePath;

            // The file check runs before the table check, so a missing file is reported even when
            // Data is also null.
            if (!File.Exists(_filePath))
            {
                throw new ApplicationException(string.Format("File '{0}' does not exist.", _filePath));
            }

            if (_data == null)
            {
                 throw new ApplicationException("Parameter 'Data' is nothing, please set this to a valid data table to import data into.");
            }
        }

        public DataTable Data
        {
            get
            {
                return _data;
            }
        }

        protected int CurrentLineNumber
        {
            get
            {
                return _currentLineNumber;
            }
            set
            {
                _currentLineNumber = value;
            }
        }
        protected abstract string[] ParseValuesFromLine(string LineText);

        protected void RecordImportIssueForCurrentLine(ValidationIssue ValidationIssue)
        {
            ValidationIssue.Description = string.Format("Linia {0}: {1}", CurrentLineNumber, ValidationIssue.Description);
            RecordImportIssue(ValidationIssue);
        }
     
        protected void RecordImportIssue(ValidationIssue ValidationIssue)
        {
            _importIssues.Add(ValidationIssue);
        }

        public ValidationIssuesList ImportFile()
        {
            using (StreamReader sr = new StreamReader(_filePath, Encoding.GetEncoding(1250)))

            {
                string line;
                // Import lines from the file until the end of
                // the file or an empty line is reached.

                try
                {
                    // Lines after the first empty one are never read. A failure that escapes
                    // ImportLine ends the whole loop and is recorded against the current line.
                    while (sr.Peek() >= 0)
                    {
                        CurrentLineNumber = CurrentLineNumber + 1;
                        // Next file line
                        line = sr.ReadLine();

                        if (!string.IsNullOrEmpty(line))
                        {
                            // Import next line
                            ImportLine(line);
                        }
                        else
                        {
                            // Empty line ends the import.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // log
                    RecordImportIssueForCurrentLine(new ValidationIssue(string.Format("Error occurred during import of file: {0}", ex.Message)));
                }

            }

            return _importIssues;
        }

        protected void ImportLine(string LineText)
        {
            // The row is built from the table's schema but added only at the end, so any exception
            // reaching the catch below leaves it out of the table.
            DataRow row = _data.NewRow();

            try
            {
                string[] arrValues = null;
                arrValues = ParseValuesFromLine(LineText);

                PutValuesInRow(row, arrValues);
                ValidateDataRow(row);
                _data.Rows.Add(row);
            }
            catch (Exception ex)
            {
                // Log it
                RecordImportIssueForCurrentLine(new ValidationIssue("Błąd importu: " + ex.Message));
            }

        }

        protected DataRow PutValuesInRow(DataRow row, string[] values)
        {
            // Assuming column order is same as in the record
            foreach (DataColumn col in row.Table.Columns)
            {
                try
                {
                    SetColumnValue(row, col, values[col.Ordinal]);
                }
                catch (Exception ex)
                {
                    // Log it
                    RecordImportIssueForCurrentLine(new ValidationIssue(string.Format("Error during adding value '{0}' for column '{1}': {2}", values[col.Ordinal], col.ColumnName, ex.Message)));
                    row.RowError = "Errors detected during import";
                }
            }

            return row;
        }

        protected virtual void SetColumnValue(DataRow row, DataColumn column, object Value)
        {
            // Whitespace-only text becomes DBNull. Other text goes through Convert.ChangeType, so
            // "12" into an Int32 column gives 12, and "abc" throws into the caller's catch.
            if (Value.ToString().Trim().Length == 0)
            {
                // Set value to DBNull
                row[column] = DBNull.Value;
            }
            else
            {
                // Convert to column type
                row[column] = Convert.ChangeType(Value, column.DataType);
            }
        }

        /// <summary>
        /// Subclasses can reject a row by throwing here; ImportLine then records the message and
        /// skips the row.
        /// </summary>
        protected virtual void ValidateDataRow(DataRow row)
        {
            // default do nothing
        }

    }
}
