/*
 * Holds the validation messages shown to users for bonus (discount) corrections. Two helpers
 * insert the limit value or the document type shortcut into the text. The remaining messages are
 * fixed constant strings.
 */
namespace PrilaDex.Handel.ApplicationLayer.Consts
{
     public static class BonusCorrectionMessages
     {
          /// <summary>
          /// isNet chooses between the net and gross labels, so MaxDiscountExceeded(50, false)
          /// produces a message ending in "50 brutto.".
          /// </summary>
          public static string MaxDiscountExceeded(decimal maxDiscount, bool isNet = true)
              => $"Maksymalna wartość rabatu nie może przekroczyć {maxDiscount} {(isNet ? "netto" : "brutto")}.";

          public static string NoDocumentTypePermission(string docTypeShortcut)
              => "Brak uprawnień do typu dokumentu '" + docTypeShortcut + "'.";

          public const string DiscountZero = "Wartość rabatu musi być różna od 0.";
          public const string DocumentTypeEmpty = "Typ dokumentu jest wymagany.";
          public const string DocumentNumerationEmpty = "Seria dokumentu jest wymagana.";
          public const string PercentDiscountRange = "Rabat procentowy musi mieścić się w zakresie od -100 do 100.";
          public const string PeriodEndBeforeStart = "Data końca okresu korekty nie może być mniejsza od daty początku.";
          public const string PeriodFieldRequired = "Pole własne 'Korekta zbiorcza - Okres faktury korygowanej' jest wymagane przez KSeF i musi być wypełnione.";
     }
}
