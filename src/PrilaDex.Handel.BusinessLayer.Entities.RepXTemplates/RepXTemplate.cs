// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates
{
    public class RepXTemplate
    {
        public int Id { get; set; }
        public bool Active { get; set; }
        public string Name { get; set; }
        public bool Irremovable { get; set; }
        public Guid Catalog { get; set; }
        public string ReportTemplateFile { get; set; }
        public short Type { get; set; }
        public string SubTypes { get; set; }
        public int ReportKind { get; set; }
        public RepXTemplateDocumentType ReportTemplateDocumentType { get; set; }
    }
}
