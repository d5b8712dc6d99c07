namespace PrilaDex.Reports.Services.Controls.LoadingOverlay
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;


    /// <summary>
    /// Provides a visual overlay for use when full screen operations are performed.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    public partial class LoadingOverlayControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The progress text dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProgressTextProperty;

        /// <summary>
        /// The progress visibility dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProgressVisibilityProperty;

        /// <summary>
        /// The dependency properties are registered once per type, before any instance exists, so
        /// the property wrappers can use them.
        /// </summary>
        static LoadingOverlayControl()
        {
            // An empty string by default means the overlay shows no text until a caller sets one.
            ProgressTextProperty = System.Windows.DependencyProperty.Register( nameof( ProgressText ), typeof( string ), typeof( LoadingOverlayControl ), new System.Windows.PropertyMetadata( string.Empty ) );
            // Collapsed by default: the progress part stays hidden and takes no layout space until
            // it is made visible.
            ProgressVisibilityProperty = System.Windows.DependencyProperty.Register( nameof( ProgressVisibility ), typeof( System.Windows.Visibility ), typeof( LoadingOverlayControl ), new System.Windows.PropertyMetadata( System.Windows.Visibility.Collapsed ) );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingOverlayControl" /> class.
        /// </summary>
        public LoadingOverlayControl()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Gets or sets the text displayed to the user to explain what process is being currently executed.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string ProgressText
        {
            // The wrapper only passes values through to the dependency property. Bindings and
            // styles set the value directly and bypass any logic placed here.
            get { return (string)this.GetValue( ProgressTextProperty ); }
            set { this.SetValue( ProgressTextProperty, value ); }
        }

        /// <summary>
        /// Gets or sets the visibility for progress visibility.
        /// </summary>
        /// <value>
        /// The visibility.
        /// </value>
        public System.Windows.Visibility ProgressVisibility
        {
            get { return (System.Windows.Visibility)this.GetValue( ProgressVisibilityProperty ); }
            set { this.SetValue( ProgressVisibilityProperty, value ); }
        }
    }
}
