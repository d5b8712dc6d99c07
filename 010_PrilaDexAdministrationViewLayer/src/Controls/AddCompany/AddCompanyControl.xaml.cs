/*
 * WPF user control that creates its view model when it loads, giving it the Unity container and a
 * message box service tied to the hosting window, and reports a fixed 910 by 620 size through
 * ControlParams.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.ViewLayer.Services;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ViewLayer.Controls.AddCompany;

public partial class AddCompanyControl : UserControl, IHasControlParams
{
    #region private fields

    private Unity.IUnityContainer _container;

    #endregion

    public AddCompanyControl()
    {
        this.ControlParams = new ControlParams("", new Size(910, 620));

        this.InitializeComponent();
    }

    public AddCompanyControl(Unity.IUnityContainer container)
        : this()
    {
        _container = container;

        // The view model is built on Loaded because Window.GetWindow finds a window only once the
        // control is in a window's tree.
        this.Loaded += AddCompanyControl_Loaded;
    }

    private void AddCompanyControl_Loaded(object sender, RoutedEventArgs e)
    {
        var window = Window.GetWindow(this);

        // Only the container constructor subscribes to Loaded, so the parameterless one leaves
        // DataContext unset.
        this.DataContext = ViewModelSource.Create(() => new AddCompanyWindowViewModel(
            new AddCompanyWindowMessageBoxService(_container, window), _container));
    }

    #region IHasControlParams Members

    public ControlParams ControlParams { get; protected set; }

    #endregion
}
