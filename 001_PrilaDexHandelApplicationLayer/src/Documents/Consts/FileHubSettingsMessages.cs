/*
 * Builds the default notification text from a fixed Polish sentence with two placeholder tags, for
 * the company and the document number. The tags are public static fields that are not readonly, so
 * changing them changes the generated text.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class FileHubSettingsMessages
    {
        public static String FileHubNotificationCompanyTag = "#firma";
        public static String FileHubNotificationDocumentNumberTag = "#numerDok";

        public static string GetFileHubDefaultNotificationText()
        {
            // The company tag appears twice: once in the sentence and once in the sign-off after
            // the line break.
            return "Pragniemy poinformować, że firma " + FileHubNotificationCompanyTag +" przesłała do Ciebie link z załącznikami do faktury o numerze " + FileHubNotificationDocumentNumberTag +" z programu Lorvomex." + Environment.NewLine + "Pozdrawiamy, " + FileHubNotificationCompanyTag +".";
        }
    }
}
