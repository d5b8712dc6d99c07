using System;

using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Informacje o typie powi¹zania jako elementu dokumentowym definiowanym
	/// przez rozszerzenie.
	/// </summary>
	public class InstallableSupportedDocumentLinkType
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty.
		/// </exception>
		public InstallableSupportedDocumentLinkType(Guid uniqueId, bool onlyOne)
		{
			// Only uniqueId is checked; by default onlyOne is false.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");

			this.uniqueId = uniqueId;
			this.onlyOne = onlyOne;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty.
		/// </exception>
		public InstallableSupportedDocumentLinkType(Guid uniqueId)
			: this(uniqueId, false)
		{ }

		/// <summary>
		/// Unikalny id typu.
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Czy w danym dokumencie mo¿e byæ wiêcej ni¿ jeden dokument powi¹zany
		/// okreœlony takim typem dokumentu.
		/// </summary>
		public bool OnlyOne
		{
			get { return onlyOne; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly bool onlyOne;

		/// <summary>
		/// Returns the Guid text, because this class carries no name.
		/// </summary>
		public override string ToString()
		{
			return uniqueId.ToString();
		}
	}
}
