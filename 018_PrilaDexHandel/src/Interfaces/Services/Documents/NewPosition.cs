/*
 * Two value types that carry a new document position together with its product. XSourceRow is
 * computed on each read from Position, so it reflects whatever Position holds at that moment.
 * NewPositionClipboard adds the unit, description and quantity copied from the clipboard.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public struct NewPosition : INewPosition
	{
		public BasePositionLight Position { get; set; }
		public Product Product { get; set; }
		public BasePosition XSourceRow => Position.GetXSourceRow<BasePosition>();
	}

	public struct NewPositionClipboard : INewPositionClipboard, INewPosition
	{
		public BasePositionLight Position { get; set; }
		public Product Product { get; set; }
		public string CopiedUnitOfMeassure { get; set; }
		public string CopiedDescription { get; set; }
		public decimal? Quantity { get; set; }

		public BasePosition XSourceRow => Position.GetXSourceRow<BasePosition>();

		/// <summary>
		/// Copies the position and product from any INewPosition, then stores the clipboard values.
		/// Because this is a struct, the change applies to the variable it is called on, not to
		/// copies passed by value.
		/// </summary>
		public void SetFromINewPositionAndClipboard(INewPosition pos, string description, string unitOfMeassure, decimal? quantity)
		{
			Position = pos.Position;
			Product = pos.Product;

			CopiedDescription = description;
			CopiedUnitOfMeassure = unitOfMeassure;
			Quantity = quantity;
		}
	}
}
