/*
 * Defines a persisted predecessor link between two operations of a production receipt, together
 * with the shift type and a delay in days between them. Before XPO saves an object that is not
 * deleted, OnSaving calls Validate. Validate stores the reason for a failure in ValidationMessage,
 * and OnSaving then throws it as a ValidationError, which stops the save. Validate reads
 * OperationLine.OperationSequence in each of its messages, so OperationLine must be set before a
 * failing relation is validated.
 */
using System;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using Symfonia.Common.Subjects.DAL;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Definicja poprzednika operacji
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionReceiptRelation : XPCustomObject
    {
        public ProductionReceiptRelation(Session session)
            : base(session)
        {
        }
        /// <summary>
        /// Not stored in the database. Validate writes it on failure and OnSaving reads it, so it
        /// only holds meaningful text right after a Validate call that returned false.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        /// <summary>
        /// Walidacja dodawania lub zmiany poprzednika
        /// </summary>
        /// <returns>Wynik walidacji</returns>
        public bool Validate()
        {
            // The predecessor check comes first because the self-reference check below compares
            // OperationLine with Predecesor.
            if (Predecesor == null)
            {
                ValidationMessage = "Brak poprzednika w operacji! Numer operacji: " + OperationLine.OperationSequence.ToString();
                return false;
            }

            // Rejects a relation in which an operation is listed as its own predecessor.
            if (this.OperationLine.Equals(this.Predecesor))
            {
                ValidationMessage = "Nie można wskazać tej samej operacji jako poprzednika! Numer operacji: " + OperationLine.OperationSequence.ToString();
                return false;
            }

            // Zero is allowed and only negative values are rejected. For example, a Delay of 0
            // passes and a Delay of -0.5 fails.
            if (this.Delay < 0)
            {
                ValidationMessage = "Przesunięcie/opóźnienie nie może być mniejsze od 0! Numer operacji: " + OperationLine.OperationSequence.ToString();
                return false;
            }

            return true;
        }

        protected override void OnSaving()
        {
            // Deleted relations skip validation, so a relation with invalid data can still be
            // removed.
            if (!IsDeleted)
            {
                if (!this.Validate())
                {
                    throw new ValidationError(ValidationMessage);
                }
            }
            // The base save runs only after validation has passed, because a failed Validate
            // throws before this line is reached.
            base.OnSaving();
        }

        #region DataBase

        /// <summary>
        /// Klucz główny - ID w bazie
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        int fID;

        /// <summary>
        /// Arkusz produkcyjny
        /// </summary>
        /// 
        [Persistent("ReceiptID")]
        [Association("ProductionReceiptRelationReferencesProductionReceipt")]
        public ProductionReceipt Receipt
        {
            get { return fReceipt; }
            set { SetPropertyValue<ProductionReceipt>("Receipt", ref fReceipt, value); }
        }
        private ProductionReceipt fReceipt;

        /// <summary>
        /// Poprzednik operacji
        /// </summary>
        /// 
        [Persistent("PredecesorLineID")]
        [Association("ProductionReceiptRelationReferencesProductionReceiptOperation")]
        public ProductionReceiptOperation Predecesor
        {
            // Stored in PredecesorLineID through its own association. OperationLine uses a
            // separately named association to the same ProductionReceiptOperation type, which
            // keeps the two references apart.
            get { return fPredecesor; }
            set { SetPropertyValue<ProductionReceiptOperation>("Predecesor", ref fPredecesor, value); }
        }
        private ProductionReceiptOperation fPredecesor;

        /// <summary>
        /// Numer operacji
        /// </summary>
        /// 
        [Persistent("OperationLineID")]
        [Association("ProductionReceiptRelationReferencesProductionReceiptOperation1")]
        public ProductionReceiptOperation OperationLine
        {
            get { return fOperationLine; }
            set { SetPropertyValue<ProductionReceiptOperation>("OperationLine", ref fOperationLine, value); }
        }
        private ProductionReceiptOperation fOperationLine;

        /// <summary>
        /// Rodzaj przesunięcia
        /// </summary>
        public OperationRelationType RelationType
        {
            get { return fRelationType; }
            set { SetPropertyValue<OperationRelationType>("RelationType", ref fRelationType, value); }
        }
        /// <summary>
        /// Holds how the operation is shifted relative to its predecessor. Validate places no check
        /// on this value.
        /// </summary>
        private OperationRelationType fRelationType;

        /// <summary>
        /// Opóźnienie [dni]
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal Delay
        {
            get { return fDelay; }
            // Decimal(28,5) storage keeps fractional days.
            set { SetPropertyValue<decimal>("Delay", ref fDelay, value); }
        }
        decimal fDelay;

        #endregion
    }
}
