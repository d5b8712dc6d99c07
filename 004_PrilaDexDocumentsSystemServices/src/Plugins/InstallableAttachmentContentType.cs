using System;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
	/// <summary>
	/// Definicja treœci za³¹cznika oczekiwanej przez dany typ dokumentu.
	/// </summary>
	public class InstallableAttachmentContentType :
		InstallableDictionaryElement
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="name" />  jest pusty lub pusta referencja.
		/// </exception>
		public InstallableAttachmentContentType(
			Guid uniqueId, string symbol, string name, string description)
			: base(uniqueId, Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Guid,
			symbol, name, description)
		{ }
	}
}
