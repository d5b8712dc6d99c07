/*
 * Extends AccountModel for storage accounts. It adds a BO list of BODataModel entries, each with a
 * currency, values and batches, plus a balance side. The side and BOValue notify in the same
 * change-only style as the base class.
 */
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    public class StorageAccountModel : AccountModel
    {
        public List<BODataModel> BO { get; set; }

        /// <summary>
        /// Private auto-property backing CorrectBalanceSide. The public setter raises a
        /// notification only when the side actually changes.
        /// </summary>
        private CorrectBalanceSide correctBalanceSide { get; set; } 
        /// <summary>
        /// Strona na której ma być wstawiane zapisy kasowe przeksięgowania
        /// </summary>
        public CorrectBalanceSide CorrectBalanceSide
        {
            get
            {
                return correctBalanceSide;
            }
            set
            {
                if(value != correctBalanceSide)
                {
                    correctBalanceSide = value;
                    OnPropertyChanged(nameof(CorrectBalanceSide));
                }
            }
        }
        /// <summary>
        /// BO starts empty rather than null, and the side starts as Debit.
        /// </summary>
        public StorageAccountModel()
        {
            BO = new List<BODataModel>();
            CorrectBalanceSide = CorrectBalanceSide.Debit;
        } 
    }

    /// <summary>
    /// Only BOValue raises change notifications; Currency, MaxBoValue, MinBoValue and Batches
    /// change silently.
    /// </summary>
    public class BODataModel : BasePropertyChanged
    {
        public string Currency { get; set; }
        private decimal boValue { get; set; }
        public decimal BOValue
        {
            get
            {
                return boValue;
            }
            set
            {
                if (value != boValue)
                {
                    boValue = value;
                    OnPropertyChanged(nameof(BOValue));
                }
            }
        }
        /// <summary>
        /// Najmłodsza partia
        /// </summary>
        public decimal MaxBoValue { get; set; }
        /// <summary>
        /// Najstarsza partia
        /// </summary>
        public decimal MinBoValue { get; set; }
        public List<BatchModel> Batches { get; set; }

        /// <summary>
        /// Batches starts as an empty list, and BOValue, MaxBoValue and MinBoValue start at zero.
        /// </summary>
        public BODataModel()
        {
            Batches = new List<BatchModel>();
        }
    }
}
