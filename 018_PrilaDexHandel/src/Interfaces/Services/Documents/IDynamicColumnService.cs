namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.DTO;
    using Symfonia.Common.Defs;
    using Symfonia.Common.StructTree.Struct;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Serwis zarządzający dynamicznymi pozycjami w dokumentach GO
    /// </summary>
    public interface IDynamicColumnService
    {
        /// <summary>
        /// Zwraca definicje dynamicznych kolumn dla wskazanego dokumentu.
        /// </summary>
        /// <param name="guid">Identyfikator dokumentu</param>
        /// <returns>Słownik definicji dynamicznych kolumn. Kluczem jest nazwa kolumny dla klientów Dekretacji FK, wartością jest definicja kolumny</returns>
        /// <remarks>
        /// Sprzedaż BLL
        /// Kontroler: SaleDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Zakup BLL
        /// Kontroler:PurchaseDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Inwnetaryzacja BLL
        /// Kontroler:InventoryDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Zam. Zew. BLL
        /// Kontroler:ForeignOrderDocumentController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Paragon BLL
        /// Kontroler:ReceiptController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// PozycjaFaktura BLL
        /// Kontroler:SaleDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// KolPozycjaZakup BLL
        /// Kontroler:PurchaseDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        /// PozycjaInwentaryzacja BLL
        ///
        /// Kontroler:InventoryDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        /// </remarks>
        IDictionary<string, DynamicColumnDef> GetDynamicColumnsDefinitions(string guid);

        /// <summary>
        /// Zwraca definicje dynamicznych kolumn dla wskazanego dokumentu.
        /// </summary>
        /// <param name="guid">Identyfikator dokumentu</param>
        /// <returns>Słownik definicji dynamicznych kolumn. Kluczem jest nazwa kolumny dla klientów Dekretacji FK, wartością jest definicja kolumny</returns>
        /// <remarks>
        /// Sprzedaż BLL
        /// Kontroler: SaleDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Zakup BLL
        /// Kontroler:PurchaseDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Inwnetaryzacja BLL
        /// Kontroler:InventoryDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Zam. Zew. BLL
        /// Kontroler:ForeignOrderDocumentController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// Paragon BLL
        /// Kontroler:ReceiptController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// PozycjaFaktura BLL
        /// Kontroler:SaleDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        ///
        /// KolPozycjaZakup BLL
        /// Kontroler:PurchaseDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        /// PozycjaInwentaryzacja BLL
        ///
        /// Kontroler:InventoryDocumentsController i InvoiceTemplateController
        /// Metoda:PL.GRID.DynamicPositionColumnsDefinitions
        /// - wpis synchronizujący dynamiczne kolumny
        /// </remarks>
        IDictionary<string, DynamicColumnDef> GetDynamicPositionColumnsDefinitions(string guid);

        /// <summary>
        /// Zwraca słownik wymiarów przypisanych do dynamicznych kolumn z ich wartościami.
        /// </summary>
        /// <param name="dynamicFields">Pola dynamicznych kolumn</param>
        /// <param name="columnDefinitions">Definicje dynamicznych kolumn</param>
        /// <returns>Słownik z definicjami wymiarów z wartościami</returns>
        Dictionary<IIdentifier, object> GetClasificationDimensionsValues(IDictionary<string, object> dynamicFields, IDictionary<string, DynamicColumnDef> columnDefinitions);

        /// <summary>
        /// Metoda atualizująca w nagłówku dokumentu/tabeli wymiary dla wszystkich kolumn
        /// </summary>
        /// <param name="type">Typ dokumentu aktualnie wyświetlany w obszarze roboczym</param>
        /// <param name="dim">Dane wymiarów w kolekcji</param>
        Type GetColumnType(Type type, IClasificationDimension dim);
    }
}
