/*
 * Builds Polish permission-denied messages by concatenating user and object names into fixed text;
 * the class is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.Interfaces.Consts
{
    [ExcludeFromCodeCoverage]
    public static class PermissionMessages
    {
        /// <summary>
        /// A null name becomes empty text, leaving an empty pair of quotes.
        /// </summary>
        public static string NoInventoryPermissionMessage(string userName, string inventoryName) =>
            "Użytkownik '" + userName + "' nie ma prawa przeglądania dokumentów w magazynie '" + inventoryName + "'.";
        public static string NoDepartmentPermissionMessage(string userName, string departmentName) =>
            "Użytkownik '" + userName + "' nie ma prawa przeglądania dokumentów w dziale '" + departmentName + "'.";
        public static string NoPermissionToChangeMarker(string userName) =>
            "Użytkownik '" + userName + "' nie ma prawa do zmiany znacznika.";
        /// <summary>
        /// Unlike the other three messages, this one does not wrap the user name in quotes.
        /// </summary>
        public static string NoImportExportPermissionMessage(string userName) =>
            "Użytkownik " + userName + " nie ma prawa do przeprowadzania operacji importu lub eksportu danych.";
    }
}
