namespace PrilaDex.Reports.Services.Services.Api.Navigator
{
    using System.Windows;
    using System.Windows.Data;
    using System.Linq;
    using System.Windows.Controls;


    /// <summary>
    /// Registry service for managing and creating PMF views.
    /// </summary>
    public class PmfViewRegistry : Symfonia.MF.Reports.Interface.ILocator.IPmfViewRegistry
    {
    
        /// <summary>
        /// The navigation service used for view navigation.
        /// </summary>
        private readonly Symfonia.MF.Reports.Interface.ILocator.INavigationService _navigationService;
        /// <summary>
        /// Executor of attributes actions.
        /// </summary>
        public Symfonia.MF.Reports.Common.MethodExecutor<Symfonia.MF.Reports.Common.PmfViewRegistryMethod> Executor { get; } =  new Symfonia.MF.Reports.Common.MethodExecutor<Symfonia.MF.Reports.Common.PmfViewRegistryMethod>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PmfViewRegistry" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service used for view navigation.</param>
        public PmfViewRegistry(Symfonia.MF.Reports.Interface.ILocator.INavigationService navigationService)
        {
            // Held so every template can record the view shown when it was built.
            this._navigationService = navigationService;
        }

        /// <summary>
        /// Creates a navigation data template from a control type and view model.
        /// </summary>
        /// <param name="control">Type of the view to create.</param>
        /// <param name="viewModel">View model instance for data binding.</param>
        /// <returns>NavigationDataTemplate for the specified view.</returns>
        public Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate CreateNavigationDataTemplate(System.Type control, object viewModel) => Executor.ExecuteMethod(
            () =>
            {
                // Create factory for the control type
                System.Windows.FrameworkElementFactory factory = new System.Windows.FrameworkElementFactory( control );
                // A null view model leaves the DataContext unbound, so the created view inherits
                // the DataContext from its parent.
                this.SetDataContext( factory, viewModel );
                // Create navigation template
                Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate template = GetNavigationDataTemplate( factory );
                return template;
            }, Symfonia.MF.Reports.Common.PmfViewRegistryMethod.CreateNavigationDataTemplate, control, viewModel);

        /// <summary>
        /// Gets or creates a navigation data template for the specified view.
        /// </summary>
        /// <param name="control">Type of the view to create.</param>
        /// <param name="viewModel">View model type to resolve from IoC container.</param>
        /// <returns>NavigationDataTemplate for the specified view.</returns>
        public Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate CreateNavigationDataTemplate(System.Type control, System.Type viewModel)=> Executor.ExecuteMethod(
            () =>
            {
                // Create factory for the control type
                System.Windows.FrameworkElementFactory factory = new System.Windows.FrameworkElementFactory( control );
                // Resolve view model from IoC if provided
                if ( viewModel != null )
                {
                    // The view model type is resolved from the default CommunityToolkit Ioc
                    // container at call time, and a type that is not registered yields null.
                    // Whether each call gets a new instance or a shared one depends on how that
                    // type was registered.
                    object vm = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService( viewModel );
                    this.SetDataContext( factory, vm );
                }

                // Create navigation template
                Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate template = GetNavigationDataTemplate( factory );
                return template;
            }, Symfonia.MF.Reports.Common.PmfViewRegistryMethod.CreateNavigationDataTemplate, control, viewModel);

        /// <summary>
        /// Sets the data context for a framework element factory.
        /// </summary>
        /// <param name="factory">Framework element factory to modify.</param>
        /// <param name="instance">Instance to set as the data context.</param>
        public void SetDataContext(System.Windows.FrameworkElementFactory factory, object instance)=> Executor.ExecuteMethod( () =>
        {
            // With a null instance the factory is left unchanged, and no binding is added.
            if ( instance is not null )
            {
                // The binding reads the DataContext property of the given instance, not the
                // instance itself. A plain object without such a property therefore yields no
                // DataContext.
                System.Windows.Data.Binding bindingToMyObject = new System.Windows.Data.Binding( "DataContext" ) { Source = instance };
                // Each element built from the factory gets this binding, so every copy of the view
                // follows the same source.
                factory.SetBinding( System.Windows.FrameworkElement.DataContextProperty, bindingToMyObject );
            }
        }, Symfonia.MF.Reports.Common.PmfViewRegistryMethod.CreateDataContextProperty, factory, instance);

        /// <summary>
        /// Gets the navigation data template.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <returns>NavigationDataTemplate.</returns>
        public Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate GetNavigationDataTemplate(System.Windows.FrameworkElementFactory factory) =>  Executor.ExecuteMethod(
            () =>
            {
                // Create navigation template with the factory
                Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate template = new Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate { PreviousTemplate = _navigationService.SelectedView, VisualTree = factory };
                // PreviousTemplate holds the view that was selected when the template was built,
                // not when it is shown. Building templates ahead of time therefore records an
                // older view.
                return template;
            }, Symfonia.MF.Reports.Common.PmfViewRegistryMethod.GetNavigationTemplate, factory);
    }
}
