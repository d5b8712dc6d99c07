/*
 * Loads the production system settings and the planning settings object from the system session,
 * and turns stored setting strings into typed values on request. An instance caches every setting
 * row when it is built and again in RefreshSettings, so ParameterValue only sees rows present at
 * the last load. The static SetParameterValue writes one setting by key and creates it when
 * absent. When it is given a grid bound to a named DataTable, it also writes panel settings by
 * direct SQL or rebuilds the classifications list through stored procedures, then commits and,
 * after classification changes, refreshes a set of database views. Failures outside the
 * panel-settings loop are rethrown as SystemException carrying the inner message; failures inside
 * that loop are shown in a message box instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.SystemObjects;

namespace PrilaDex.Manufacturing.Core.Application
{
    /// <summary>
    /// Klasa do obsługi odczytu/zapisu parametrów systemowych
    /// </summary>
    public class ApplicationParameters : IDisposable
    {
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The body is empty here, so disposing an instance releases nothing; a subclass can
        /// override this to release its own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
           
        }

        /// <summary>
        /// Snapshot of all ProductionSysSettings rows, taken in the constructor and replaced by
        /// RefreshSettings; ParameterValue searches only this list and never queries the database.
        /// </summary>
        private List<ProductionSysSettings> _systemSettings;
        /// <summary>
        /// Planning settings row with key "MAIN"; the constructor guarantees it is non-null, which
        /// RefreshSettings and ScheduleSettings rely on.
        /// </summary>
        private ProductionSysPlanningSettings scheduleSettings;
        /// <summary>
        /// Holds the row found by the most recent ParameterValue call and is overwritten on every
        /// call, with null when nothing matches.
        /// </summary>
        private ProductionSysSettings _systemSetting;
       

        /// <summary>
        /// Both loads run against the system session at once, so Globals.BISession must be ready
        /// before an instance is created.
        /// </summary>
        public ApplicationParameters() 
        {            
            // Ustawienia systemowe
            _systemSettings = Globals.BISession.DBSystemSession.Query<ProductionSysSettings>().ToList();
            // Ustawienia harmonogramowania                       
            scheduleSettings = Globals.BISession.DBSystemSession.GetObjectByKey(typeof(ProductionSysPlanningSettings), "MAIN") as ProductionSysPlanningSettings;
            // Without a "MAIN" planning row no instance can be built, so later members never see a
            // null planning object.
            if (scheduleSettings == null) throw new Exception("Nie można odczytać ustawień planowania!");
        }

        /// <summary>
        /// Replaces the cached list with a fresh query, so rows added since construction become
        /// visible to ParameterValue; the planning object is reloaded in place, so references
        /// already taken from ScheduleSettings see the new values.
        /// </summary>
        public void RefreshSettings()
        {
            _systemSettings = Globals.BISession.DBSystemSession.Query<ProductionSysSettings>().ToList();
            scheduleSettings.Reload();
        }
        
        /// <summary>
        /// Returns the cached planning object, which is non-null for any constructed instance.
        /// </summary>
        public ProductionSysPlanningSettings ScheduleSettings
        {
            get
            {
                return this.scheduleSettings;
            }
        }

        /// <summary>
        /// Finds the first cached row whose SettingID equals settingID exactly (case-sensitive) and
        /// converts its string value according to the row's Type, compared in upper case. Example:
        /// Type "integer" with value "42" returns a boxed int 42; an unknown Type returns the raw
        /// string. Conversion errors from Convert propagate to the caller, and a missing id throws
        /// SystemException.
        /// </summary>
        public object ParameterValue(string settingID)
        {
            _systemSetting = _systemSettings.FirstOrDefault(x => x.SettingID == settingID);
            if (_systemSetting != null)
            {
                switch (_systemSetting.Type.ToUpper())
                {
                    case "BOOLEAN":
                        // True only for the exact text "1", so "true" or "yes" read as false; this
                        // matches how SetParameterValue stores booleans, as "1" or "0".
                        return _systemSetting.SettingValue == "1";
                    case "STRING":
                        return Convert.ToString(_systemSetting.SettingValue);
                    case "INTEGER":
                        return Convert.ToInt32(_systemSetting.SettingValue);
                    case "DATE":
                        // Convert.ToDateTime and Convert.ToDecimal parse with the current thread
                        // culture, so the stored text must use that culture's date format and
                        // decimal separator.
                        return Convert.ToDateTime(_systemSetting.SettingValue);
                    case "NUMERIC":
                        return Convert.ToDecimal(_systemSetting.SettingValue);
                    default:
                        return _systemSetting.SettingValue;
                }
            }
            else
                throw new System.SystemException("Błąd odczytu ustawień: " + settingID);
        }

        /// <summary>
        /// Works directly on the session rather than on any instance cache, so an existing
        /// ApplicationParameters keeps returning old values until RefreshSettings is called. The
        /// dynamic parameter lets the switch below dispatch on the runtime type name.
        /// </summary>
        public static void SetParameterValue(string settingID, dynamic settingValue)
        {
            try
            {
                // Flaga dla zmiany Classifications!
                bool classificationsFlag = false;
                // Pobranie z bibliotek danych systemowych
                ProductionSysSettings _systemSetting = Globals.BISession.DBSystemSession.GetObjectByKey(typeof(ProductionSysSettings), settingID) as ProductionSysSettings;
                // GetObjectByKey gives null when no row has this key; a new row is then created in
                // the same session and saved by the commit further down.
                if (_systemSetting == null)
                {
                    _systemSetting = new ProductionSysSettings(Globals.BISession.DBSystemSession);
                    _systemSetting.SettingID = settingID;
                }
                // Parametr z pola o różnych możliwościach
                if (settingValue != null)
                {
                    // Dispatch is by the simple runtime type name: a GridControl runs the grid
                    // updates and then stores an empty string, a Boolean becomes 1 or 0, and every
                    // other type is stored by ToString. A subclass of GridControl has a different
                    // Name and falls to default. A null settingValue skips all of this and is
                    // stored as null.
                    switch (settingValue.GetType().Name)
                    {
                        case "GridControl":
                            try
                            {
                                GridControl _grid = (GridControl)settingValue;
                                GridView _gridMainView = _grid.MainView as GridView;
                                // Only grids bound directly to a DataTable are processed; any
                                // other data source skips the table work but still stores an empty
                                // string as the setting value.
                                DataTable _gridDataSourceTable = _grid.DataSource as DataTable;
                                if (_gridDataSourceTable != null)
                                {
                                     //=============================================================================================================
                                     // panel settings ( z zakładki ustawienia paneli )
                                     //==============================================================================================================
                                    if (_gridDataSourceTable.TableName == "PanelSettings")
                                    {
                                        // Uaktualnienie pola [Value] na podstawie klucza [Name] dla wybranego wiersza 
                                        try
                                        {
                                            // Every row in the table is written back, not just
                                            // edited rows; column 1 holds the setting name and
                                            // column 3 the displayed value, so that column order
                                            // is a precondition.
                                            foreach (object RowCollectionItem in _gridDataSourceTable.Rows)
                                            {
                                                DataRow Rw = RowCollectionItem as DataRow;
                                                if (Rw != null)
                                                {
                                                    // The displayed text is stored as is by default; the
                                                    // three named settings below map their display
                                                    // captions to stored keys, case-insensitively.
                                                    // Example: Name "Resolution" with value
                                                    // "Rozdzielczość: 16:9" stores "Resolution16x9"; an
                                                    // unrecognised caption is stored unchanged.
                                                    string val = Rw.ItemArray[3].ToString();
                                                    if (Rw.ItemArray[1].ToString() == "Resolution")
                                                    {
                                                        string w = Rw.ItemArray[3].ToString();
                                                        if (w.ToLower() == "Rozdzielczość: 16:9".ToLower())
                                                        {
                                                            val = "Resolution16x9";
                                                        }

                                                        if (w.ToLower() == "Rozdzielczość: 4:3".ToLower())
                                                        {
                                                            val = "Resolution4x3";
                                                        }
                                                    }
                                                    else if (Rw.ItemArray[1].ToString() == "PresentationBomItem")
                                                    {
                                                        string w = Rw.ItemArray[3].ToString();
                                                        if (w.ToLower() == "Kod".ToLower())
                                                        {
                                                            val = "Code";
                                                        }

                                                        if (w.ToLower() == "Nazwa".ToLower())
                                                        {
                                                            val = "Name";
                                                        }
                                                    }
                                                    else if (Rw.ItemArray[1].ToString() == "UserOperationsViewType")
                                                    {
                                                        string w = Rw.ItemArray[3].ToString();
                                                        if (w.ToLower() == "Karty".ToLower())
                                                        {
                                                            val = "Cards";
                                                        }

                                                        if (w.ToLower() == "Tabela".ToLower())
                                                        {
                                                            val = "Grid";
                                                        }
                                                    }
                                                    // Parameterised UPDATE matched by Name; a name with
                                                    // no row in ProductionPanelSettings changes nothing,
                                                    // and no row is inserted.
                                                    Globals.BISession.DBSystemSession.ExecuteNonQuery
                                                    ("UPDATE [MF].[ProductionPanelSettings]\r\n                                                SET\r\n                                                    [Value] = @value\r\n                                                WHERE Name = @name",
                                                        new string[] { "value", "name" }, new object[] { val, Rw.ItemArray[1] });
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure here is shown to the user and swallowed:
                                            // rows after the failing one are not written, but the
                                            // method goes on and still commits the setting itself.
                                            MessageBox.Show(ex.Message ?? "");
                                        }
                                            
                                    }

                                    //=============================================================================================================
                                    // product classifications ( z zakładki ustawienia paneli )
                                    //==============================================================================================================
                                    if (_gridDataSourceTable.TableName == "ProductClassifications")
                                    {
                                        // Tells the code after the commit that the dependent views
                                        // must be refreshed.
                                        classificationsFlag = true;
                                        // Wyczyszczenie aktualnych danych w tabeli ProductionSysClassifications
                                        XPCollection<ProductionSysClassifications> _classification = new XPCollection<ProductionSysClassifications>(Globals.BISession.DBSystemSession);
                                        // Marks every existing classification object for deletion
                                        // in the session; the delete reaches the database at
                                        // CommitChanges, while the stored procedure on the next
                                        // call runs immediately.
                                        Globals.BISession.DBSystemSession.Delete(_classification);

                                        // Wykonać sp - delete, insert...
                                        Globals.BISession.DBSystemSession.ExecuteSproc("MF.DeleteClassifications", new OperandValue[] { });
                                        // pętla po gridzie ustawień
                                        if (_gridMainView.RowCount > 0)
                                        {
                                            // Cells are read through the grid view rather than the
                                            // DataTable, and only rows whose Active cell is true
                                            // produce a new record, so inactive rows disappear
                                            // because all old records were deleted above.
                                            for (int rowNumber = 0; rowNumber < _gridMainView.RowCount; rowNumber++)
                                            {
                                                if (Convert.ToBoolean(_gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Active"])))
                                                {
                                                    // warunek pozytwnego sprawdzenia  Active - true
                                                    ProductionSysClassifications _item = new ProductionSysClassifications(Globals.BISession.DBSystemSession);
                                                    // int.Parse throws on an empty or non-numeric id;
                                                    // the outer catch turns that into a SystemException
                                                    // before the commit below is reached.
                                                    _item.ClassificationsId = int.Parse(_gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["ClassificationsId"]).ToString());
                                                    if (Convert.ToBoolean(_gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Dictionary"])))
                                                    {
                                                        // Dictionary-backed classifications get the suffix
                                                        // "_Val"; for example "Color" with Dictionary true
                                                        // is stored as "Color_Val".
                                                        _item.Classifications = _gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Classifications"]).ToString() + "_Val";
                                                    }
                                                    else
                                                    {
                                                        _item.Classifications = _gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Classifications"]).ToString();
                                                    }

                                                    // An empty Caption falls back to the Classifications
                                                    // cell text, without the "_Val" suffix.
                                                    if (string.IsNullOrEmpty(_gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Caption"]).ToString()))
                                                    {
                                                        _item.Caption = _gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Classifications"]).ToString();
                                                    }
                                                    else
                                                    {
                                                        _item.Caption = _gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Caption"]).ToString();
                                                    }                                                    
                                                    _item.Active = Convert.ToBoolean(_gridMainView.GetRowCellValue(rowNumber, _gridMainView.Columns["Active"]));
                                                    _classification.Add(_item);
                                                    // Each active row is also passed at once to
                                                    // UpdateClassifications with its final name and
                                                    // caption, while the new object itself is written
                                                    // only at commit.
                                                    Globals.BISession.DBSystemSession.ExecuteSproc("MF.UpdateClassifications", new OperandValue[] { new OperandValue(_item.Classifications), new OperandValue(_item.Caption) });
                                                }

                                            }
                                        }

                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Wraps any failure in the grid branch, keeping only the inner
                                // message text.
                                throw new System.SystemException(string.Format("Błąd podczas zapisywania wartości podanego parametru.\n\n{0}", ex.Message));
                            }
                            // After grid processing the setting row stores an empty string; the
                            // actual data lives in the tables written above.
                            settingValue = string.Empty;
                            break;
                        case "Boolean":
                            // true becomes 1 and false becomes 0, stored as "1" or "0" after the
                            // ToString below, which is the form ParameterValue reads as boolean.
                            settingValue = Math.Abs(Convert.ToInt32(settingValue));
                            break;
                        default:
                            break;
                    }
                    // Every non-null value ends up as its ToString text, so dates and decimals are
                    // formatted with the current culture.
                    settingValue = settingValue.ToString();
                }
                
                // Zapisanie wartości
                _systemSetting.SettingValue = settingValue;

                // A single commit saves the setting row together with any new classification
                // objects and the deletion of the old ones.
                Globals.BISession.DBSystemSession.CommitChanges();

                //=============================================================================================================
                // Zmiany dla Classifications są dokonane - odświeżamy widoki!
                //==============================================================================================================
                if (classificationsFlag)
                {
                    try
                    {
                        // The five sp_refreshview calls run as one batch and update the metadata
                        // of these MF views after the classification changes.
                        const string command = @"exec sp_refreshview 'MF.ProductionInventoryItem'
                                exec sp_refreshview 'MF.vMFlistItems_All'
	                            exec sp_refreshview 'MF.vMFListItems_Cards'
	                            exec sp_refreshview 'MF.vMFListItems_Products'
                                exec sp_refreshview 'MF.vMFListReceipts'";
                        Globals.BISession.DBSystemSession.ExecuteNonQuery(command);
                    }
                    catch (Exception ex)
                    {
                        // This failure happens after the commit, so the settings are already saved
                        // even though the caller receives an exception.
                        throw new System.SystemException(string.Format("Wystąpił problem podczas odświeżenia widoków.\n\n{0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches everything, including exceptions already wrapped above, so a message can
                // carry two nested prefixes.
                throw new System.SystemException(string.Format("Wystąpił problem podczas zapisywania ustawień.\n\n{0}", ex.Message));
            }
        }
    }
}
