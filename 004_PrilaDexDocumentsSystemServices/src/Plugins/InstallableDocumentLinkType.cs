using System;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Informacje o obs³ugiwanym typie powi¹zania (definicja w s³owniku).
	/// </summary>
	public class InstallableDocumentLinkType :
		InstallableDictionaryElement
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableDocumentLinkType(
			Guid uniqueId, string symbol, string name, string description)
			: base(uniqueId, Documents.PredefinedResources.Dictionaries.LinkTypes.Guid,
			symbol, name, description)
		{ }
	}
}
