/*
 * Maps table ProductionNotesOperation in the MF schema, which links a note and an operation
 * through the int columns NotesId and OperationId.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionNotesOperation")]
    public class ProductionNotesOperation : XPLiteObject
    {
        private int fId;
        private ProductionNotes fNotes;
        private ProductionOperation fOperation;
        private int fNotesId;
        private int fOperationId;

        public ProductionNotesOperation(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int Id { get => fId; set => SetPropertyValue<int>("Id", ref fId, value); }


        /// <summary>
        /// NonPersistent: held in memory only and never saved or loaded, so it is null after a
        /// load, and setting it does not change NotesId. Operation and OperationId behave the same
        /// way.
        /// </summary>
        [NonPersistent]
        public ProductionNotes Notes { get => fNotes; set => SetPropertyValue<ProductionNotes>("Notes", ref fNotes, value); }

        [NonPersistent]
        public ProductionOperation Operation { get => fOperation; set => SetPropertyValue<ProductionOperation>("Operation", ref fOperation, value); }

        public int NotesId { get => fNotesId; set => SetPropertyValue<int>("NotesId", ref fNotesId, value); }
        public int OperationId { get => fOperationId; set => SetPropertyValue<int>("OperationId", ref fOperationId, value); }
    }
}
