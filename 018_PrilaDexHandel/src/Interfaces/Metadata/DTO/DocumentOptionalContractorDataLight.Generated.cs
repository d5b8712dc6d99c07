/*
 * Light row variant that declares no properties of its own beyond its base light type.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO {

public class DocumentOptionalContractorDataLight : DocumentContractorDataLight {
	public static string[] Props => PrilaDex.Common.Metadata.API.Services.LightDataRow.MergeProps(LocalProps, PrilaDex.Handel.Interfaces.Metadata.DTO.DocumentContractorDataLight.Props);

	/// <summary>
	/// Left empty, so Props contributes nothing local to the merge.
	/// </summary>
	protected static readonly string[] LocalProps = new string[]{
	};
}

}
