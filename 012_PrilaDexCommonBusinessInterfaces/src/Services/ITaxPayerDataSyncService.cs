using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Business.Interfaces.Services
{
    /// <summary>
    /// Serwis przeznaczony do synchronizacji i aktualizacji danych kontrahenta, opierając się na danych z portalu bialalista.mf.gov.pl
    /// </summary>
    /// <typeparam name="TDto">Obiekt DTO zawierający dane kontrahenta</typeparam>
    public interface ITaxPayerDataSyncService<TDto>
        where TDto: IComplexTypeWrapper
    {
        /// <summary>
        /// Wysyła zapytanie do portalu bialalista.mf.gov.pl w celu synchronizacji i aktualizacji danych
        /// </summary>
        /// <param name="dto">Obiekt DTO zawierający dane kontrahenta</param>
        /// <param name="key">Identyfikator używany do wyszukania kontrahenta</param>
        /// <returns><c>True</c> jeśli operacja się powiodła, w przeciwnym wypadku <c>False</c></returns>
        bool DataSync(TDto dto, string key);
        /// <summary>
        /// Wysyła zapytanie do portalu bialalista.mf.gov.pl w celu synchronizacji i aktualizacji danych na podstawie NIP
        /// </summary>
        /// <param name="dto">Obiekt DTO zawierający dane kontrahenta</param>
        /// <param name="key">NIP używany do wyszukania kontrahenta</param>
        /// <returns><c>True</c> jeśli operacja się powiodła, w przeciwnym wypadku <c>False</c></returns>
        bool DataSyncByNip(TDto dto, string key);
        /// <summary>
        /// Wysyła zapytanie do portalu bialalista.mf.gov.pl w celu synchronizacji i aktualizacji danych na podstawie KRS
        /// </summary>
        /// <param name="dto">Obiekt DTO zawierający dane kontrahenta</param>
        /// <param name="key">KRS używany do wyszukania kontrahenta</param>
        /// <returns><c>True</c> jeśli operacja się powiodła, w przeciwnym wypadku <c>False</c></returns>
        bool DataSyncByKrs(TDto dto, string key);
        /// <summary>
        /// Wysyła zapytanie do portalu bialalista.mf.gov.pl w celu synchronizacji i aktualizacji danych na podstawie REGON
        /// </summary>
        /// <param name="dto">Obiekt DTO zawierający dane kontrahenta</param>
        /// <param name="key">REGON używany do wyszukania kontrahenta</param>
        /// <returns><c>True</c> jeśli operacja się powiodła, w przeciwnym wypadku <c>False</c></returns>
        bool DataSyncByRegon(TDto dto, string key);
    }
}
