/*
 * Document groups for contact persons, numbered from 1. Only All and Sale carry a Description
 * text.
 */
using System.ComponentModel;

namespace PrilaDex.Common.Business.Interfaces.ContactPersons.Enums
{
    public enum ContactPersonDocumentTypes
    {
        [Description("Wszystkie dokumenty")]
        All = 1,

        [Description("Dokumenty sprzedaży")]
        Sale = 2,

        Customer = 3,

        FileHub = 4
    }
}
