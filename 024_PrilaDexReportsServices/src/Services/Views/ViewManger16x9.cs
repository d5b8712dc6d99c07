/*
 * Holds grid layout values as bindable properties. Each setter stores its value and raises
 * PropertyChanged through ObservableObject, even when the value is unchanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrilaDex.Reports.Services.Interfaces.Views;

namespace PrilaDex.Reports.Services.Services.Views;

public class ViewManger16x9 : ObservableObject, IViewManager
{
    private double _bomItemsSourceWidth = 1010;
    /// <summary>
    /// The defaults give 4 columns by 4 rows, 16 per page, and four items of width 245 take 980 of
    /// the 1010 width. The values are independent: setting Columns or Rows does not update
    /// ItemsPerPage.
    /// </summary>
    private int _itemsPerPage = 16;
    private double _bomItemWidth = 245;
    private int _columns = 4;
    private int _rows = 4;

    public double BomItemsSourceWidth
    {
        get => _bomItemsSourceWidth;
        set
        {
            _bomItemsSourceWidth = value;
            OnPropertyChanged(nameof(BomItemsSourceWidth));
        }
    }

    public int ItemsPerPage
    {
        get => _itemsPerPage;
        set
        {
            _itemsPerPage = value;
            OnPropertyChanged(nameof(ItemsPerPage));
        }
    }

    public double BomItemWidth
    {
        get => _bomItemWidth;
        set
        {
            _bomItemWidth = value;
            OnPropertyChanged(nameof(BomItemWidth));
        }
    }

    public int Columns
    {
        get => _columns;
        set
        {
            _columns = value;
            OnPropertyChanged(nameof(Columns));
        }
    }

    public int Rows
    {
        get => _rows;
        set
        {
            _rows = value;
            OnPropertyChanged(nameof(Rows));
        }
    }
}
