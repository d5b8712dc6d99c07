using System.Collections.Generic;
using System.Xml.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.Interfaces.DTO.History;

namespace PrilaDex.Handel.Interfaces.Services.History
{
    /// <summary>
    ///     Defines semantic for change history records for entities.
    /// </summary>
    public interface IEntityHistoryInterpreter
    {
         /// <summary>
         /// Reports whether this interpreter handles records for the given entity data name.
         /// </summary>
         bool IsSupported(string dataName);
         /// <summary>
         /// Produces a text description of the changes in a history record, built from the entity
         /// XML and the computed change entries.
         /// </summary>
         string DescribeChanges(ChangeHistory changeHistoryDto, XDocument xEntityData, IList<ChangeHistoryEntry> changes);

        /// <summary>
        /// Marks whether there is a semantic for a given change record that marks the record as modified.
        /// </summary>
        /// <param name="dataName">Name of the entity this record describes.</param>
        /// <param name="xPreviousState">XML property collection change record describes.</param>
        /// <param name="changes">List of calculated change records for given entity.</param>
        /// <param name="change">Change history record that contains XML element.</param>
        /// <param name="valueElement">XML element with property value.</param>
        /// <returns>Whether there is a semantic for a given change record that marks the record as modified.</returns>
        bool MarkAsModified(string dataName, XDocument xPreviousState, IList<ChangeHistoryEntry> changes, ChangeHistoryEntry change, XElement valueElement);
    }
}
