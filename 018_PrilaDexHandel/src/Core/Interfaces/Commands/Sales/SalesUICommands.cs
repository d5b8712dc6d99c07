/*
 * Declares the shared routed commands of the sales-invoice windows. They cover creating, viewing
 * and editing invoices, list filters, clipboard copy, printing, fiscalization, selection,
 * attribution, VAT registers and contractor VAT checks. Waybills, debt collection and
 * recurring-invoice templates are covered as well. Each command is built once by a static
 * initializer and exposed read-only. Most use a field with a getter; a few use an auto-property or
 * a public readonly field, with the same sharing effect. Several commands share a label yet remain
 * distinct objects, because WPF matches bindings by instance, so each needs its own binding.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Sales
{
  /// <summary> Komendy GUI dla fakturek </summary>
  public static class SalesUICommands
  {
    #region Pozycja menu głównego
    /// <summary>
    /// The label is the Polish UI text; the Name string is what Command.Name reports.
    /// </summary>
    private static RoutedUICommand newSales = new RoutedUICommand("Nowa faktura", "NewSales", typeof(SalesUICommands));
    public static RoutedUICommand NewSales
    {
      get { return newSales; }
    }
    /// <summary>
    /// It has the same label as NewSales but is a separate object. The two can show identical text
    /// while different bindings handle them.
    /// </summary>
    private static RoutedUICommand newSalesCommandWithMenu = new RoutedUICommand("Nowa faktura", "NewSalesCommandWithMenu", typeof(SalesUICommands));
    public static RoutedUICommand NewSalesCommandWithMenu
    {
      get { return newSalesCommandWithMenu; }
    }
    /// <summary>
    /// ViewDocumentFromSalePositionst further below uses this same label and is still a distinct
    /// command.
    /// </summary>
    private static RoutedUICommand viewSaleDocument = new RoutedUICommand("Przeglądaj dokument sprzedaży", "ViewSaleDocument", typeof(SalesUICommands));
    public static RoutedUICommand ViewSaleDocument
    {
      get { return viewSaleDocument; }
    }
    #endregion

    #region Menu okna List....
    /// <summary>
    /// This list-window group holds edit, show, filter, dimension and clipboard commands. Each one
    /// is bound separately by whichever window offers it.
    /// </summary>
    private static RoutedUICommand editSales = new RoutedUICommand("Edytuj fakturę", "EditSales", typeof(SalesUICommands));
    public static RoutedUICommand EditSales
    {
      get { return editSales; }
    }
    private static RoutedUICommand showSaless = new RoutedUICommand("Pokaż fakturę", "ShowSaless", typeof(SalesUICommands));
    public static RoutedUICommand ShowSaless
    {
      get { return showSaless; }
    }
    private static RoutedUICommand addSalessFilter = new RoutedUICommand("Dodaj Filtr", "AddSalessFilter", typeof(SalesUICommands));
    public static RoutedUICommand AddSalessFilter
    {
      get { return addSalessFilter; }
    }
    private static RoutedUICommand removeSalessFilter = new RoutedUICommand("Usuń Filtr", "RemoveSalessFilter", typeof(SalesUICommands));
    public static RoutedUICommand RemoveSalessFilter
    {
      get { return removeSalessFilter; }
    }
   
    /// <summary>
    /// The command's Name matches the property name exactly, spelling included, so lookups by
    /// either give the same text.
    /// </summary>
    private static RoutedUICommand showAnaliticalDimensionsOfPositions = new RoutedUICommand("Wymiarowanie pozycji dokumentu", "ShowAnaliticalDimensionsOfPositions", typeof(SalesUICommands));
    public static RoutedUICommand ShowAnaliticalDimensionsOfPositions
    {
      get { return showAnaliticalDimensionsOfPositions; }
    }
   
    private static RoutedUICommand copyToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(SalesUICommands));
    public static RoutedUICommand CopyToClipboard
    {
      get { return copyToClipboard; }
    }

    #endregion

    #region Grupa przycisków drukowania
    /// <summary>
    /// The Name is PrintSale, without the trailing s that the property has.
    /// </summary>
    private static RoutedUICommand printSales = new RoutedUICommand("Wydruki", "PrintSale", typeof(SalesUICommands));
    public static RoutedUICommand PrintSales
    {
      get { return printSales; }
    }
    /// <summary> Komenda wywołująca menu podręczne z wydrukami </summary>
    public static RoutedUICommand PrintSalesMenu { get; } = new RoutedUICommand("Wydruki", "PrintSalesMenu", typeof(SalesUICommands));
    
    /// <summary>
    /// Fiscalization shares the print region but has no tie to the print commands beyond that
    /// grouping.
    /// </summary>
    private static RoutedUICommand fiscalizationSale = new RoutedUICommand("Fiskalizuj", "FiscalizationSale", typeof(SalesUICommands));
    public static RoutedUICommand FiscalizationSale
    {
      get { return fiscalizationSale; }
    }
    #endregion

    #region Grupa Separator
    /// <summary>
    /// This instance is not ProductUICommands.Separator: the two have the same label and Name but
    /// different owners and identities.
    /// </summary>
    private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(SalesUICommands));
    public static RoutedUICommand Separator
    {
      get { return _separator; }
    }
    #endregion

    /// <summary>
    /// This auto-property holds one shared instance, separate from the product export command of
    /// the same Name.
    /// </summary>
    public static RoutedUICommand ExportGridDataToExcel { get; } = new RoutedUICommand("Export do Excela", "ExportGridDataToExcel", typeof(SalesUICommands));

    #region Grupa przycisków zaznaczania wszystkich dokumentów
    /// <summary>
    /// SelectAll here has Name SelectAll, while the product version uses SelectAllProducts.
    /// ReverseSelection shares its Name with the product command but not its identity.
    /// </summary>
    private static RoutedUICommand selectAll = new RoutedUICommand("Zaznacz wszystkie", "SelectAll", typeof(SalesUICommands));
    public static RoutedUICommand SelectAll
    {
      get { return selectAll; }
    }
    private static RoutedUICommand reverseSelection = new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(SalesUICommands));
    public static RoutedUICommand ReverseSelection
    {
      get { return reverseSelection; }
    }
    #endregion

    #region Grupa Rejestry VAT
    /// <summary>
    /// SaleDocumentAttribution and SaleDocAttribution both show Dekretacja but are two objects with
    /// different Names. A binding for one does not catch the other.
    /// </summary>
    private static RoutedUICommand saleDocumentAttribution = new RoutedUICommand("Dekretacja", "SaleDocumentAttribution", typeof(SalesUICommands));
    public static RoutedUICommand SaleDocumentAttribution
    {
      get { return saleDocumentAttribution; }
    }
    private static RoutedUICommand saleDocAttribution = new RoutedUICommand("Dekretacja", "SaleDocAttribution", typeof(SalesUICommands));
    public static RoutedUICommand SaleDocAttribution
    {
      get { return saleDocAttribution; }
    }
    /// <summary>
    /// This command opens the VAT registers for a sale document. It lives in the same group as the
    /// attribution pair.
    /// </summary>
    private static RoutedUICommand saleDocumentVATRegisters = new RoutedUICommand("Rejestry VAT", "SaleDocumentVATRegisters", typeof(SalesUICommands));
    public static RoutedUICommand SaleDocumentVATRegisters
    {
      get { return saleDocumentVATRegisters; }
    }
    #endregion

    /// <summary>
    /// CheckContractorVAT, CheckContractorVIES and CheckContractorVatInKas are three independent
    /// commands, each bound on its own.
    /// </summary>
    private static RoutedUICommand checkContractorVAT = new RoutedUICommand("Sprawdź w VAT", "CheckContractorVAT", typeof(SalesUICommands));
    public static RoutedUICommand CheckContractorVAT
    {
      get { return checkContractorVAT; }
    }

    private static RoutedUICommand checkContractorVIES = new RoutedUICommand("Sprawdź w VIES", "CheckContractorVIES", typeof(SalesUICommands));
    public static RoutedUICommand CheckContractorVIES
    {
      get { return checkContractorVIES; }
    }
    
    /// <summary>
    /// The property is PaymentDocument, the label is Dokument wydania and the Name is
    /// PublishDocument. Code must bind through the property.
    /// </summary>
    private static RoutedUICommand paymentDocument = new RoutedUICommand("Dokument wydania", "PublishDocument", typeof(SalesUICommands));
    public static RoutedUICommand PaymentDocument
    {
      get { return paymentDocument; }
    }

    /// <summary>
    /// A single command stands for adding several items; how many are added is decided by its
    /// handler.
    /// </summary>
    private static RoutedUICommand addManyItems = new RoutedUICommand("Dodaj kilka pozycji", "AddManyItems", typeof(SalesUICommands));
    public static RoutedUICommand AddManyItems
    {
      get { return addManyItems; }
    }

    /// <summary>
    /// The Name is just Correction, shorter than the property name.
    /// </summary>
    private static RoutedUICommand saleDocumentCorrection = new RoutedUICommand("Korekta", "Correction", typeof(SalesUICommands));
    public static RoutedUICommand SaleDocumentCorrection
    {
      get { return saleDocumentCorrection; }
    }


    /// <summary>
    /// This is a public static readonly field rather than a property. It is still one shared
    /// instance, and XAML static references reach fields as well.
    /// </summary>
    public static readonly RoutedUICommand CheckContractorVatInKas = new RoutedUICommand("Sprawdź w KAS", "CheckContractorVatInKas", typeof(SalesUICommands));

    /// <summary>
    /// This command starts waybill generation from the sales side. It is separate from every
    /// command in WaybillsUICommands.
    /// </summary>
    private static RoutedUICommand generateWaybill = new RoutedUICommand("Generuj list przewozowy", "GenerateWaybill", typeof(SalesUICommands));
    public static RoutedUICommand GenerateWaybill
    {
      get { return generateWaybill; }
    }

    /// <summary>
    /// This opens the card index of sale positions. ViewDocumentFromSalePositionst is the command
    /// for jumping from a position to its document.
    /// </summary>
    private static RoutedUICommand showSalesPositionsCardIndex = new RoutedUICommand("Kartoteka pozycji", "ShowSalesPositionsCardIndex", typeof(SalesUICommands));
    public static RoutedUICommand ShowSalesPositionsCardIndex
    {
      get { return showSalesPositionsCardIndex; }
    }

    private static RoutedUICommand viewDocumentFromSalePositionst = new RoutedUICommand("Przeglądaj dokument sprzedaży", "ViewDocumentFromSalePositionst", typeof(SalesUICommands));
    public static RoutedUICommand ViewDocumentFromSalePositionst
    {
      get { return viewDocumentFromSalePositionst; }
    }

    /// <summary>
    /// Name ShowPreview is also used by ProductUICommands.ShowPreviewCommand, but the two are
    /// separate objects.
    /// </summary>
    private static RoutedUICommand showPreviewCommand = new RoutedUICommand("Wyświetl podgląd", "ShowPreview", typeof(SalesUICommands));
    public static RoutedUICommand ShowPreviewCommand
    {
      get { return showPreviewCommand; }
    }

    /// <summary>
    /// The Name is VindicationCommand, the same as the property name.
    /// </summary>
    private static RoutedUICommand vindicationCommand = new RoutedUICommand("Windykacja", "VindicationCommand", typeof(SalesUICommands));
    public static RoutedUICommand VindicationCommand
    {
      get { return vindicationCommand; }
    }

    #region Obsluga faktur cyklicznych
    /// <summary>
    /// CreateTemplateInvoice and ShowInvoiceTemplate share the label Definiowanie wzorca but have
    /// different Names and identities.
    /// </summary>
    private static RoutedUICommand createTemplateInvoice = new RoutedUICommand("Definiowanie wzorca", "CreateTemplateInvoice", typeof(SalesUICommands));
    public static RoutedUICommand CreateTemplateInvoice
    {
      get { return createTemplateInvoice; }
    }


    private static RoutedUICommand showInvoiceTemplate = new RoutedUICommand("Definiowanie wzorca", "ShowInvoiceTemplate", typeof(SalesUICommands));
    public static RoutedUICommand ShowInvoiceTemplate
    {
      get { return showInvoiceTemplate; }
    }

    /// <summary>
    /// This is the entry for the recurring-invoices view. The commands that follow act on templates
    /// or issue invoices from them.
    /// </summary>
    private static RoutedUICommand invoiceTemplate = new RoutedUICommand("Faktury cykliczne", "InvoiceTemplate", typeof(SalesUICommands));
    public static RoutedUICommand InvoiceTemplate
    {
      get { return invoiceTemplate; }
    }


    /// <summary>
    /// Issuing recurring invoices directly and issuing them to the buffer, the next command, are
    /// separate commands, so each action can be bound independently.
    /// </summary>
    private static RoutedUICommand issueInvoiceTemplate = new RoutedUICommand("Wystaw faktury cykliczne", "IssueInvoiceTemplate", typeof(SalesUICommands));
    public static RoutedUICommand IssueInvoiceTemplate
    {
      get { return issueInvoiceTemplate; }
    }

    private static RoutedUICommand createInvoiceToBuffer = new RoutedUICommand("Wystaw do bufora faktury cykliczne", "CreateInvoiceToBuffer", typeof(SalesUICommands));
    public static RoutedUICommand CreateInvoiceToBuffer
    {
      get { return createInvoiceToBuffer; }
    }
    /// <summary>
    /// Opening and removing a recurring-invoice template are a pair of commands distinct from
    /// TemplateInvoiceDelete and ShowTemplateDefinition below.
    /// </summary>
    private static RoutedUICommand showTemplateOfRecurringInvoice = new RoutedUICommand("Otwórz wzorzec faktury cyklicznej", "ShowTemplateOfRecurringInvoice", typeof(SalesUICommands));
    public static RoutedUICommand ShowTemplateOfRecurringInvoice
    {
      get { return showTemplateOfRecurringInvoice; }
    }
    private static RoutedUICommand removeRecurringInvoice = new RoutedUICommand("Usuń wzorzec faktury cyklicznej", "RemoveRecurringInvoice", typeof(SalesUICommands));
    public static RoutedUICommand RemoveRecurringInvoice
    {
      get { return removeRecurringInvoice; }
    }
   /// <summary>
   /// This is the entry for the template list itself.
   /// </summary>
   private static RoutedUICommand templateInvoice = new RoutedUICommand("Wzorce", "TemplateInvoice", typeof(SalesUICommands));
    public static RoutedUICommand TemplateInvoice
    {
      get { return templateInvoice; }
    }

    /// <summary>
    /// Its label is shorter than RemoveRecurringInvoice's, and it is a different command object.
    /// </summary>
    private static RoutedUICommand templateInvoiceDelete = new RoutedUICommand("Usuń wzorzec", "TemplateInvoiceDelete", typeof(SalesUICommands));
    public static RoutedUICommand TemplateInvoiceDelete
    {
      get { return templateInvoiceDelete; }
    }

    /// <summary>
    /// This opens the definition of a template and is the last command of the recurring-invoice
    /// group.
    /// </summary>
    private static RoutedUICommand showTemplateDefinition = new RoutedUICommand("Otwórz definicje wzorca", "ShowTemplateDefinition", typeof(SalesUICommands));
    public static RoutedUICommand ShowTemplateDefinition
    {
      get { return showTemplateDefinition; }
    }
    #endregion

  }

  
}
