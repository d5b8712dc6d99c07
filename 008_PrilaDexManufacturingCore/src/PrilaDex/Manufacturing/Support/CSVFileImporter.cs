/*
 * Turns one text line into field values for the shared text-import pipeline by splitting it on
 * semicolons.
 */
namespace PrilaDex.Manufacturing.Support
{
    public class CSVFileImporter : TextFileImporter
    {
        private char m_FieldDelimiter;


        public CSVFileImporter(System.Data.DataTable Data, string FilePath) : base(Data, FilePath)
        {
            m_FieldDelimiter = ';';
        }

        protected override string[] ParseValuesFromLine(string LineText)
        {
            string[] arrReturn = null;
            // Quoting is not handled, so "a;b;;c" gives four values and the third one is empty.
            arrReturn = LineText.Split(m_FieldDelimiter);
            return arrReturn;
        }

    }
}
