namespace PrilaDex.Handel.Interfaces.DataPersistence
{
    /// <summary>
    /// Interface for class, which create new entity from that will be UI Layer dependend,
    /// and then copy all data to existing DTO object. It is simple implementation of Adapter
    /// pattern.
    /// </summary>
    /// <typeparam name="TDTO">DTO used for data persistence.</typeparam>
    public interface IViewModelToDTOMapper<TDTO>
    {
        /// <summary>
        /// Copy values from View Model to DTO entity.
        /// </summary>
        /// <param name="entityToMapOnto">Mapping result.</param>
        /// <returns>Mapped DTO entity.</returns>
        TDTO MapViewModelToDTO(TDTO entityToMapOnto);

        /// <summary>
        /// Persists the mapped DTO and returns an integer result.
        /// </summary>
        int StoreObject(TDTO entity);
    }
}
