using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>
    /// What the manufacturing windows (documents, ribbon documents, dictionaries, lists) share: the
    /// window's own unit of work, the object it shows, the menu events and the load sequence
    /// BeforeLoad, DoLoadObject, SetBindings, ConfigureMenu, AfterLoad, AfterEndLoad.
    /// </summary>
    public abstract class UIBaseTemplate : XtraForm
    {
        public delegate void BeforeMenuButtonClickEventHandler(int buttonID, ref bool cancel);
        public delegate void AfterMenuButtonClickEventHandler(int buttonID, bool cancel, object itemKey);
        public delegate void OtherMenuButtonClickEventHandler(int buttonID, object itemKey);
        public delegate void BeforeOtherMenuButtonClickEventHandler(int buttonID, ref bool cancel);
        public delegate void OnEndCancelDataChangesEventHandler();
        public delegate void OnAfterDocSaveEventHandler();
        public delegate void OnStateChangeEventHandler(ObjectState state);
        public delegate void StateChangeForMenuEventHandler(ObjectState state, ref bool cancel);

        public event BeforeMenuButtonClickEventHandler BeforeMenuButtonClick;
        public event AfterMenuButtonClickEventHandler AfterMenuButtonClick;
        public event OtherMenuButtonClickEventHandler OtherMenuButtonClick;
        public event BeforeOtherMenuButtonClickEventHandler BeforeOtherMenuButtonClick;
        public event OnEndCancelDataChangesEventHandler OnEndCancelDataChanges;
        public event OnAfterDocSaveEventHandler OnAfterDocSave;
        public event OnStateChangeEventHandler OnStateChange;
        public event StateChangeForMenuEventHandler StateChangeForMenu;

        /// <summary>The window's own unit of work: its edits are saved or dropped together.</summary>
        public UnitOfWork mUnitOfWork { get; set; } = new UnitOfWork(XpoDefault.DataLayer);

        /// <summary>Identifier of the open window (e.g. the document number and the printout): the same window is not opened twice.</summary>
        public string ID { get; set; }

        /// <summary>The window's unit of work under the name the designer files give it.</summary>
        public UnitOfWork uow { get => mUnitOfWork; set => mUnitOfWork = value; }

        /// <summary>The object (document, plan, schedule ...) the window shows.</summary>
        public dynamic MainObject { get; set; }

        /// <summary>The business class the window shows.</summary>
        public Type MainObjectType { get; set; }

        /// <summary>Key of the object the window was opened for (null for a new one).</summary>
        public dynamic KeyFieldValue { get; set; }

        /// <summary>The objects a dictionary or list shows.</summary>
        public XPCollection DataSourceCollection { get; set; }

        /// <summary>True when the window only shows its object (no right to change it).</summary>
        public bool FormReadOnly { get; set; }

        /// <summary>Set while the user's changes are being dropped.</summary>
        public bool ChangesCancelled { get; set; }

        private ObjectState objectState;

        /// <summary>State of the shown object; a change is offered to StateChangeForMenu, then told to OnStateChange.</summary>
        public ObjectState ObjectState
        {
            get => objectState;
            set
            {
                bool cancel = false;
                StateChangeForMenu?.Invoke(value, ref cancel);
                if (cancel) return;
                objectState = value;
                OnStateChange?.Invoke(value);
            }
        }

        public virtual void BeforeLoad() { }
        public virtual void DoLoadObject() { }
        public virtual void SetBindings() { }
        public virtual void ConfigureMenu() { }
        public virtual void AfterLoad() { }
        public virtual void AfterEndLoad() { }

        /// <summary>
        /// Runs the load sequence, then raises Load: the windows' Load handlers work on the object,
        /// its bindings (the columns they show) and the menu the steps made.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                try
                {
                    BeforeLoad();
                    DoLoadObject();
                    SetBindings();
                    ConfigureMenu();
                    AfterLoad();
                    AfterEndLoad();
                }
                catch (Exception ex)
                {
                    new UI.UIErrorMessage("Błąd podczas ładowania okna.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error).ShowDialog();
                }
            }
            base.OnLoad(e);
        }

        /// <summary>Saves the window's unit of work; false (and the error shown) when the save fails.</summary>
        public virtual bool SaveChanges()
        {
            try
            {
                mUnitOfWork.CommitChanges();
                OnAfterDocSave?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                new UI.UIErrorMessage("Błąd podczas zapisu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error).ShowDialog();
                return false;
            }
        }

        /// <summary>Drops the window's changes and loads its object again.</summary>
        public virtual void CancelChanges()
        {
            OnBeginCancelDataChanges?.Invoke();
            ChangesCancelled = true;
            try
            {
                mUnitOfWork.DropChanges();
                DoLoadObject();
            }
            finally
            {
                ChangesCancelled = false;
            }
            OnEndCancelDataChanges?.Invoke();
        }

        /// <summary>
        /// Runs a menu button: BeforeMenuButtonClick may cancel it; Save and Cancel are done here,
        /// every other id goes to OtherMenuButtonClick (after BeforeOtherMenuButtonClick); then
        /// AfterMenuButtonClick is told whether it was cancelled.
        /// </summary>
        public virtual void MenuButton(int buttonID, object itemKey)
        {
            bool cancel = false;
            BeforeMenuButtonClick?.Invoke(buttonID, ref cancel);
            if (!cancel)
            {
                switch ((Resources.ButtonID)buttonID)
                {
                    case Resources.ButtonID.Save:
                        cancel = !SaveChanges();
                        break;
                    case Resources.ButtonID.Cancel:
                        CancelChanges();
                        break;
                    default:
                        BeforeOtherMenuButtonClick?.Invoke(buttonID, ref cancel);
                        if (!cancel)
                            OtherMenuButtonClick?.Invoke(buttonID, itemKey);
                        break;
                }
            }
            AfterMenuButtonClick?.Invoke(buttonID, cancel, itemKey);
        }

        /// <summary>Maximum text lengths of business-class fields (XPO Size), by "Class field".</summary>
        public static readonly FieldSizeCache SizeCache = new FieldSizeCache();

        public class FieldSizeCache
        {
            private readonly Dictionary<string, int> sizes = new Dictionary<string, int>();

            public bool TryGetValue(string key, ref int size)
            {
                lock (sizes)
                {
                    if (!sizes.TryGetValue(key, out var found)) return false;
                    size = found;
                    return true;
                }
            }

            public void Add(string key, int size)
            {
                lock (sizes) sizes[key] = size;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mUnitOfWork?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Raised before the window's changes are dropped (CancelChanges), as OnEndCancelDataChanges after.</summary>
        public event OnEndCancelDataChangesEventHandler OnBeginCancelDataChanges;
    }
}
