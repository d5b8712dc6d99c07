using System;
using System.Drawing;

using PrilaDex.DocumentsRepository;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
	/// <summary>
	/// Informacje o akcji dokumentu do rejestracji.
	/// </summary>
	public class RegistrableSupportedDocumentAction
	{
		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="performer" />  jest pust¹ referencj¹,
		///  - w pozosta³ych zmiennych pustymi referencjami s¹ tymczasowo ustawianie defaultowe metody
		/// </exception>
		public RegistrableSupportedDocumentAction(Guid uniqueId, PerformAction performer,
			IsActionEnabled isEnabled, IsActionEnabledForData isEnabledForData,
			IsActionEnabledForDocuments isEnabledForDocuments, Image image)
		{
			// Only uniqueId and performer are required; every other argument may be null.
			if (uniqueId == Guid.Empty)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "uniqueId");
			if (performer == null)
				throw new ArgumentException(PluginExceptions.NullOrEmptyArgument, "performer");

			// A null isEnabled is replaced by a delegate that always returns true, so IsEnabled is
			// never null after construction.
			if (isEnabled == null)
				this.isEnabled = new IsActionEnabled(IsActionEnabledDefault);
			else
				this.isEnabled = isEnabled;
			// Unlike isEnabled, these two get no default and may stay null, so callers must check
			// them before invoking.
			this.isEnabledForData = isEnabledForData;
			this.isEnabledForDocuments = isEnabledForDocuments;

			this.uniqueId = uniqueId;
			this.performer = performer;
			// The image reference is kept as given and may be null.
			this.image = image;
		}

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="performer" />  jest pust¹ referencj¹,
		///  - w pozosta³ych zmiennych pustymi referencjami s¹ tymczasowo ustawianie defaultowe metody
		/// </exception>
		public RegistrableSupportedDocumentAction(Guid uniqueId, PerformAction performer,
			IsActionEnabled isEnabled, IsActionEnabledForData isEnabledForData, Image image)
			: this(uniqueId, performer, isEnabled, isEnabledForData, null, image)
		{ }

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="performer" />  jest pust¹ referencj¹,
		///  - w pozosta³ych zmiennych pustymi referencjami s¹ tymczasowo ustawianie defaultowe metody
		/// </exception>
		public RegistrableSupportedDocumentAction(Guid uniqueId, PerformAction performer,
			IsActionEnabled isEnabled, Image image)
			: this(uniqueId, performer, isEnabled, null, image)
		{ }

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="performer" />  jest pust¹ referencj¹,
		///  - w pozosta³ych zmiennych pustymi referencjami s¹ tymczasowo ustawianie defaultowe metody
		/// </exception>
		public RegistrableSupportedDocumentAction(Guid uniqueId, PerformAction performer, Image image)
			: this(uniqueId, performer, null, image)
		{ }

		/// <exception cref="ArgumentException">Gdy
		///  <paramref name="uniqueId" />  jest Guid.Empty, lub
		///  <paramref name="performer" />  jest pust¹ referencj¹,
		///  - w pozosta³ych zmiennych pustymi referencjami s¹ tymczasowo ustawianie defaultowe metody
		/// </exception>
		public RegistrableSupportedDocumentAction(Guid uniqueId, PerformAction performer)
			: this(uniqueId, performer, null)
		{ }

		/// <summary>
		/// Unikalny id rodzaju akcji.
		/// </summary>
		public Guid UniqueId
		{
			get { return uniqueId; }
		}
		/// <summary>
		/// Metoda którà ma siê wykonaæ akcja.
		/// </summary>
		public PerformAction Performer
		{
			get { return performer; }
		}
		/// <summary>
		/// Metoda sprawdzaj¹ca, czy ta akcja powinna byæ wykonana dla elementu dokumentowego.
		/// </summary>
		public IsActionEnabled IsEnabled
		{
			get { return isEnabled; }
		}
		/// <summary>
		/// Metoda sprawdzaj¹ca, czy ta akcja powinna byæ wykonana dla elementu dokumentowego, z uwzglednieniem tresci dokumentu w bazie danych.
		/// </summary>
		public IsActionEnabledForData IsEnabledForData
		{
			get { return isEnabledForData; }
		}
		/// <summary>
		/// Metoda sprawdzaj¹ca, czy ta akcja powinna byæ wykonana dla elementu dokumentowego, z uwzglednieniem dokumentu i tresci dokumentu w bazie danych.
		/// </summary>
		public IsActionEnabledForDocuments IsEnabledForDocuments
		{
			get { return isEnabledForDocuments; }
		}
		/// <summary>
		/// Obrazek skojarzony z danym dokumentem.
		/// </summary>
		public Image Image
		{
			get { return image; }
		}

		// Privates
		private readonly Guid uniqueId;
		private readonly PerformAction performer;
		private readonly IsActionEnabled isEnabled;
		private readonly IsActionEnabledForData isEnabledForData;
		private readonly IsActionEnabledForDocuments isEnabledForDocuments;
		private readonly Image image;
		// Methods
		private static bool IsActionEnabledDefault()
		{
			return true;
		}

		/// <summary>
		/// Returns the Guid text, because this class carries no name.
		/// </summary>
		public override string ToString()
		{
			return UniqueId.ToString();
		}
	}
}
