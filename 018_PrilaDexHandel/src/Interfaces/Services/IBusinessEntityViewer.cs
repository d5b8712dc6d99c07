namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Przeglądarka encji biznesowych
    /// </summary>
    public interface IBusinessEntityViewer
    {
        /// <summary>
        /// Wyświetla formatkę podglądu encji biznesowej
        /// </summary>
        /// <param name="id">Id encji</param>
        /// <param name="dataName">Nazwa relacji indetyfikującej encję</param>
        /// <returns></returns>
        bool ShowPreviewForm(int id, string dataName);

        /// <summary>
        /// Wyświetla formatkę edycji encji biznesowej
        /// </summary>
        /// <param name="id">Id encji</param>
        /// <param name="dataName">Nazwa relacji indetyfikującej encję</param>
        /// <returns></returns>
        bool ShowEditForm(int id, string dataName);

        /// <summary>
        /// Wyświetla formatkę tworzenia nowej encji biznesowej
        /// </summary>
        /// <param name="dataName">Nazwa relacji indetyfikującej encję</param>
        /// <returns></returns>
        bool ShowNewForm(string dataName);

        /// <summary>
        /// Checks access to preview for the entity. data is optional extra context.
        /// </summary>
        void VerifyAccessToPreview(int id, string dataName, object data = null);
        void VerifyAccessToEdit(int id, string dataName, object data = null);
        /// <summary>
        /// Checks access to create an entity of the given relation.
        /// </summary>
        void VerifyAccessToCreate(string dataName);
    }
}
