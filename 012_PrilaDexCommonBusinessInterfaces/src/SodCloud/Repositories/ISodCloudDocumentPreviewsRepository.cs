namespace PrilaDex.Common.Business.Interfaces.SodCloud.Repositories
{
	using PrilaDex.Common.Business.Interfaces.SodCloud.DTO;

	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Previews are keyed by document Guid, and every lookup and removal uses that key.
	/// </summary>
	public interface ISodCloudDocumentPreviewsRepository
	{
		/// <summary>
		/// Pobierz sodCloudDocumentPreview.
		/// </summary>
		/// <param name="documentGuid">Unikalny identyfikator dokumentu.</param>
		/// <returns>Zwracane sodCloudDocumentPreview, lub wartość domyślna.</returns>
		SodCloudDocumentPreviewDTO GetById(Guid documentGuid);

		/// <summary>
		/// Pobierz listę sodCloudDocumentPreview.
		/// </summary>
		/// <param name="documentIds">Unikalne identyfikatory dokumentu.</param>
		/// <returns>Zwracane sodCloudDocumentPreview, lub wartość domyślna.</returns>
		IList<SodCloudDocumentPreviewDTO> GetByList(IList<Guid> documentIds);

		/// <summary>
		/// Dodaj sodCloudDocumentPreview.
		/// </summary>
		/// <param name="sodCloudDocumentPreview">Obiekt sodCloudDocumentPreview.</param>
		void Add(SodCloudDocumentPreviewDTO sodCloudDocumentPreview);

		/// <summary>
		/// Sprawdź czy dokument o przekazanym <paramref name="documentGuid"/> istnieje w bazie.
		/// </summary>
		/// <param name="documentGuid">Unikalny identyfikator dokumentu.</param>
		/// <returns>True - jeżeli istnieje, false w przeciwnym wypadku.</returns>
		bool IsExist(Guid documentGuid);

		/// <summary>
		/// Usuń sodCloudDocumentPreview.
		/// </summary>
		/// <param name="documentGuid">Unikalny identyfikator dokumentu.</param>
		bool Remove(Guid documentGuid);
	}
}
