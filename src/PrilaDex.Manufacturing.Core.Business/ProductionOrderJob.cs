using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionOrderJob
    {
        /// <summary>The started jobs (MF.ProductionOrderStartedJob) that point at this work card through OrderJob.</summary>
        public XPCollection<ProductionOrderStartedJob> StartedJobs =>
            new XPCollection<ProductionOrderStartedJob>(Session, CriteriaOperator.Parse("[OrderJob] = ?", this));
    }
}
