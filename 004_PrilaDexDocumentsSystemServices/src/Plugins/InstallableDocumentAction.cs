using System;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Informacje o obs³ugiwanej akcji (definicja w s³owniku akcji).
	/// </summary>
	public class InstallableDocumentAction :
		InstallableDictionaryElement
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableDocumentAction(
			Guid uniqueId,
			string symbol,
			string name,
			string description)
			: base(uniqueId, Documents.PredefinedResources.Dictionaries.Actions.Guid,
			symbol, name, description)
		{ }

		/// <summary>
		/// Adds nothing to the base behaviour; the action's name is returned.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}
	}
}
