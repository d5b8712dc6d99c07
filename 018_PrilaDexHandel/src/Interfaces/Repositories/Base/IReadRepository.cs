using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Base
{
  /// <summary>
  /// Repozytorium tylko do odczytu
  /// </summary>
  /// <typeparam name="T">Typ obiektu, którym repozytorium zarządza</typeparam>
  public interface IReadRepository<out T>
  {
    /// <summary>
    /// Pobranie obiektu po id
    /// </summary>
    /// <param name="id">unikalny identyfikator obiektu</param>
    /// <returns>Obiekt wskazany przez id</returns>
    T GetById(int id);

    /// <summary>
    /// Pobranie wszystkich obiektów
    /// </summary>
    /// <returns>Lista obiektów</returns>
    IEnumerable<T> GetAll();

    /// <summary>
    /// Pobranie obiektów wg predykatu
    /// </summary>
    /// <param name="predicate">Predykat</param>
    /// <returns>Lista obiektów spełniający predykat</returns>
    IEnumerable<T> GetAll(Predicate<T> predicate);
  }
}
