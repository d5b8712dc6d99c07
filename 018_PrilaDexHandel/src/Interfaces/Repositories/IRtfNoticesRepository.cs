namespace PrilaDex.Handel.Interfaces.Repositories;

/// <summary>
/// Reads and writes RTF notes in the RTFUwagi table. The element is identified by its id together
/// with a table id given as an int.
/// </summary>
public interface IRtfNoticesRepository
{
    /// <summary>
    /// Zapis uwagi tekstowej w tabeli RTFUwagi.
    /// </summary>
    /// <param name="elementId">ID Dokumentu</param>
    /// <param name="tableId">Table ID Dokumentu</param>
    /// <param name="content">Treść uwagi</param>
    void UpdateRtfNote(int elementId, int tableId, string content);

    /// <summary>
    /// Pobranie uwagi tekstowej w tabeli RTFUwagi.
    /// </summary>
    /// <param name="elementId">ID Dokumentu</param>
    /// <param name="tableId">Table ID Dokumentu</param>
    /// <returns>Treść uwagi dokumentu</returns>
    string GetRtfNote(int elementId, int tableId);
}
