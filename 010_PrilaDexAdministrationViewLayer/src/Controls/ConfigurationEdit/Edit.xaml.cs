/*
 * Configuration editor control bound to a ConfigurationEditViewModel; ControlParams carries a
 * caption from FResources and a fixed 520 by 440 size for the hosting code.
 */
using System.Windows;
using System.Windows.Controls;

using Symfonia.Common.Resources;

using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ViewLayer.Controls.ConfigurationEdit
{
    /// <summary>
    /// Interaction logic for Edit.xaml
    /// </summary>
    public partial class Edit : UserControl, IHasControlParams
    {
        public Edit()
        {
            this.ControlParams = new ControlParams(FResources.GetModuleNameWithCompanyName(FResources.ModuleName), new Size(520, 440));
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so ControlParams and the XAML exist before the
        /// model is assigned.
        /// </summary>
        public Edit(ConfigurationEditViewModel model) : this()
        { 
            this.DataContext = model;
        }
        
        public ControlParams ControlParams { get; protected set; }
    }
}
