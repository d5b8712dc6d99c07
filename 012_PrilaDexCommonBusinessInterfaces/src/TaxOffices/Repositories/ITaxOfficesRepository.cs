namespace PrilaDex.Common.Business.Interfaces.TaxOffices.Repositories
{
	using PrilaDex.Common.Application;
	using PrilaDex.Common.Business.Interfaces.TaxOffices.DTO;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Repozytorium zawiera metody pobierające dane powiązane z jednostkami organizacyjnymi.
    /// </summary>
    public interface ITaxOfficesRepository
	{
	    /// <summary>
	    /// Metoda pobiera unikalną kolekcję obiektów typu <see cref="TaxOfficeShortDTO"/> dla których relacja spełnia warunki z <paramref name="workingContext"/>.
	    /// </summary>
	    /// <param name="workingContext">
	    /// Instancja klasy zawierająca informacje dotyczące działającego kontekstu aplikacji.
	    /// </param>
	    /// <returns>
	    /// Referencja do obiektu zawierającego unikalną kolekcję danych typu <see cref="IQueryable{TaxOfficeShortDTO}"/>.
	    /// </returns>
	    IQueryable<TaxOfficeShortDTO> GetTaxOfficeShortDTOs(WorkingContext workingContext);

		/// <summary>
		/// Pobiera unikalną kolekcję obiektów typu <see cref="TaxOfficeShortDTO"/> odfiltrowaną po numerze rachunku bankowego.
		/// </summary>
		/// <param name="accountNumber">
		/// Numer rachunku bankowego.
		/// </param>
		/// <returns>
		/// Lista obiektów typu <see cref="TaxOfficeShortDTO"/>.
		/// </returns>
		List<TaxOfficeShortDTO> GetTaxOfficeShortDTOsByBankAccount(string accountNumber);
	}
}
