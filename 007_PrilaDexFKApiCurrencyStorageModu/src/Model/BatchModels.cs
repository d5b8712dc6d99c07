/*
 * Holds the currency storage data objects. BatchModel carries one currency batch: its amount,
 * side, rate and PLN amounts, the document and record it came from, and a set of status flags.
 * BatchCorrectionModel describes a correction attached to a batch, and YearInfoModel describes a
 * fiscal year. Most flag and amount setters call OnPropertyChanged only when the value really
 * changes, while the plain auto-properties raise no notification. BatchModel also serves as
 * ICurrencyBalance by mapping its own members through explicit interface implementations. Its copy
 * constructor clones a batch together with its correction and any nested TransferSettleBeforeData
 * batch.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    using System;

    using Constants = Interfaces.Constants;

    using ViewModel;


    using ICurrencyBalance = Interfaces.ICurrencyBalance;
    public class BatchModel : BasePropertyChanged, ICurrencyBalance
    {
        private BatchType type;
        public BatchType Type
        {
            get => type;

            // The label is recomputed on every assignment, even when the value is unchanged, so
            // assigning Type again after changing BatchSide refreshes TypeString. BatchSide must
            // already be set for the label to match it. No branch clears TypeString, so a
            // combination that matches no branch keeps the previous label. Changing Type raises no
            // notification.
            set
            {

                if (value != type)
                {
                    type = value;
                }
                // For both Delivery and Release, a Debit side gets "Przychód". Only the Credit
                // side differs: Delivery gives "Kredyt" and Release gives "Rozchód".
                if (type == BatchType.Delivery)
                {
                    if (BatchSide == Constants.AccountSide.Debit)
                        TypeString = "Przychód";

                    if (BatchSide == Constants.AccountSide.Credit)
                        TypeString = "Kredyt";
                }

                if (type == BatchType.Release)
                {
                    if (BatchSide == Constants.AccountSide.Debit)
                        TypeString = "Przychód";

                    if (BatchSide == Constants.AccountSide.Credit)
                        TypeString = "Rozchód";
                }

                if (type == BatchType.Correction)
                    TypeString = "Korekta";

            }

        }

        /// <summary>
        /// Only the Type setter writes this property, so it is null until Type is first assigned.
        /// </summary>
        public string TypeString { get; private set; }

        public string Currency { get; set; }
        public DateTime Date { get; set; }
        public Constants.AccountSide BatchSide { get; set; }
        public decimal Amount { get; set; }

        private decimal amountOriginal;
        public decimal AmountOriginal
        {
            get => amountOriginal;

            // A new value also rebuilds AmountOriginalString, with the amount formatted by N2
            // under the current culture. For example, 1234.5 under en-US yields "Kwota początkowa
            // 1,234.50". This property raises no change notification.
            set
            {
                if (value != amountOriginal)
                {
                    amountOriginal = value;

                    AmountOriginalString = $"Kwota początkowa {amountOriginal:N2}";
                }
            }
        }

        private decimal amountPLN;
        public decimal AmountPLN
        {
            get => amountPLN;

            set
            {
                if (value != amountPLN)
                {
                    amountPLN = value;
                    OnPropertyChanged(nameof(AmountPLN));
                }
            }
        }

        private decimal amountPLNByDeliveryRate;
        public decimal AmountPLNByDeliveryRate
        {
            get => amountPLNByDeliveryRate;

            set
            {
                if (value != amountPLNByDeliveryRate)
                {
                    amountPLNByDeliveryRate = value;
                    OnPropertyChanged(nameof(AmountPLNByDeliveryRate));
                }
            }
        }

        private decimal rate;
        public decimal Rate
        {
            get => rate;

            set
            {
                if (value != rate)
                {
                    rate = value;
                    OnPropertyChanged(nameof(Rate));
                }
            }
        }
        public int RateId { get; set; }
        public int RateType { get; set; }
        public int DocumentId { get; set; }
        public string DocumentShortcut { get; set; }
        public int DocumentNumber { get; set; }
        public string DocumentName { get; set; }
        public string DocumentEvNumber { get; set; }
        public int DocumentSource { get; set; }
        public string RecordDescription { get; set; }
        public string PositionDocNumber { get; set; }
        public int RecordId { get; set; }
        public string RecordYear { get; set; }
        public int RecordYearId { get; set; }
        public int PositionId { get; set; }
        public int DivisionId { get; set; }
        public string FullId { get; set; }
        public string Description { get; set; }
        public DateTime Period { get; set; }
        public string PeriodString { get; set; }
        /// <summary>
        /// Only the AmountOriginal setter writes this property. Assigning zero to a field that is
        /// already zero changes nothing, so the string stays null while AmountOriginal is zero.
        /// </summary>
        public string AmountOriginalString { get; private set; }
        public decimal BalanceLeft { get; set; }
        public AccountModel OppositeAccount { get; set; }
        public BatchCorrectionModel Correction { get; set; }

        private bool isTransfer;
        public bool IsTransfer
        {
            get => isTransfer;

            set
            {
                if (value != isTransfer)
                {
                    isTransfer = value;
                    OnPropertyChanged(nameof(IsTransfer));
                }
            }
        }

        private bool isTransferSettled;
        public bool IsTransferSettled
        {
            get => isTransferSettled;

            set
            {
                if (value != isTransferSettled)
                {
                    isTransferSettled = value;
                    OnPropertyChanged(nameof(IsTransferSettled));
                }
            }
        }

        /// <summary>
        /// A three-state flag where null means not yet decided. Both constructors leave it null
        /// unless the source batch holds a value.
        /// </summary>
        private bool? isSettledPLN;
        public bool? IsSettledPLN
        {
            get => isSettledPLN;

            set
            {
                if (value != isSettledPLN)
                {
                    isSettledPLN = value;
                    OnPropertyChanged(nameof(IsSettledPLN));
                }
            }
        }

        private bool isCorrected;
        public bool IsCorrected
        {
            get => isCorrected;

            set
            {
                if (value != isCorrected)
                {
                    isCorrected = value;
                    OnPropertyChanged(nameof(IsCorrected));
                }
            }
        }

        public decimal BalanceLeftPLN { get; set; }

        /// <summary>
        /// An optional nested batch that is null unless assigned. The copy constructor clones it
        /// recursively, so a copy never shares this object with its source.
        /// </summary>
        public BatchModel TransferSettleBeforeData { get; set; }

        /// <summary>
        /// Correction starts as an empty object rather than null, so a new batch can have its
        /// correction fields read without a null check.
        /// </summary>
        public BatchModel()
        {
            IsSettledPLN = null;
            TransferSettleBeforeData = null;
            OppositeAccount = null;
            Correction = new BatchCorrectionModel();
        }

        /// <summary>
        /// Copies the batch's properties from o. A null o throws NullReferenceException.
        /// OppositeAccount is shared by reference, while Correction and TransferSettleBeforeData
        /// get new instances. Values pass through the setters, so notifying properties raise
        /// OnPropertyChanged for non-default values and AmountOriginalString is rebuilt.
        /// </summary>
        public BatchModel(BatchModel o)
        {

            // BatchSide is copied before Type so that the Type setter derives TypeString from the
            // copied side.
            BatchSide = o.BatchSide;
            Amount = o.Amount;
            AmountOriginal = o.AmountOriginal;
            AmountPLNByDeliveryRate = o.AmountPLNByDeliveryRate;
            AmountPLN = o.AmountPLN;
            Currency = o.Currency;
            Date = o.Date;
            Description = o.Description;
            DocumentId = o.DocumentId;
            DocumentEvNumber = o.DocumentEvNumber;
            DocumentName = o.DocumentName;
            DocumentNumber = o.DocumentNumber;
            DocumentShortcut = o.DocumentShortcut;
            DocumentSource = o.DocumentSource;
            Period = o.Period;
            PeriodString = o.PeriodString;
            Rate = o.Rate;
            RateId = o.RateId;
            RateType = o.RateType;
            RecordId = o.RecordId;
            RecordYear = o.RecordYear;
            RecordYearId = o.RecordYearId;
            PositionId = o.PositionId;
            DivisionId = o.DivisionId;
            RecordDescription = o.RecordDescription;
            PositionDocNumber = o.PositionDocNumber;
            Type = o.Type;
            BalanceLeft = o.BalanceLeft;
            BalanceLeftPLN = o.BalanceLeftPLN;
            OppositeAccount = o.OppositeAccount;
            // If o.Correction is null, this yields an empty correction, so the copy always has a
            // non-null Correction.
            Correction = new BatchCorrectionModel(o.Correction);
            this.IsTransfer = o.IsTransfer;
            this.IsTransferSettled = o.IsTransferSettled;
            this.IsSettledPLN = o.IsSettledPLN;
            this.IsBO = o.IsBO;
            this.IsCorrected = o.IsCorrected;
            // The recursion follows the chain of nested batches, copying each level through this
            // same constructor.
            if (o.TransferSettleBeforeData != null)
            {
                this.TransferSettleBeforeData = new BatchModel(o.TransferSettleBeforeData);
            }

            this.Error = o.Error;
            this.Message = o.Message;
        }


        private bool isBO;
        public bool IsBO
        {
            get => isBO;

            set
            {
                if (value != isBO)
                {
                    isBO = value;
                    OnPropertyChanged(nameof(this.IsBO));
                }
            }
        }

        private bool error;
        public bool Error
        {
            get => error;
            set
            {
                if (value != error)
                {
                    error = value;
                    OnPropertyChanged(nameof(this.Error));
                }
            }
        }

        private string message;
        public string Message
        {
            get => message;
            set
            {
                if (value != message)
                {
                    message = value;
                    OnPropertyChanged(nameof(this.Message));
                }
            }
        }

        /// <summary>
        /// The BatchSide enum value is exposed as its underlying integer.
        /// </summary>
        int ICurrencyBalance.BalanceSideInt => (int)BatchSide;

        decimal ICurrencyBalance.BalancePLN => AmountPLN;

        /// <summary>
        /// The interface balance is Amount, not BalanceLeft, just as BalancePLN above maps to
        /// AmountPLN rather than BalanceLeftPLN.
        /// </summary>
        decimal ICurrencyBalance.Balance => Amount;
        string ICurrencyBalance.CurrencyISOCode => Currency;

        decimal ICurrencyBalance.CurrencyRate => Rate;
    }


    /// <summary>
    /// Describes the correcting document, record and side for a batch. Of its properties, only
    /// CorrectionValue raises a change notification.
    /// </summary>
    public class BatchCorrectionModel : BasePropertyChanged
    {
        public int DocumentId { get; set; }
        public string DocumentType { get; set; }
        public int DocumentNumber { get; set; }
        public string DocumentName { get; set; }
        public string DocumentEvNumber { get; set; }
        public DateTime DocumentPeriod { get; set; }
        public int DocumentSource { get; set; }
        public DateTime OperationDate { get; set; }
        public string RecordDescription { get; set; }
        public int RecordId { get; set; }
        public string RecordYear { get; set; }
        public int PositionId { get; set; }
        public Constants.AccountSide Side { get; set; }

        private decimal correctionValue;
        public decimal CorrectionValue
        {
            get => correctionValue;

            set
            {
                if (value != correctionValue)
                {
                    correctionValue = value;
                    OnPropertyChanged(nameof(CorrectionValue));
                }
            }
        }

        public AccountModel OppositeAccount { get; set; }

        public decimal Rate { get; set; }

        public BatchCorrectionModel()
        {
            RecordId = 0;
            OppositeAccount = null;
        }

        /// <summary>
        /// A null source leaves every property at its default, as the parameterless constructor
        /// does. OppositeAccount is shared by reference, not cloned.
        /// </summary>
        public BatchCorrectionModel( BatchCorrectionModel o)
        {
            if (o!=null)
            {
                DocumentId=o.DocumentId;
                CorrectionValue  =o.CorrectionValue  ;
                DocumentName=o.DocumentName;
                DocumentNumber=o.DocumentNumber;
                DocumentEvNumber=o.DocumentEvNumber;
                DocumentType=o.DocumentType;
                DocumentSource=o.DocumentSource;
                DocumentPeriod=o.DocumentPeriod;
                OperationDate=o.OperationDate;
                RecordDescription=o.RecordDescription;
                RecordId=o.RecordId;
                RecordYear=o.RecordYear;
                PositionId=o.PositionId;
                Side=o.Side;
                OppositeAccount=o.OppositeAccount;
            }
        }

    }

    internal class YearInfoModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public System.DateTime Begin { get; set; }
        public System.DateTime End { get; set; }
        public int ClosedMonths { get; set; }

        /// <summary>
        /// Returns Begin moved forward by ClosedMonths months, minus one day, which is the last day
        /// of the closed months. A year beginning on the first of January with ClosedMonths 3 gives
        /// the last day of March. ClosedMonths 0 gives the day before Begin.
        /// </summary>
        internal DateTime GetClosedMonthDate()
        {
            var r = this.Begin;
            r=r.AddMonths(this.ClosedMonths);
            return r.AddDays(-1);
        }

    }
}
