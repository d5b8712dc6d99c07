/*
 * Returns a document number together with its series number, period and department within that
 * series.
 */
namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class GetDocAndSerieNoResult
    {
        public string DocumentNumber { get; set; }

        public int SeriesNo { get; set; }

        public short Period { get; set; }

        public int DepartmentInSeries { get; set; }
    }
}
