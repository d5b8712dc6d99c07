using System;

using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Informacje o obs³ugiwanej roli podmiotu (definicja w s³owniku).
	/// </summary>
	public class InstallableDocumentSubjectRole :
		InstallableDictionaryElement
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="symbol" />  jest pusty lub pusta referencja, lub
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableDocumentSubjectRole(
			Guid uniqueId, string symbol, string name, string description)
			: base(uniqueId, Documents.PredefinedResources.Dictionaries.SubjectRoles.Guid,
			symbol, name, description)
		{ }
	}
}
