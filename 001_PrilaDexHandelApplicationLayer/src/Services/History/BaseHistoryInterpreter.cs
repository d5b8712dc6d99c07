/*
 * Builds a Polish text summary of one change-history record and decides which field-level XML
 * changes count as real modifications. The public DescribeChanges writes a header with the entity
 * noun, the modification kind, the user and the time. Only for the Modified kind does it add a
 * section from the protected DescribeChanges overload, which by default counts the important
 * changes. MarkAsModified is the negation of ShouldIgnoreChange, so subclasses change filtering by
 * overriding that one method, and change wording through EntityName and the protected overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.History;
using PrilaDex.Handel.Interfaces.Services.History;

namespace PrilaDex.Handel.ApplicationLayer.Services.History
{
    public class BaseHistoryInterpreter : IEntityHistoryInterpreter
    {
        public virtual bool IsSupported(string dataName)
        {
            // Every data name is accepted, whatever its value.
            return true;
        }

        public virtual string DescribeChanges(ChangeHistory changeHistoryDto, XDocument xEntityData, IList<ChangeHistoryEntry> changes)
        {
            // The stored integer is cast without a check, so a value that GetModificationName does
            // not handle throws ArgumentOutOfRangeException while the header is being built.
            var modificationType = (ChangeHistoryModificationType)changeHistoryDto.ModificationType;

            var sb = new StringBuilder();
            sb.AppendLine($"{EntityName} '{changeHistoryDto.EntityName}' został {GetModificationName(modificationType)} przez {changeHistoryDto.CreatedByUser} {changeHistoryDto.CreatedDateTime}.");

            if (modificationType == ChangeHistoryModificationType.Modified)
            {
                // The string first argument selects the protected overload, so a subclass override
                // changes only this section and leaves the header as it is.
                var sbInner = DescribeChanges(changeHistoryDto.DataName, xEntityData, changes);

                // An empty builder means the overload found nothing to report, so a fixed 'no
                // registered changes' line is written in its place.
                if (sbInner.Length > 0)
                {
                    sb.Append(sbInner);
                }
                else
                {
                    sb.AppendLine("Brak zarejestrowanych zmian.");
                }
            }

            return sb.ToString();
        }
        
        public virtual bool MarkAsModified(
            string dataName, 
            XDocument xPreviousState, 
            IList<ChangeHistoryEntry> changes, 
            ChangeHistoryEntry change,
            XElement valueElement)
        {
            // True keeps the change; the decision rests entirely on ShouldIgnoreChange.
            return !ShouldIgnoreChange(dataName, xPreviousState, changes, change, valueElement);
        }
        
        /// <summary>
        /// Noun that starts the header line; subclasses override it to name their own entity.
        /// </summary>
        protected virtual string EntityName => "Obiekt";

        protected virtual StringBuilder DescribeChanges(string dataName, XDocument xEntityData, IList<ChangeHistoryEntry> changes)
        {
            var sb = new StringBuilder();

            // For example, three changes of which two have IsChangeImportant set give 'Liczba pól
            // w których zmieniono wartość: 2.'; with none set, the builder stays empty.
            if (changes.Any(x => x.IsChangeImportant))
            {
                sb.AppendLine($"Liczba pól w których zmieniono wartość: {changes.Count(x => x.IsChangeImportant)}.");
            }

            return sb;
        }

        protected virtual bool ShouldIgnoreChange(
            string dataName, 
            XDocument xPreviousState, 
            IList<ChangeHistoryEntry> changes,
            ChangeHistoryEntry change,
            XElement valueElement)
        {
            // Changes flagged IsCollectionValue are never ignored here; only single-value changes
            // go through the filters below.
            if (!change.IsCollectionValue)
            {
                // Opisujemy tylko pola wartościowe
                var name = change.XPath.Name();

                // Ignorujemy zmianę pola "Id".
                if (name == "Id")
                    return true;

                // Ignorujemy dodanie/utratę pustej wartości w elemencie.
                if (change.Type == XmlElementChangeType.Added
                    || change.Type == XmlElementChangeType.Removed)
                {
                    // For Added and Removed, only the value of OrginalXElement is checked: an
                    // empty value is skipped, while a value such as 'x' is kept.
                    if (string.IsNullOrEmpty(change.OrginalXElement.Value))
                        return true;

                }

                // Ignorujemy zmianę pustej wartości w elemencie.
                if (change.Type == XmlElementChangeType.Changed
                    && string.IsNullOrEmpty(change.ValueBeforeChange) 
                    && string.IsNullOrEmpty(change.OrginalXElement.Value))
                    return true;
            }

            // Any change that gets past the filters is reported.
            return false;
        }

        /// <summary>
        /// Returns the Polish participle that completes the 'został …' sentence of the header.
        /// </summary>
        protected static string GetModificationName(ChangeHistoryModificationType modificationType)
        {
            switch (modificationType)
            {
                case ChangeHistoryModificationType.Created:
                    return "utworzony";

                case ChangeHistoryModificationType.Issued:
                    return "wystawiony";

                case ChangeHistoryModificationType.Modified:
                    return "zmodyfikowany";

                case ChangeHistoryModificationType.Removed:
                    return "usunięty";

                default:
                    // Kinds outside these four throw, which aborts the whole public
                    // DescribeChanges call.
                    throw new ArgumentOutOfRangeException(nameof(modificationType));
            }
        }

        /// <summary>
        /// Unlike GetModificationName this never throws: Changed, and any other kind apart from
        /// Added and Removed, maps to 'Zmieniono'.
        /// </summary>
        protected static string XmlElementChangeTypeToAction(XmlElementChangeType xmlElementChangeType)
        {
            switch (xmlElementChangeType)
            {
                case XmlElementChangeType.Added:
                    return "Dodano";

                case XmlElementChangeType.Removed:
                    return "Usunięto";

                default:
                    return "Zmieniono";
            }
        }
    }
}
