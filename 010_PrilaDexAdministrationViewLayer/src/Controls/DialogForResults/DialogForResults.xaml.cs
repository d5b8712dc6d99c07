/*
 * Code-behind for a results dialog. It binds to its view model and copies the model's width and
 * height once, at construction. ControlParams reports them as the requested window size, or an
 * empty size when no positive height was given.
 */
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.App.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Administration.ViewLayer.Controls.DialogForResults
{
    /// <summary>
    /// Interaction logic for DialogForResults.xaml
    /// </summary>
    public partial class DialogForResults : UserControl, IHasControlParams
    {
        #region Private Fields

        private int height;
        private int width;

        #endregion Private Fields

        #region Public Constructors

        public DialogForResults()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The size is read only here, so later changes to the model's Height or Width do not reach
        /// ControlParams.
        /// </summary>
        public DialogForResults(DialogForResultsViewModel model): this()
        {
            DataContext = model;
            height = model.Height;
            width = model.Width;
        }
        #endregion Public Constructors

        #region Public Properties

        public ControlParams ControlParams
        {
            get
            {
                // Only the height is checked. Height 300 with width 0 gives Size(0, 300), while a
                // height of 0 or less, as with the parameterless constructor, gives Size.Empty.
                if (height > 0)
                    return new ControlParams(string.Empty, new Size(width, height));
                return new ControlParams(string.Empty, System.Windows.Size.Empty);
            }
        }
        #endregion Public Properties
    }
}
