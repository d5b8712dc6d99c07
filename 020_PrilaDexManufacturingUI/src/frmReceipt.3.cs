/*
 * Builds the receipt form's additional-fields section and sets up the attachments panel to be
 * created later. BindAdditionalFields loads the ProductionAdditionalFields records for the
 * production receipt context through the form's unit of work `uow`, sorted by caption. It adds one
 * layout item per record, with an editor chosen by the record's type, and binds each editor
 * through BindControlAditionalFields. BindAttachments only subscribes a handler: the attachments
 * user control is built on the first page change of tbGroupPositions and kept in the userControl
 * field. Failures are shown in UIErrorMessage dialogs instead of being thrown to the caller.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using PrilaDex.Manufacturing.Common.Services.AdditionalField;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UI.Filters;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.ViewModel.UITransactions;
using System;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraReports.UI;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReceipt : UIBaseDoc
    {
        public void BindAdditionalFields()
        {
            try
            {

                // The enum is cast to int, so the criteria text compares Context with a number;
                // for example, a value of 3 would give "Context == 3".
                string strCriteria = string.Format("Context == {0}", (int)AdditionalFieldContext.ProductionReceipt);
                CriteriaOperator crit = DevExpress.Data.Filtering.CriteriaOperator.Parse(strCriteria);

                XPCollection<ProductionAdditionalFields> list = new XPCollection<ProductionAdditionalFields>(uow, crit);
                //sortowanie listy po polu Caption
                SortingCollection sortAdditional = new SortingCollection();
                sortAdditional.Add(new SortProperty("Caption", SortingDirection.Ascending));
                // Sorting is assigned before Count or the indexer is first used, so list[i]
                // follows Caption order and the items appear alphabetically.
                list.Sorting = sortAdditional;

                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Each record gets a new item in AdditionalFieldsGroup. The item is passed
                        // by ref to PrepareCaption, which returns the text and may also change the
                        // item.
                        LayoutControlItem item = this.AdditionalFieldsGroup.AddItem();

                        item.Text = AdditionalFieldService.PrepareCaption(list[i].Caption, ref item);
                        // The name comes from the loop index, so the first record gets
                        // "itemadditional0". The Tag keeps the record ID.
                        item.Name = string.Format("itemadditional{0}", i);
                        item.Tag = list[i].ID;
                        // The type is matched by its ToString text. Any value other than these
                        // five labels matches no case, and that item is left without a control.
                        switch (list[i].Type.ToString())
                        {
                            case "Tekstowe":
                                TextEdit txtTXT = new TextEdit();
                                item.Control = txtTXT;
                                BindControlAditionalFields(txtTXT, list[i].ID, list[i].Caption, ControlState.None);
                                break;
                            case "Liczbowe":
                                CalcEdit txtNUM = new CalcEdit();
                                item.Control = txtNUM;
                                BindControlAditionalFields(txtNUM, list[i].ID, list[i].Caption, ControlState.None);
                                break;
                            case "Wyboru":
                                CheckEdit txtCHO = new CheckEdit();
                                // The check editor also shows the caption as its own text beside
                                // the box.
                                txtCHO.Text = list[i].Caption;
                                item.Control = txtCHO;
                                BindControlAditionalFields(txtCHO, list[i].ID, list[i].Caption, ControlState.None);
                                break;
                            case "Data":
                                DateEdit txtDAT = new DateEdit();
                                item.Control = txtDAT;
                                BindControlAditionalFields(txtDAT, list[i].ID, list[i].Caption, ControlState.None);
                                txtDAT.Properties.Mask.UseMaskAsDisplayFormat = true;
                                break;
                            case "Lista":
                                // This case has its own try, so a failing lookup query reports
                                // only this field and the loop goes on to the next records.
                                try
                                {
                                    LookUpEdit txtLIST = new LookUpEdit();
                                    item.Control = txtLIST;
                                    BindControlAditionalFields(txtLIST, list[i].ID, list[i].Caption, ControlState.None);
                                    // The lookup is filled after binding by running the record's
                                    // ListDataSource on DBSAConnection.
                                    AdditionalFieldService.LoadLookupFromQuery(ref txtLIST, list[i].ListDataSource, CommonFunctions.UISession.DBSAConnection);
                                }
                                catch (Exception ex)
                                {
                                    // The dialog details include the ListDataSource text along
                                    // with the exception message and stack trace.
                                    UIErrorMessage uiErr = new UIErrorMessage(string.Format("Błąd podczas ładowania pola dodatkowego: {0}", list[i].Caption), list[i].ListDataSource + "\n\n" + ex.Message + "\n\n" + ex.StackTrace);
                                    uiErr.ShowDialog();
                                }
                                break;
                        }

                    }
                }


                // The group is hidden when no items were added, for example when no records match
                // the context.
                if (this.AdditionalFieldsGroup.Count == 0)
                {
                    this.AdditionalFieldsGroup.Visibility = LayoutVisibility.Never;

                }
            }
            catch (Exception ex)
            {
                // If anything else fails, the loop stops, and items added before the failure
                // remain in the group.
                UIErrorMessage uiErr = new UIErrorMessage("Błąd podczas ładowania pól dodatkowych", ex.Message + "\n\n" + ex.StackTrace);
                uiErr.ShowDialog();
            }
        }

        #region Attachments

        public void BindAttachments()
        {
            try
            {
                // The handler runs on every page change of tbGroupPositions, not only on changes
                // to the attachments tab.
                tbGroupPositions.SelectedPageChanging += TabbedControlGroupPositions_SelectedPageChanging;
            }
            catch (Exception ex)
            {
                UIErrorMessage uiErr = new UIErrorMessage("Błąd podczas ładowania technologii.", ex.Message + "\n\n" + ex.StackTrace);
                uiErr.ShowDialog();
            }
        }

        public void TabbedControlGroupPositions_SelectedPageChanging(object sender, LayoutTabPageChangingEventArgs e)
        {

            // The null check means the control is created and added to tbAttachments once; later
            // page changes reuse it.
            if (userControl == null)
            {
                userControl = new UserControlAttachments(MainObject, "Technologia", this.FormReadOnly);
                this.tbAttachments.AddItem("Załączniki", userControl);
                // The attachments bar is disabled when the form is read-only or the receipt's
                // status is Canceled.
                if (this.FormReadOnly||this.MainObject.Status==ReceiptStatus.Canceled) EnableAttachmentsBar(userControl, false);

            }
    

        }

        #endregion
    }
}
