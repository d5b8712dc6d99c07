/*
 * Hosts the shell's main window. Attach must be called once the container is ready. It wires the
 * resolved navigator's menu, command bindings, navigation tree and shown views into this window.
 * Command bindings the navigator gains later are copied only on Add actions.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.App.Interfaces;
using PrilaDex.Navigation.Interfaces;
using Unity;

namespace PrilaDex.Shell
{
    /// <summary>
    /// The main frame: shows the shell navigator's "MenuFile" items, command bindings, the
    /// navigation tree grouped by path, and the views the parts show in its view area.
    /// </summary>
    public partial class MainWindow : Window
    {
        private ShellNavigator navigator;

        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
        }

        public void Attach(IUnityContainer container)
        {
            navigator = container.Resolve<ShellNavigator>();
            navigator.MainWindow = this;
            // Keeps the title set in XAML when the product name is null.
            Title = container.Resolve<IApplicationInfo>().ProductNameWithLine ?? Title;

            MenuFile.ItemsSource = navigator.GetMenu("MenuFile");
            foreach (CommandBinding binding in navigator.CommandBindings)
                CommandBindings.Add(binding);
            navigator.CommandBindings.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                    foreach (CommandBinding binding in e.NewItems)
                        CommandBindings.Add(binding);
            };

            var items = new ListCollectionView(container.Resolve<InternalNavigationService>().Items);
            // Grouping by Path puts items that share a Path under one group header.
            items.GroupDescriptions.Add(new PropertyGroupDescription(nameof(InternalNavigationItem.Path)));
            NavigationItems.ItemsSource = items;

            navigator.ViewShown += (view, openViewParams) =>
            {
                ViewArea.Content = view;
                // A title in the open parameters wins. Otherwise the view's own control parameters
                // supply it, and the text is null when neither has one.
                ViewTitle.Text = openViewParams?.Title ?? (view as IHasControlParams)?.ControlParams?.Title;
            };
        }

        private void NavigationItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Runs the command only if the selection is a navigation item whose command can
            // execute.
            if (NavigationItems.SelectedItem is InternalNavigationItem item && item.Command.CanExecute(null))
                item.Command.Execute(null);
        }
    }
}
