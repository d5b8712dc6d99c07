/*
 * Shows the program's licences in a grid. The grid is filled directly from FLicencing rather than
 * from the view model, and the close button closes the hosting window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using Symfonia.Common.DAL;
using Symfonia.Common.Licencing;

namespace PrilaDex.Administration.ViewLayer.Controls.WinForms
{
    /// <summary>The licences dialog of the launch flow: lists the licences the program holds.</summary>
    public partial class Licences : UserControl
    {
        public Licences(LicencesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // Licences are requested with false and no conditions, and the returned list becomes
            // the grid's source as it is.
            FLicencing.GetLicences(false, (ICondition[])null, out List<ILicence> licences);
            LicencesGrid.ItemsSource = licences;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // GetWindow gives null when the control is not hosted in a window, and then nothing
            // happens.
            var window = Window.GetWindow(this);
            if (window != null) window.Close();
        }
    }
}
