/*
 * Dialog control for disconnecting the given companies: the constructor builds a
 * DisconnectCompanyViewModel from the list and the Unity container, binds it, and subscribes to
 * its OnDisconnectSucceed event. When the model raises that event, its result is passed on to the
 * hosting window's DialogResult, which closes the dialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Unity;

using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;

using Symfonia.Common.Resources;

namespace PrilaDex.Administration.ViewLayer.Controls.DisconnectCompany
{
    /// <summary>
    /// Interaction logic for DisconnectCompany.xaml
    /// </summary>
    public partial class DisconnectCompany : UserControl, IHasControlParams
    {
        public DisconnectCompany()
        {
            this.ControlParams = new ControlParams(FResources.GetModuleNameWithCompanyName(FResources.ModuleName), new Size(550, 190));
            InitializeComponent();
        }

        public DisconnectCompany(List<ICompanyInfo> selectedCompanies, IUnityContainer container): this()
        {
            DisconnectCompanyViewModel model = new DisconnectCompanyViewModel(selectedCompanies, container);

            this.DataContext = model;

            model.OnDisconnectSucceed += result => DisconnectingSucceed(result);
        }

        
        private void DisconnectingSucceed(bool result)
        {
            this.OnDialogResultSet(result);
        }

        private void OnDialogResultSet(bool? result)
        {
            // Requires the control to sit in a window opened with ShowDialog; setting DialogResult
            // there, whether true or false, closes that window.
            Window.GetWindow(this).DialogResult = result;
        }

        public ControlParams ControlParams { get; protected set; }
    }
}
