using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>
    /// One column of the search filter form; IsActive marks the columns the search looks in.
    /// </summary>
    public class SearchFilter : ComplexTypeWrapper
    {
        [XmlElement("IsActive")]
        public virtual ISimpleTypeWrapper<bool> IsActive
        {
            get { return GetProp(nameof(IsActive), () => new SimpleTypeWrapper<bool>()); }
        }
    }

    public class SearchFilterLight : LightDataRow
    {
        public bool IsActive { get; set; }

        public static new string[] Props
        {
            get { return LocalProps; }
        }

        protected static readonly string[] LocalProps = new[]
        {
            "IsActive"
        };
    }
}
