namespace PrilaDex.Handel.Interfaces.Repositories.Base
{
  /// <summary>
  /// Repozytorium zapisu
  /// </summary>
  /// <typeparam name="T">Typ obiektu, którym repozytorium zarządza</typeparam>
  public interface IWriteRepository<in T>
  {
    /// <summary>
    /// Dodawnie obiektu
    /// </summary>
    /// <param name="entity">Obiekt</param>
    void Add(T entity);

    /// <summary>
    /// Kasowania obiektu
    /// </summary>
    /// <param name="entity">Obiekt</param>
    void Delete(T entity);

    /// <summary>
    /// Edycja obiektu
    /// </summary>
    /// <param name="entity">Obiekt</param>
    void Edit(T entity);
  }
}
