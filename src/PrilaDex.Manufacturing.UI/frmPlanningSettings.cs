/*
 * Edits the single planning settings row in a form built in code. DoLoadObject fetches the row by
 * its fixed key into MainObject. SetBindings stacks one checkbox or captioned lookup per property,
 * each bound through BindControl, and ConfigureMenu adds Zapisz and Anuluj. A successful document
 * save refreshes the session's settings, and CancelChanges rebinds the editors after the base
 * cancel.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The planning and scheduling settings (SETTINGS_PLANNING): the one ProductionSysPlanningSettings
    /// row "MAIN" that ApplicationParameters reads, edited field by field and saved with the window's
    /// unit of work; after a save the session's copy is read again (ScheduleSettings).
    /// </summary>
    public class frmPlanningSettings : UIBaseDoc
    {
        /// <summary>
        /// Primary key of the only settings row, also used as the window's ID.
        /// </summary>
        private const string SettingsID = "MAIN";
        /// <summary>
        /// Vertical position of the next editor row. Each AddCheck or AddLookup advances it by 28,
        /// so rows sit at 12, 40, 68 and so on, in the order SetBindings adds them.
        /// </summary>
        private int top = 12;

        public frmPlanningSettings()
        {
            Name = "frmPlanningSettings";
            Text = "Ustawienia planowania";
            ID = SettingsID;
            ClientSize = new Size(520, 440);
            MainObjectType = typeof(ProductionSysPlanningSettings);
            // The null-conditional calls skip the refresh when there is no session or no
            // parameters object.
            OnAfterDocSave += () => CommonFunctions.UISession?.Parameters?.RefreshSettings();
        }

        public override void DoLoadObject()
        {
            MainObject = mUnitOfWork.GetObjectByKey<ProductionSysPlanningSettings>(SettingsID);
            // A missing row is fatal, because the window cannot open without it.
            if (MainObject == null)
                throw new System.Exception("Nie można odczytać ustawień planowania!");
            // After a cancel, Reload reads the row's stored values again, dropping the edits held
            // in the unit of work's copy.
            if (ChangesCancelled)
                ((ProductionSysPlanningSettings)MainObject).Reload();
        }

        public override void SetBindings()
        {
            var schedule = AddCheck("EnableSchedule", "Włącz harmonogramowanie");
            // Without the schedule licence the settings save it as off (ProductionSysPlanningSettings.OnSaving).
            schedule.Properties.ReadOnly = !Licence.IsScheduleRegistered;
            AddLookup("Granularity", "Dokładność harmonogramowania operacji", EnumHelper.ToList(typeof(PlanningScheduleGranularity)), Labels.Key, Labels.Value);
            AddLookup("PlanningStartType", "Początek planowania", EnumHelper.ToList(typeof(PlanningStartType)), Labels.Key, Labels.Value);
            // Plan types are looked up by the object itself (Methods.This) and shown by
            // Description. The enum lookups list key/value pairs and store the key.
            AddLookup("DefaultPlanningType", "Domyślny typ planu", new XPCollection<ProductionPlanType>(mUnitOfWork), Methods.This, "Description");
            AddCheck("EnableMaterialScrapCalculation", "Uwzględnij straty");
            AddCheck("DisableGrouping", "Wyłącz grupowanie");
            AddCheck("EnableSeparateOrdersGrouping", "Grupuj zlecenia osobno");
            AddCheck("EnableDueDateGrouping", "Włącz grupowanie w/g terminu");
            AddLookup("DueDateGroupingType", "Rozdzielczość grupowania w/g terminu", EnumHelper.ToList(typeof(PlanningDueDateGroupingType)), Labels.Key, Labels.Value);
            AddCheck("EnableGroupingByPriority", "Włącz grupowanie w/g priorytetu");
            AddCheck("EnableCustomAttrbiuteGrouping", "Włącz grupowanie w/g atrybutu");
            AddLookup("CustomAttributeKind", "Atrybut grupowania", EnumHelper.ToList(typeof(SchedulegroupingCustomAttribute)), Labels.Key, Labels.Value);
        }

        public override void ConfigureMenu()
        {
            var manager = BarManagerDoc;
            // BarManagerDoc is copied to a local because a property cannot be passed by ref.
            var bar = BarMenuManager.GetBar(ref manager, "ToolbarMG");
            BarMenuManager.MenuButtonCreate(ref bar, "Zapisz", ButtonID.Save);
            BarMenuManager.MenuButtonCreate(ref bar, "Anuluj", ButtonID.Cancel);
        }

        /// <summary>Cancel loads the row again: the editors are bound to the reloaded object.</summary>
        public override void CancelChanges()
        {
            base.CancelChanges();
            // Only editors that already have a binding are rebound, each to the member named in
            // its first binding. Labels and unbound controls are skipped.
            foreach (Control control in UserPanel.Controls)
                if (control is BaseEdit edit && edit.DataBindings.Count > 0)
                {
                    var member = edit.DataBindings[0].BindingMemberInfo.BindingMember;
                    BindControl(edit, member);
                }
        }

        private CheckEdit AddCheck(string member, string caption)
        {
            var edit = new CheckEdit { Location = new Point(12, top), Width = 480 };
            edit.Properties.Caption = caption;
            UserPanel.Controls.Add(edit);
            BindControl(edit, member);
            top += 28;
            return edit;
        }

        private LookUpEdit AddLookup(string member, string caption, object dataSource, string valueMember, string displayMember)
        {
            // The label is set 3 pixels lower to line up with the editor's text. The editor starts
            // at x 260, so the captions get the left column.
            UserPanel.Controls.Add(new LabelControl { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            var edit = new LookUpEdit { Location = new Point(260, top), Width = 240 };
            edit.Properties.DataSource = dataSource;
            edit.Properties.ValueMember = valueMember;
            edit.Properties.DisplayMember = displayMember;
            UserPanel.Controls.Add(edit);
            BindControl(edit, member);
            top += 28;
            return edit;
        }
    }
}
