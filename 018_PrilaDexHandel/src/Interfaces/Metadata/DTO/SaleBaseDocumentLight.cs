/*
 * A flat counterpart of the sale document that holds plain values instead of wrappers. LocalProps
 * names the four properties added at this level, and Props merges them with the
 * TradeBaseDocumentLight list through MergeProps.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO;

public class SaleBaseDocumentLight : TradeBaseDocumentLight
{
	protected new static readonly string[] LocalProps = new[]
	{
		nameof(PriceTypeId),
		nameof(Discount),
		nameof(ZeroVatRate),
		nameof(ElementsOfSetDocumentStatus),
	};

	public int PriceTypeId { get; set; }
	public decimal Discount { get; set; }
	public bool ZeroVatRate { get; set; }
	public short ElementsOfSetDocumentStatus { get; set; }
	public new List<SaleBasePositionLight> DocumentPositions { get; set; }
	public new static string[] Props => MergeProps(LocalProps, TradeBaseDocumentLight.Props);

}
