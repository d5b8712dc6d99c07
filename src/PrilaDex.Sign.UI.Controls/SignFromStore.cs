/*
 * Adds lists for the store location and store name, plus a read-only certificate box, under the
 * base name row. The browse button opens the chosen store and lets the user pick one certificate
 * in the system dialog. The pick is kept in a field that Certificate exposes and ValidateControl
 * requires, and it also fills the name box while that box is empty.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;

namespace PrilaDex.Sign.UI.Controls
{
    /// <summary>
    /// New sign or stamp taken from a Windows certificate store: the store location and name are
    /// chosen from lists, and the certificate through the system's certificate selection dialog.
    /// </summary>
    public class SignFromStore : BaseSignFrom
    {
        private readonly ComboBox cbLocation;
        private readonly ComboBox cbStore;
        private readonly TextBox tbCertificate;
        private readonly Button btnSearch;
        /// <summary>
        /// Null until a certificate is picked; a later search that is cancelled keeps the earlier
        /// pick.
        /// </summary>
        private X509Certificate2 certificate;

        public SignFromStore(bool stamp) : base(stamp)
        {
            cbLocation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(78, 29), Size = new System.Drawing.Size(203, 21), TabIndex = 2 };
            cbLocation.Items.Add(new StoreItem<StoreLocation>(StoreLocation.CurrentUser, TextResource.CurrentUser));
            cbLocation.Items.Add(new StoreItem<StoreLocation>(StoreLocation.LocalMachine, TextResource.LocalMachine));
            // DropDownList limits the choices to these items, and index 0 starts on the current
            // user's stores.
            cbLocation.SelectedIndex = 0;
            cbStore = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(293, 29), Size = new System.Drawing.Size(213, 21), TabIndex = 3 };
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.My, TextResource.My));
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.AddressBook, TextResource.AddressBook));
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.AuthRoot, TextResource.AuthRoot));
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.CertificateAuthority, TextResource.CertificateAuthority));
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.Root, TextResource.Root));
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.TrustedPeople, TextResource.TrustedPeople));
            cbStore.Items.Add(new StoreItem<StoreName>(StoreName.TrustedPublisher, TextResource.TrustedPublisher));
            cbStore.SelectedIndex = 0;
            tbCertificate = new TextBox { Location = new System.Drawing.Point(78, 55), Size = new System.Drawing.Size(347, 20), ReadOnly = true, TabIndex = 4 };
            btnSearch = new Button { Location = new System.Drawing.Point(431, 54), Size = new System.Drawing.Size(75, 22), Text = TextResource.Search, TabIndex = 5 };
            btnSearch.Click += btnSearch_Click;
            Controls.Add(cbLocation);
            Controls.Add(cbStore);
            Controls.Add(tbCertificate);
            Controls.Add(btnSearch);
        }

        /// <summary>
        /// Pairs an enum value with its display text; the combo boxes show ToString, which falls
        /// back to the enum name when the text is null.
        /// </summary>
        private sealed class StoreItem<T>
        {
            public StoreItem(T value, string text) { Value = value; Text = text; }
            public T Value { get; }
            public string Text { get; }
            public override string ToString() { return Text ?? Value.ToString(); }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // An empty string clears an error set by an earlier click.
            errProvider.SetError(cbLocation, cbLocation.SelectedItem == null ? TextResource.PustaLokalizacja : "");
            errProvider.SetError(cbStore, cbStore.SelectedItem == null ? TextResource.PustyNazwaMagazymu : "");
            if (cbLocation.SelectedItem == null || cbStore.SelectedItem == null)
                return;

            // The casts match the item types the constructor added to each list.
            X509Store store = new X509Store(((StoreItem<StoreName>)cbStore.SelectedItem).Value, ((StoreItem<StoreLocation>)cbLocation.SelectedItem).Value);
            // OpenExistingOnly makes Open fail instead of creating a missing store; ReadOnly is
            // enough, because the store is only listed.
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            try
            {
                // The panel's Text becomes the dialog title and its Handle the owner window;
                // SingleSelection returns at most one certificate, and cancelling returns an empty
                // collection.
                X509Certificate2Collection chosen = X509Certificate2UI.SelectFromCollection(store.Certificates, Text, "", X509SelectionFlag.SingleSelection, Handle);
                if (chosen.Count > 0)
                {
                    certificate = chosen[0];
                    tbCertificate.Text = certificate.Subject;
                    if (String.IsNullOrEmpty(tbName.Text))
                        tbName.Text = certificate.GetNameInfo(X509NameType.SimpleName, false);
                }
            }
            finally
            {
                // The store is closed even if the dialog throws.
                store.Close();
            }
        }

        public X509Certificate Certificate
        {
            // Exposed as the X509Certificate base type.
            get { return certificate; }
        }

        /// <summary>Besides the name, a certificate must be chosen.</summary>
        public new bool ValidateControl()
        {
            bool result = base.ValidateControl();
            // The name error and the certificate error can show at once, because result is only
            // ever lowered.
            if (certificate == null)
            {
                errProvider.SetError(btnSearch, TextResource.errCertNull);
                result = false;
            }
            return result;
        }
    }
}
