/*
 * View model for choosing the begin date of a new company data range. The constructor loads every
 * company data record from the service into CompanyDatas, takes the last one as the edited
 * CompanyData, and then Initialize derives MinDate and BeginDate from it. Ok copies the chosen
 * date onto that record, and Cancel sets CompanyData to null.
 */
using DevExpress.Mvvm;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Common.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects;
using ViewModelBase = DevExpress.Mvvm.ViewModelBase;
using Symfonia.Common.Subjects.Company;
using PrilaDex.App.Interfaces;
using PrilaDex.Database.Interfaces;

namespace PrilaDex.Company.ApplicationLayer.ViewModel
{
    public class CompanyAddRangeViewModel : ViewModelBase
    {
        private ICompanyDataService companyDataService;

        private ObservableCollection<CompanyData> companyDatas;
        public DateTime BeginDate { get; set; }
        public DateTime MinDate { get; set; }
        
        public ObservableCollection<CompanyData> CompanyDatas
        {
            get { return companyDatas; }
            set { companyDatas = value; }
        }

        private CompanyData companyData;
        public CompanyData CompanyData
        {
            get { return companyData; }
            set
            {
                if (companyData != value)
                {
                    companyData = value;
                    OnPropertyChanged("CompanyData");
                }
            }
        }

      
        public CompanyAddRangeViewModel(ICompanyDataService companyData, IProductLineInfo productLineInfo, IShellNavigator shellNavigator)
        {
            companyDatas = new ObservableCollection<CompanyData>(companyData.GetFullCompanyData());
            this.companyDataService = companyData;
            // Last throws on an empty sequence, so the service must return at least one record.
            this.companyData = companyDatas.Last();
            Initialize();
        }

        private void Initialize()
        {
            Symfonia.Common.Subjects.DSCompany.CompanyDataDataTable companyDataTable = new Symfonia.Common.Subjects.DSCompany.CompanyDataDataTable();
            FCompany.GetCompany(out List<ICompany> rColList, 1, null, null, null, new IOrderedCol[]
                         { new COrderedCol(companyDataTable, companyDataTable.BeginDateColumn, SSOrder.ssoDescending)});
            // The date limits come from the last record only when there are at least two records;
            // with a single record the defaults in the else branch apply.
            if (CompanyDatas.Count > 1)
            {
                MinDate = CompanyDatas.Last().BeginDate.AddDays(1);
                // The default date is the day after the last begin date, but never earlier than
                // today. If the last range began five days ago, the result is today; if it began
                // today, the result is tomorrow. MinDate keeps any time part, while BeginDate is
                // date-only.
                BeginDate =  CompanyDatas.Last().BeginDate.AddDays(1).Date < System.DateTime.Today.Date ? System.DateTime.Today : CompanyDatas.Last().BeginDate.AddDays(1).Date;
            }
            else
            {
                MinDate = SCTDateTime.MinValue.AddDays(1);
                BeginDate = DateTime.Today;
            }
         }
        public ICommand OkCommand
        {
            get
            {
                // A new command is built on each get, and it can always execute.
                return new RelayCommand(p => this.Ok(), p => true);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(p => this.Cancel(), p => true);
            }
        }

        public void Ok()
        {
            // Only the date part is stored on the selected record.
            CompanyData.BeginDate = BeginDate.Date;
        }
        public void Cancel()
        {
            // This goes through the setter, so a property-change notification for CompanyData is
            // raised.
            CompanyData = null;
        }
    }
}
