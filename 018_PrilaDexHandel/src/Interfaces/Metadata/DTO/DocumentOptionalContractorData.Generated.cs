
/*
 * Contractor data variant that reports the notification name "CAD" and overrides NIP, which is
 * serialized as XML element "NIP".
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO {

public class DocumentOptionalContractorData : DocumentContractorData {
	public override string NotificationDataName => "CAD";

	[System.Xml.Serialization.XmlElement("NIP")]
	public override PrilaDex.Common.Metadata.API.Services.ISimpleTypeWrapper<System.String> NIP 
	{ 
		// GetProp receives a factory that builds a new string wrapper.
		get { return GetProp(() => new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.SimpleTypeWrapper<System.String>());  } 
	}
}

}
