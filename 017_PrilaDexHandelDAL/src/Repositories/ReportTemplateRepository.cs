/*
 * Reads and writes report templates, opening a new TradeDbContext for each call, and each method
 * that changes data saves its own changes before disposing the context.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using PrilaDex.Handel.Interfaces.Repositories.Reports;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ReportTemplateRepository : IReportTemplateRepository
    {
        public IEnumerable<ReportTemplate> GetReportTemplates(ReportTemplateDocumentType reportTemplateDocumentType)
        {
	        using (var db = new TradeDbContext())
	        {
                // Only Id, Name and the document type are selected, so templates returned here
                // carry no ReportTemplateFile. The enum values are compared as ints. ToList loads
                // the rows before the context is disposed, and the final Select then runs lazily
                // over that in-memory list.
                return db.ReportTemplates.Where(x => (int)x.ReportTemplateDocumentType == (int)reportTemplateDocumentType).Select(x => new
                {
                    x.Id,
                    x.Name,
                    x.ReportTemplateDocumentType,
                }).ToList().Select(x => new ReportTemplate()
                {
                    Id = x.Id,
                    Name = x.Name,

                    ReportTemplateDocumentType = x.ReportTemplateDocumentType,
                });
            }
        }
	    public void UpdateReportTemplate(ReportTemplate rt)
	    {
		    using (var db = new TradeDbContext())
		    {
			    // Only Name and ReportTemplateFile are copied onto the stored row, and the
			    // document type is left unchanged.
			    var rep = db.ReportTemplates.FirstOrDefault(x => x.Id == rt.Id);
			    rep.Name = rt.Name;
				rep.ReportTemplateFile = rt.ReportTemplateFile;
				db.SaveChanges();
			}
	    }

		public void CreateReportTemplate(ReportTemplate rt)
		{
			using (var db = new TradeDbContext())
			{
				db.ReportTemplates.Add(rt);
				db.SaveChanges();
			}
		}

	    public ReportTemplate GetReportTemplate(int id)
	    {
			using (var db = new TradeDbContext())
			{
				return db.ReportTemplates.FirstOrDefault(x => x.Id == id);
			}
		}
	    public void RemoveReportTemplate(int id)
	    {
			using (var db = new TradeDbContext())
			{
				var rt = db.ReportTemplates.FirstOrDefault(x => x.Id == id);
				// A missing id does nothing and raises no error.
				if (rt == null) return;
					db.ReportTemplates.Remove(rt);
					db.SaveChanges();
			}
		}

	    public void AddDefaultReportTemplates()
	    {
		}
    }
}
