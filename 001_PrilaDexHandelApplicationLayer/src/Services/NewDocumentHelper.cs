/*
 * Opens a new-document edit form through the card index forms navigator, filling OpenEditFormArgs
 * with the view name, the New state and the command sources, plus any kind, catalog and document
 * type ids it can find. One entry point takes the document type from the ExtraObject of an
 * operation command parameter. The generic entry point takes it from the current grid row or the
 * selected kind, looks it up by code in the repository and filters it through AcceptDocumentType.
 * Each attempt returns OK when the form opens and Access when the context denies access. Every
 * other case returns Failed, which the ElseMenu variant answers by clicking the options button
 * instead.
 */
using System;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Controls.Helpers;
using System.Windows.Input;
using PrilaDex.Common.Controls;
using System.Windows.Controls;
using PrilaDex.Handel.ApplicationLayer.Com;
using System.Windows;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// Helper umo¿liwiaj¹cy wyœwietlenie nowego dokumentu danego typu na podstawie wspomogania
    /// </summary>
    public class NewDocumentHelper
    {

        /// <summary>
        /// Used only by GetDocumentType to turn a document code into a DocumentType; set once in
        /// the constructor and never checked for null.
        /// </summary>
        public IDocumentTypeRepository DocumentTypeRepository { get; }

        /// <summary>
        /// Opens the form; a form counts as shown only when the result reports FormOpened.
        /// </summary>
        public ICardIndexFormsNavigator CardIndexFormsNavigator { get; }

        /// <summary>
        /// Konstuktor
        /// </summary>
        /// <param name="documentTypeRepository">Reposidory typu dokumentu</param>
        /// <param name="cardIndexFormsNavigator">Nawigator edycji karty</param>
        public NewDocumentHelper(IDocumentTypeRepository documentTypeRepository, ICardIndexFormsNavigator cardIndexFormsNavigator)
        {
            DocumentTypeRepository = documentTypeRepository;
            CardIndexFormsNavigator = cardIndexFormsNavigator; 
        }

        /// <summary>
        /// Wyœwietlenie nowego dokumentu na podstawie danych szcegó³owych
        /// </summary>
        /// <param name="cardIndexCommandParam">Komenda indeksu kart</param>
        /// <param name="context">Kontekst</param>
        /// <returns>Status rezultatu operacji</returns>
        public NewDocumentStatus ShowNewDocumentForm(CardIndexOperationCommandParam cardIndexCommandParam, NewDocumentContext context)
        {
            // A null parameter or context skips the access check entirely and ends in Failed, not
            // Access.
            if ((cardIndexCommandParam != null) && (context != null))
            {
                if(context.HasAccess())
                {
                    var argsEdit = new OpenEditFormArgs(context.ViewName, FormState.New, cardIndexCommandParam.Sources);
                    // Kind and catalog ids are added for every view except the one named here,
                    // whose form gets only the type fields below.
                    if (context.ViewName != "Dokument płatności")
                    {
                        // The true argument is passed to both selection helpers alike; an id is
                        // written to the arguments only when the helper returns a value.
                        var kindId = CardIndexPluginsDataHelper.GetSelectedKindId(cardIndexCommandParam, true);

                        var catalogId = CardIndexPluginsDataHelper.GetSelectedCatalogId(cardIndexCommandParam, true);
                        if (kindId.HasValue)
                            argsEdit["KindId"] = kindId.Value;
                        if (catalogId.HasValue)
                            argsEdit["CatalogId"] = catalogId.Value;
                    }

                    // The document type is optional here: without a DocumentType in ExtraObject
                    // the form still opens, just without the type and registry ids.
                    var dtype = cardIndexCommandParam.ExtraObject as DocumentType;
                    if (dtype != null)
                    {
                        argsEdit["DocumentTypeId"] = dtype.Id;
                        argsEdit["DocumentBaseType"] = dtype.Type;
                        argsEdit["RegistryId"] = dtype.RegisterId;
                    }

                    // When access is granted but the navigator does not open the form, execution
                    // falls through to Failed.
                    if (CardIndexFormsNavigator.OpenForm(argsEdit).FormOpened)
                        return NewDocumentStatus.OK;
                }
                else
                    return NewDocumentStatus.Access;
            }

            // Reached on null input or when the form did not open.
            return NewDocumentStatus.Failed;
        }

        /// <summary>
        /// Wyœwietlenie nowego dokumentu na podtawie kontekstu uruchomienia lub wyœwietlenie menu wyboru dostêpnych typów.
        /// </summary>
        /// <typeparam name="TDto">Typ DTO elementów w tabeli</typeparam>
        /// <typeparam name="TKind">Typ wspomogania</typeparam>
        /// <param name="sender">Komponent wywo³uj¹cy</param>
        /// <param name="e">Parametry wykonania</param>
        /// <param name="context">kontekst wykonania</param>
        public void ShowNewDocumentFormElseMenu<TDto, TKind>(object sender, ExecutedRoutedEventArgs e, NewDocumentContext context)
            where TDto: class
            where TKind : class, ICartIndexKind, new()
        {
            // Only Failed triggers the menu; an Access result means access was denied, so no menu
            // is offered.
            if (ShowNewDocumentForm<TDto, TKind>(sender, e, context) == NewDocumentStatus.Failed)
                ShowNewDocumentMenu(sender);
        }

        /// <summary>
        /// Wyœwietlenie nowego dokumentu na podstawie wspomagania z menu lub wykorzystania aktualnego wria w tabeli
        /// </summary>
        /// <typeparam name="TDto">Typ DTO elementów w tabeli</typeparam>
        /// <typeparam name="TKind">Typ wspomogania</typeparam>
        /// <param name="sender">Obiekt powoduj¹cy wykonanie akcji</param>
        /// <param name="e">Informacje o parametrach akcji</param>
        /// <param name="context">kontekst wykonania</param>
        public NewDocumentStatus ShowNewDocumentForm<TDto, TKind>(object sender, ExecutedRoutedEventArgs e, NewDocumentContext context)
            where TDto : class
            where TKind : class, ICartIndexKind, new()
        {
            // The control comes from the sender or, failing that, from the command parameter;
            // without it the method returns Failed.
            var cardIndex = GetCardIndexControl(sender, e);

            if ((cardIndex != null) && (context != null))
            {
                // Unlike the other overload, this expects a CardIndexCommandParam; any other
                // parameter type leads to Failed.
                var cardIndexCommandParam = e.Parameter as CardIndexCommandParam;
                if (cardIndexCommandParam != null)
                {
                    DocumentType docType = null;
                    // The row's type takes precedence. For example, if the current row names an
                    // accepted code and a kind is also selected, the row's type is used, yet the
                    // kind's Id is still written as KindId below.
                    if (context.UseCurrentItemType)
                        docType = ItemType(cardIndexCommandParam.CurrentItem);
                    // The kind is read even when the row already gave a type, because its Id is
                    // passed to the form whenever one is selected.
                    var kind = CardIndexPluginsDataHelper.GetSelectedKind<TDto, TKind>(cardIndex, true);
                    if ((kind != null) && (docType == null))
                        docType = KindType(kind);
                    // Access is checked only after a type has been resolved, so an unresolved type
                    // returns Failed even for a user without access, which then lets the ElseMenu
                    // variant show the menu.
                    if (docType != null)
                    {
                        if (context.HasAccess())
                        {
                            var argsEdit = new OpenEditFormArgs(context.ViewName, FormState.New, cardIndexCommandParam.Sources);

                            if (kind != null)
                                argsEdit["KindId"] = kind.Id;

                            // The catalog is read from the control here, whereas the non-generic
                            // overload reads it from the command parameter.
                            var catalogId = CardIndexPluginsDataHelper.GetSelectedCatalogId(cardIndex, true);
                            if (catalogId.HasValue)
                                argsEdit["CatalogId"] = catalogId.Value;

                            argsEdit["DocumentTypeId"] = docType.Id;
                            argsEdit["DocumentBaseType"] = docType.Type;

                            if (CardIndexFormsNavigator.OpenForm(argsEdit).FormOpened)
                                return NewDocumentStatus.OK; 
                        }
                        else
                            return NewDocumentStatus.Access;
                    }
                }
            }

            return NewDocumentStatus.Failed;
        }

        /// <summary>
        /// Wyœwietlenie przycisku otwieraj¹cego menu standardowe Xpf
        /// </summary>
        /// <param name="sender">Obiekt powoduj¹cy wykonanie akcji</param>
        public static void ShowNewDocumentMenu(object sender)
        {
            // The sender is cast directly to FrameworkElement, and the search for the button named
            // OptionsButton starts at its parent. Nothing happens when no such button is found.
            var button = VisualTreeHelpers.FindChild<Button>(((FrameworkElement)sender).Parent, "OptionsButton");
            if (button != null)
            {
                // A synthetic Click event on the button stands in for the user pressing it, so the
                // button's own handlers open the menu.
                var rea = new RoutedEventArgs(Button.ClickEvent);
                button.RaiseEvent(rea);
            }
        }

        /// <summary>
        /// Pobranie kontrolki indeksu kart w bie¿¹cym kontekœcie
        /// </summary>
        /// <param name="sender">Obiekt wywo³uj¹cy akcjê</param>
        /// <param name="e">Informacje o parametrach uruchomienia</param>
        /// <returns>Kontrolka indeksu kart</returns>
        public static CardIndexControl GetCardIndexControl(object sender, ExecutedRoutedEventArgs e)
        {
            // A CardIndexControl sender is used as is. Otherwise the control is requested from the
            // command parameter, and null is returned when neither source gives one.
            var cardIndex = sender as CardIndexControl;
            if (cardIndex == null)
                cardIndex = (e.Parameter as CardIndexCommandParam)?.GetInterface<CardIndexControl>();
            return cardIndex;
        }

        private DocumentType KindType(ICartIndexKind kind)
        {
            return GetDocumentType(KindTypeName(kind));
        }

        private DocumentType ItemType(object item)
        {
            return GetDocumentType(ItemTypeName(item));
        }

        /// <summary>
        /// Shared by both resolvers: null or empty names and rejected types both yield null, so
        /// callers only test for null.
        /// </summary>
        private DocumentType GetDocumentType(string typeName)
        {
            if (!string.IsNullOrEmpty(typeName))
            {
                // The name is treated as a document code. A type that is not found is null and is
                // rejected by AcceptDocumentType.
                var docType = DocumentTypeRepository.GetByDocumentCode(typeName);
                if (AcceptDocumentType(docType))
                    return docType;
            }
            return null;
        }

        /// <summary>
        /// Metoda sprawdza czy mo¿na wykorzystaæ wskazany indeksowany typ
        /// </summary>
        /// <param name="docType">Typ dokumentu wybrany</param>
        /// <returns>Czy to typ dokumentu handlowego</returns>
        private bool AcceptDocumentType(DocumentType docType)
        {
            // A null lookup result is rejected, so a missing code never resolves to a type.
            if (docType == null)
                return false;

            // Works as a deny list: the types named below, including None, are refused, and every
            // other value, including any not named here, is accepted.
            switch(docType.Type)
            {
                case DocumentTypeEnum.None:
                case DocumentTypeEnum.ZamowienieOdbiorcy:
                case DocumentTypeEnum.OfertaZaku:
                case DocumentTypeEnum.PotwierdzenieZamowienia:
                case DocumentTypeEnum.PrzyjecieZewnetrzneNaMagazyn:
                case DocumentTypeEnum.RaportZMagazynu:
                case DocumentTypeEnum.DokumentWydaniaNaZewnatrz:
                case DocumentTypeEnum.PrzyjecieWewnetrzneNaMagazyn:
                case DocumentTypeEnum.WydanieWewnetrzneZMagazynu:
                case DocumentTypeEnum.ProjektZamowieniaDostawcy:
                case DocumentTypeEnum.ZamowienieDostawcy:
                case DocumentTypeEnum.ZlecenieTransportowe:
                case DocumentTypeEnum.ProtokolOdbioruTowarow:
                case DocumentTypeEnum.ZamowienieWewnetrzne:
                case DocumentTypeEnum.WydanieDlaProduckji:
                case DocumentTypeEnum.PrzyjecieZProdukcji:
                case DocumentTypeEnum.MagazynTowarowZwroconych:
                case DocumentTypeEnum.ProtokolOdbiorowyTowaruZwroconego:
                case DocumentTypeEnum.WydanieTowarowZwroconych:
                case DocumentTypeEnum.PrzesuniecieMiedzyMagazynami:
                case DocumentTypeEnum.ZamowienieTransportu:
                case DocumentTypeEnum.ZamowienieSerwisu:
                case DocumentTypeEnum.WyposazenieSerwisu:
                case DocumentTypeEnum.PlanUsluzCyklicznych:
                case DocumentTypeEnum.ZlecenieSerwisowe:
                case DocumentTypeEnum.ZlecenieCRM:
                case DocumentTypeEnum.ZlecenieProdukcji:
                case DocumentTypeEnum.PrzychodProdukcji:
                case DocumentTypeEnum.ProtokolKontroliProdukcji:
                case DocumentTypeEnum.WymiarProdukcji:
                case DocumentTypeEnum.PozycjaProdukcji:
                case DocumentTypeEnum.WybranyOperatorProdukcji:
                case DocumentTypeEnum.OperacjaProdukcji:
                case DocumentTypeEnum.ZasobProdukcji:
                case DocumentTypeEnum.ProjektKalkulacji:
                case DocumentTypeEnum.KalkulacjaProdukcyjna:
                case DocumentTypeEnum.ProjektOkresyKalkulacji:
                case DocumentTypeEnum.NumeruSeryjny:
                case DocumentTypeEnum.Numer:
                case DocumentTypeEnum.Jednostka:
                case DocumentTypeEnum.Zasob:
                case DocumentTypeEnum.TowarKompletowany:
                case DocumentTypeEnum.KomponentTowaruKompletowanego:
                case DocumentTypeEnum.LokacjaMagazynowa:
                case DocumentTypeEnum.KlasyfikacjaTowaru:
                case DocumentTypeEnum.CechaTowaru:
                    return false;

                default:
                    return true;
            }
        }

        private string KindTypeName(ICartIndexKind kind)
        {
            // A DocumentBaseType of zero counts as a kind without a document type, so its
            // DocumentType string is ignored.
            if ((kind != null) && (kind.DocumentBaseType != 0))
                return kind.DocumentType;
            return null;
        }

        private string ItemTypeName(object item, string property)
        {
            if (item != null)
            {
                try
                {
                    // GetProperty with typeof(string) only matches a public property of that name
                    // whose type is string, so a property of another type gives null rather than a
                    // converted value.
                    if (item.GetType().GetProperty(property, typeof(string)) != null)
                        return ReflectionHelper.GetPropertyValue(item, property) as string;
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        private string ItemTypeName(object item)
        {
            if (item != null)
            {
                // The name is read from the row data returned by the grid helper, not from the
                // item itself; if the helper returns null, there is no name.
                var data = BaseGridControl.GetThreadSafeRowData(item);
                if (data != null)
                {
                    // TypeDoc is tried first and DocumentType second; the first non-empty value
                    // wins, and an empty string counts as no name.
                    var name = ItemTypeName(data, "TypeDoc");
                    if (!string.IsNullOrEmpty(name))
                        return name;

                    name = ItemTypeName(data, "DocumentType");
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
            }
            return null;
        }
    }
}
