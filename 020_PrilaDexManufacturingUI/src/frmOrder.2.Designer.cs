namespace PrilaDex.Manufacturing.UI
{
    partial class frmOrder
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        public System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">ustaw wartość true, jeżeli zarządzane zasoby powinny zostać zlikwidowane; false w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
