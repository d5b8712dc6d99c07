using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls
{

    public class ErrorMessageControl : UserControl, System.Windows.Markup.IComponentConnector
    {

        internal Button CloseButton;

        #region Public Properties

        private string errorMessage;
        public string ErrorMessage
        {
            get 
            { 
                return errorMessage; 
            }
            set
            {
                errorMessage = value;
            }
        }

        #endregion

        #region Constructors

        public ErrorMessageControl(string errorMessage)
        {
            this.InitializeComponent();
            this.errorMessage = errorMessage;
            this.DataContext = this;
        }

        #endregion

        #region Event Handlers

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Window.GetWindow(this);
            parentWindow.DialogResult = true;
        }

        #endregion

        // Private variables
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            #pragma warning disable 1591
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            
            System.Uri resourceLocater = new System.Uri("/PrilaDex.Common.Controls;component/errormessagecontrol.xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #pragma warning restore 1591
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            if (connectionId == 1)
            {
                this.CloseButton = ((System.Windows.Controls.Button)(target));
                this.CloseButton.Click += this.CloseButton_Click;
                return;
            }
            this._contentLoaded = true;
        }
    }
}
