using System;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmPlanning
    {
        /// <summary>
        /// The technology picked in the demand grid's or the product tree's lookup is posted to the bound
        /// row at once, so the row's Receipt (and what the window derives from it) follows the choice.
        /// </summary>
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
            gvDemand.PostEditor();
            treeListProducts.PostEditor();
        }
    }
}
