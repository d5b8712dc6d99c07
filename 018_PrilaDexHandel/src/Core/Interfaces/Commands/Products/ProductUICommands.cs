/*
 * Declares the routed commands that product windows bind to. They cover main-menu actions,
 * list-window actions, selection, printing, export, preview and import. Each command is built once
 * by a static initializer and handed out read-only, so menus, toolbars and bindings share one
 * instance per action. The first constructor argument is the label shown in the UI, the second is
 * the command's Name, and the third ties it to this class as owner. No handler code runs here; a
 * window's CommandBinding decides what each command does.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Products
{
  /// <summary> Komendy GUI dla towarów </summary>
  public static class ProductUICommands
  {
    #region Pozycja menu głównego
    /// <summary>
    /// Because this is a static field, the command exists before any window is built. XAML static
    /// references and code-behind bindings therefore resolve to the same object.
    /// </summary>
    private static RoutedUICommand newProduct = new RoutedUICommand("Nowy towar", "NewProduct", typeof(ProductUICommands));
    public static RoutedUICommand NewProduct
    {
      get { return newProduct; }
    }
    private static RoutedUICommand newProductCopy = new RoutedUICommand("Kopia towaru", "NewProductCopy", typeof(ProductUICommands));
    public static RoutedUICommand NewProductCopy
    {
      get { return newProductCopy; }
    }
    private static RoutedUICommand editProduct = new RoutedUICommand("Edytuj towar", "EditProduct", typeof(ProductUICommands));
    public static RoutedUICommand EditProduct
    {
      get { return editProduct; }
    }
    private static RoutedUICommand viewProduct = new RoutedUICommand("Przeglądaj towar", "ViewProduct", typeof(ProductUICommands));
    public static RoutedUICommand ViewProduct
    {
      get { return viewProduct; }
    }
    #endregion

    #region Menu okna List....
    /// <summary>
    /// These list-window commands are distinct instances, so a window must bind each one separately
    /// to have it handled.
    /// </summary>
    private static RoutedUICommand showProducts = new RoutedUICommand("Pokaż towary", "ShowProducts", typeof(ProductUICommands));
    public static RoutedUICommand ShowProducts
    {
      get { return showProducts; }
    }
    private static RoutedUICommand openNewProductsTab = new RoutedUICommand("Pokaż towary w nowej zakładce", "OpenNewProductsTab", typeof(ProductUICommands));
    public static RoutedUICommand OpenNewProductsTab
    {
      get { return openNewProductsTab; }
    }
    private static RoutedUICommand addProductsFilter = new RoutedUICommand("Dodaj Filtr", "AddProductsFilter", typeof(ProductUICommands));
    public static RoutedUICommand AddProductsFilter
    {
      get { return addProductsFilter; }
    }
    private static RoutedUICommand publishProductInSalesChannel = new RoutedUICommand("Publikuj produkt w kanale sprzedarzy", "PublishProductInSalesChannel ", typeof(ProductUICommands));
    public static RoutedUICommand PublishProductInSalesChannel
    {
      get { return publishProductInSalesChannel; }
    }
    private static RoutedUICommand removeProductsFilter = new RoutedUICommand("Usuń Filtr", "RemoveProductsFilter", typeof(ProductUICommands));
    public static RoutedUICommand RemoveProductsFilter
    {
      get { return removeProductsFilter; }
    }
    #endregion

    #region Grupa Separator
    /// <summary>
    /// Its label is a single dash. This object is not SalesUICommands.Separator, so a binding
    /// registered for one never handles the other.
    /// </summary>
    private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(ProductUICommands));
    public static RoutedUICommand Separator
    {
      get { return _separator; }
    }
    #endregion

    /// <summary>
    /// The label matches SalesUICommands.CopyToClipboard, but this command is a separate object
    /// with its own Name.
    /// </summary>
    private static RoutedUICommand copyProductToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyProductToClipboard", typeof(ProductUICommands));
    public static RoutedUICommand CopyProductToClipboard
    {
      get { return copyProductToClipboard; }
    }

    private static RoutedUICommand manageColumnView = new RoutedUICommand("Zarządzaj widokiem kolumn", "ManageColumnView", typeof(ProductUICommands));
    public static RoutedUICommand ManageColumnView
    {
      get { return manageColumnView; }
    }

    private static RoutedUICommand deleteProduct = new RoutedUICommand("Usuń towar", "DeleteProduct", typeof(ProductUICommands));
    public static RoutedUICommand DeleteProduct
    {
      get { return deleteProduct; }
    }

    private static RoutedUICommand printProduct = new RoutedUICommand("Wydruki", "PrintProduct", typeof(ProductUICommands));
    public static RoutedUICommand PrintProduct
    {
      get { return printProduct; }
    }
    
    /// <summary>
    /// This auto-property with an initializer gives one shared instance, just like the
    /// field-and-getter pairs. It is still a different object from the Sales export command that
    /// uses the same Name.
    /// </summary>
    public static RoutedUICommand ExportGridDataToExcel { get; } = new RoutedUICommand("Export do Excela", "ExportGridDataToExcel", typeof(ProductUICommands));
    
    #region Grupa przycisków zaznaczania wszystkich dokumentów
    /// <summary>
    /// ReverseSelection also exists in SalesUICommands as another object. Handlers bound to the
    /// Sales pair do not run for these product commands.
    /// </summary>
    private static RoutedUICommand selectAllProducts = new RoutedUICommand("Zaznacz wszystkie", "SelectAllProducts", typeof(ProductUICommands));
    public static RoutedUICommand SelectAllProducts
    {
      get { return selectAllProducts; }
    }
    private static RoutedUICommand reverseSelection = new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(ProductUICommands));
    public static RoutedUICommand ReverseSelection
    {
      get { return reverseSelection; }
    }
    #endregion

    #region Grupa wspólne jednostki (miary), towary i pakiety
    /// <summary>
    /// Command.Name reads ShowPreview, not ShowPreviewCommand. That is the same string the Sales
    /// preview command uses, although the two are separate objects.
    /// </summary>
    private static RoutedUICommand showPreviewCommand = new RoutedUICommand("Wyświetl podgląd", "ShowPreview", typeof(ProductUICommands));
    public static RoutedUICommand ShowPreviewCommand
    {
      get { return showPreviewCommand; }
    }
    #endregion


    /// <summary>
    /// Import sits outside the regions but follows the same pattern: one eager, shared instance
    /// with no handler attached here.
    /// </summary>
    private static RoutedUICommand importProducts = new RoutedUICommand("Importuj towary", "ImportProducts", typeof(ProductUICommands));
    public static RoutedUICommand ImportProducts
    {
      get { return importProducts; }
    }
  }
}
