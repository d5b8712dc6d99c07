/*
 * Backs an editable currency grid. It loads all currencies from ICurrencyRepository once, writes
 * row saves and deletions back to it, and records the row chosen for use. Predefined PLN and EUR
 * entries, recognised by fixed GUIDs, are refused for edit and delete, and saved codes must be
 * three Latin letters. Rule violations are thrown as exceptions, shown in a message box on delete
 * or as the row's error on save. The DevExpress POCOViewModel attribute has its generated proxy
 * implement IDataErrorInfo.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.ApplicationLayer.Properties;

namespace PrilaDex.Company.ApplicationLayer.ViewModel
{
    /// <summary>
    /// Wspiera zarządzanie walutami. 
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class CurrencyManagementViewModel
    {
        public static readonly string PlnShorcut = "PLN";
        /// <summary>
        /// CanAddUpdateOrDelete compares against these GUIDs; the shortcut strings appear only in
        /// its messages.
        /// </summary>
        public static readonly Guid PlnGuid = new Guid("FFC350B7-DD2B-4B55-8D41-4A74CDC00C2A");
        public static readonly string EurShorcut = "EUR";
        public static readonly Guid EurGuid = new Guid("808E7BE5-DBA1-4FC2-9354-93B75C46B3EE");

        private readonly ICurrencyRepository _currencyRepository;

        public CurrencyManagementViewModel(ICurrencyRepository currencyRepository)
        {
            _currencyRepository = currencyRepository;
            // The collection is filled once, so later repository changes not made through this
            // view model do not appear in it.
            Currencies = new ObservableCollection<Currency>(_currencyRepository.GetAllCurrencies());
        }

        /// <summary>
        /// Pozwala dodawać, edytować usuwać istniejące lub wybierać walutę, która powinna być ustawiona jako domyślna.
        /// </summary>
        public virtual ObservableCollection<Currency> Currencies { get; }

        /// <summary>
        /// Wybrana waluta.
        /// </summary>
        public virtual Currency SelectedCurrency { get; set; }

        /// <summary>
        /// Zaznaczona waluta
        /// </summary>
        public Currency CurrencyToUse { get; private set; }

        /// <summary>
        /// Usuwa wybraną walutę z listy i z bazy.
        /// </summary>
        public void Delete()
        {
            try
            {
                if (SelectedCurrency != null)
                {
                    // Rows with Id 0 or less skip the repository and are only removed from the
                    // list.
                    if (SelectedCurrency.Id > 0)
                    {
                        // For PLN or EUR this throws, so the row stays in the list and the catch
                        // shows the message.
                        if (CanAddUpdateOrDelete(SelectedCurrency, true))
                        {
                            _currencyRepository.DeleteCurrency(SelectedCurrency.Id);
                        }
                    }

                    // Removal happens only after the repository delete has returned.
                    Currencies.Remove(SelectedCurrency);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.ErrorLabel, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public bool CanDelete()
        {
            return SelectedCurrency != null;
        }

        public void Use()
        {
            // Only stores the selection; callers read CurrencyToUse afterwards.
            CurrencyToUse = SelectedCurrency;
        }

        public bool CanUse()
        {
            // Requires a stored, active currency. A null selection gives false, because null > 0
            // evaluates to false.
            return SelectedCurrency?.Id > 0 && SelectedCurrency.IsActive;
        }

        public void AddOrUpdate(GridRowValidationEventArgs gridRowValidationEventArgs)
        {
            try
            {
                // Rows that are not Currency are ignored and stay valid.
                if (gridRowValidationEventArgs.Row is Currency gridCurrency && CanAddUpdateOrDelete(gridCurrency))
                {
                    if (gridCurrency.Id > 0)
                    {
                        _currencyRepository.UpdateCurrency(gridCurrency);
                    }
                    else
                    {
                        _currencyRepository.AddCurrency(gridCurrency);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the rule exceptions from CanAddUpdateOrDelete, becomes
                // the row's error text.
                gridRowValidationEventArgs.IsValid = false;
                gridRowValidationEventArgs.ErrorContent = ex.Message;
            }
        }

        /// <summary>
        /// Never returns false: it returns true or throws with the reason, and a null currency
        /// passes. Deletion skips only the code check, so a non-predefined currency with a bad code
        /// can still be deleted. Example: saving code "US1" fails the regex.
        /// </summary>
        private bool CanAddUpdateOrDelete(Currency currency, bool deleteOperation = false)
        {
            //pozwolone jest zmienianie i usuwanie walut nie pochodzących z domyślnego słownika
            if (currency != null)
            {
                string message = null;
                if (currency.GuidId == PlnGuid)
                {
                    message = $"Predefiniowana waluta {PlnShorcut} nie może być zmieniona ani usunięta";
                }
                else if (currency.GuidId == EurGuid)
                {
                    message = $"Predefiniowana waluta {EurShorcut} nie może być zmieniona ani usunięta";
                }
                else if (!deleteOperation)
                {
                    //sprawdza skrót waluty
                    var regex = new Regex("^[a-zA-Z]{3}$");
                    // A null Code makes Match throw ArgumentNullException, which the callers'
                    // catch blocks turn into a message.
                    var regexResult = regex.Match(currency.Code);
                    if (!regexResult.Success)
                    {
                        message = $"Skrót {currency.Code} waluty jest nieprawidłowy. Powinien zawierać trzy litery.";
                    }
                }

                if (message != null)
                {
                    throw new Exception(message);
                }
            }

            return true;
        }

        public bool CanAddOrUpdate(GridRowValidationEventArgs gridRowValidationEventArgs)
        {
            return true;
        }

        public void AddingNew(AddingNewEventArgs addingNewEventArgs)
        {
            // New rows start active with the default Id, so their first save goes through
            // AddCurrency.
            addingNewEventArgs.NewObject = new Currency { IsActive = true };
        }

        public bool CanAddingNew(AddingNewEventArgs addingNewEventArgs)
        {
            return true;
        }
    }
}
