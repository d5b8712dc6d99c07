/*
 * Defines string keys for document lifecycle hooks: adding a new document, and before and after
 * insert, update, edit, delete and cancel, plus change, validation and discount events. Each value
 * comes from nameof, so it equals the constant's own name, and renaming a constant changes the key
 * that callers match on.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public static class AmBasicDocumentOperations
    {
        public const string OnAddNewDokument = nameof(OnAddNewDokument);
        public const string OnBeforeInsert = nameof(OnBeforeInsert);
        public const string OnAfterInsert = nameof(OnAfterInsert);
        public const string OnKhChanged = nameof(OnKhChanged);
        public const string OnOdChanged = nameof(OnOdChanged);
        public const string OnAfterUpdate = nameof(OnAfterUpdate);
        /// <summary>
        /// The update, edit, delete and cancel hooks also come in Bufor variants, and each Bufor
        /// key is a separate string from its plain counterpart.
        /// </summary>
        public const string OnAfterBuforUpdate = nameof(OnAfterBuforUpdate);
        public const string OnBeforeEdit = nameof(OnBeforeEdit);
        public const string OnBeforeBuforEdit = nameof(OnBeforeBuforEdit);
        public const string OnBeforeDelete = nameof(OnBeforeDelete);
        public const string OnBeforeBuforDelete = nameof(OnBeforeBuforDelete);
        public const string OnAfterDelete = nameof(OnAfterDelete);
        public const string OnAfterBuforDelete = nameof(OnAfterBuforDelete);
        public const string OnBeforeCancel = nameof(OnBeforeCancel);
        public const string OnBeforeBuforCancel = nameof(OnBeforeBuforCancel);
        public const string OnAfterCancel = nameof(OnAfterCancel);
        public const string OnAfterBuforCancel = nameof(OnAfterBuforCancel);
        public const string OnBeforeAnuluj = nameof(OnBeforeAnuluj);
        public const string OnTwChanged = nameof(OnTwChanged); //Bieżąca pozycja, zmiana towaru
        public const string OnValidate = nameof(OnValidate);
        public const string OnGetUpust = nameof(OnGetUpust);
    }
}
