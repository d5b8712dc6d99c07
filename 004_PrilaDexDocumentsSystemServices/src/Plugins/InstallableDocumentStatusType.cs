using System;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Informacje o obs³ugiwanym typie statusu dokumentu (definicja w s³owniku).
	/// </summary>
	public class InstallableDocumentStatusType :
		InstallableDictionaryElement
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableDocumentStatusType(
			Guid uniqueId, string symbol, string name, string description)
			: base(uniqueId, Documents.PredefinedResources.Dictionaries.StateTypes.Guid,
			symbol, name, description)
		{ }
	}
}
