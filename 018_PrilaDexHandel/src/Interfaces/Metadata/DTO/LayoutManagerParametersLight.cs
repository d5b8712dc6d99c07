/*
 * Plain-value counterpart of LayoutManagerParameters with one bool. Props returns only LocalProps,
 * so that single entry is the whole name list.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class LayoutManagerParametersLight : LightDataRow
    {
        public new static string[] Props
        { get { return LocalProps; } }

        protected new static readonly string[] LocalProps = new string[] { nameof(AutoToggleNetGrossColumns)
        };

        public bool AutoToggleNetGrossColumns { get; set; }
    }
}
