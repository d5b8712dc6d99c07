using System;
using System.Globalization;

using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Informacje o statusie dokumentu jako elementu dokumentowym definiowanym
	/// przez rozszerzenie.
	/// </summary>
	public class InstallableSupportedDocumentStatus
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty.
		/// </exception>
		public InstallableSupportedDocumentStatus(Guid uniqueId, Guid typeUniqueId)
		{
			// typeUniqueId is not checked; Guid.Empty means no status type is given.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");

			this.uniqueId = uniqueId;
			this.typeUniqueId = typeUniqueId;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty.
		/// </exception>
		public InstallableSupportedDocumentStatus(Guid uniqueId)
			: this(uniqueId, Guid.Empty)
		{ }

		/// <summary>
		/// Unikalny id typu.
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Identyfikator typu statusu.
		/// </summary>
		public Guid TypeUniqueId
		{
			get { return typeUniqueId; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly Guid typeUniqueId;

		public override string ToString()
		{
			// With a type set the text takes the form "[typeGuid] statusGuid"; with no type only
			// the status Guid is returned.
			if (typeUniqueId != Guid.Empty)
				return String.Format(CultureInfo.InvariantCulture,
					"[{0}] {1}", typeUniqueId.ToString(), uniqueId.ToString());
			else
				return uniqueId.ToString();
		}
	}
}
