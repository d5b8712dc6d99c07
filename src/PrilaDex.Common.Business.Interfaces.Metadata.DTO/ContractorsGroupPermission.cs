using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>
    /// One contractor group on the contractor form; HasRight marks the groups the contractor belongs to.
    /// </summary>
    public class ContractorsGroupPermission : ComplexTypeWrapper
    {
        [XmlElement("HasRight")]
        public virtual ISimpleTypeWrapper<bool> HasRight
        {
            get { return GetProp(nameof(HasRight), () => new SimpleTypeWrapper<bool>()); }
        }
    }
}
