/*
 * Holds Polish user messages for foreign orders: a missing release document definition, a required
 * realisation deadline, and the reasons an order position cannot be divided.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
#pragma warning disable MA0048
    public static class ForeignOrderDocumentMessages
#pragma warning restore
    {
        /// <summary>
        /// TradeBaseDocumentMessages holds an identical text as a separate constant, so editing one
        /// does not change the other.
        /// </summary>
        public const string ForeignOrderHasNoDefinitionOfReleaseDocument = "Nie można utworzyć dokumentu magazynowego.\nWskaż dokument wydania w definicji typu zamówienia obcego.";
        public const string RealisationDeadlineIsRequired = "Termin realizacji jest wymagany.";
        //Dividing position
        public const string PositionToDivideAdvanceInvoiceFiscal = "Faktury zaliczkowe zawierające pozycje zaliczkowe powiązane z tą pozycją zostały już zafiskalizowane, ich automatyczny podział jest niemożliwy.";
        public const string PositionToDivideAdvanceInvoiceCorrected = "Faktury zaliczkowe zawierające pozycje zaliczkowe powiązane z tą pozycją zostały już skorygowane, ich automatyczny podział jest niemożliwy.";
        /// <summary>
        /// The two CannotEdit texts differ in cause: one names a disabled work parameter, the other
        /// a missing user permission.
        /// </summary>
        public const string PositionToDivideAdvanceInvoiceCannotEditParameter = "Parametr pracy \"Możliwość edycji wystawionego dokumentu\" jest wyłączony, co nie pozwala na edycję faktury zaliczkowej powiązanej z tą pozycją zamówienia. Brak możliwości automatycznego podziału pozycji.";
        public const string PositionToDivideAdvanceInvoiceCannotEditPermission = "Użytkownik nie ma prawa do edycji wystawionego dokumentu handlowego, co nie pozwala na edycję faktury zaliczkowej powiązanej z tą pozycją zamówienia. Brak możliwości automatycznego podziału pozycji.";
        /// <summary>
        /// Both in-division texts ask the user to save the order before dividing again; the first
        /// concerns another position, the second the chosen one.
        /// </summary>
        public const string OtherPositionInDivision = "Inna pozycja jest w trakcie podziału. Zapisz zamówienie, aby dokonać kolejnego podziału.";
        public const string PositionToDivideAlreadyInDivision = "Pozycja w trakcie podziału. Zapisz zamówienie, aby dokonać kolejnego podziału.";
        public const string PositionToDivideIsElementOfSet = "Pozycja typu \"Element kompletu\" nie może zostać podzielona.";
        public const string PositionToDivideIsSet = "Pozycja typu \"Komplet\" nie może zostać podzielona.";
        public const string PositionToDivideZeroValue = "Pozycja, która ma zostać podzielona nie może mieć wartości zerowej.";
        public const string PositionToDivideNoProductId = "Nie wybrano towaru w pozycji, która ma zostać podzielona.";
        /// <summary>
        /// This message covers the case of no selected row; the next one covers more than one.
        /// </summary>
        public const string PositionToDivideNotSelected = "Nie wskazano pozycji, która ma zostać podzielona. Zaznacz odpowiedni wiersz.";
        public const string PositionToDivideMoreThanOneSelected = "Można podzielić tylko jedną pozycję na raz. Zaznacz tylko jeden wiersz.";



    }
}
