using System.IO;
using DevExpress.XtraReports.UI;

namespace Symfonia.MF.Reports.Models.Attachment
{
    /// <summary>A label template with the data it prints: the report, the layout it loads and its data source.</summary>
    public class RepxItem
    {
        private readonly byte[] _file;

        public RepxItem(XtraReport xtraReport, object dataSource, string name, int id, byte[] file, string group)
        {
            XtraReport = xtraReport;
            DataSource = dataSource;
            Name = name;
            Id = id;
            _file = file;
            Group = group;
        }

        public XtraReport XtraReport { get; }

        public object DataSource { get; }

        public string Name { get; }

        public int Id { get; }

        public string Group { get; }

        /// <summary>The template's layout, once <see cref="LoadStream"/> has loaded it.</summary>
        public byte[] Bytes { get; private set; }

        /// <summary>Loads the template's layout into the report and binds the report to the data.</summary>
        public void LoadStream()
        {
            Bytes = _file;
            using (var stream = new MemoryStream(Bytes))
                XtraReport.LoadLayout(stream);
            XtraReport.DataSource = DataSource;
        }
    }
}
