/*
 * Persistent object that describes a list backed by a database view: its view name, key column,
 * sort clause and loading flags, plus aggregated filters, conditions and fields. OnLoaded sorts
 * the filters by Sequence, and FiltersValue then walks them in that order to build one SQL
 * condition from the visible filter controls, saving their last values to the current user's
 * registry as it goes. CreateDynamicObject reads the view's schema once and caches a dynamic class
 * per view name in a shared dictionary. It needs ViewName and KeyFieldName set and a session whose
 * connection is a SqlConnection.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;
using Microsoft.CSharp;

using Symfonia.Equinox.Common;
using PrilaDex.Manufacturing.Core.Helpers;

using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.Xpo.DB;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Registrator;
using DevExpress.Persistent.BaseImpl;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
	/// <summary>
	/// With deferred deletion off, deleting a list removes its row rather than marking it deleted.
	/// </summary>
	[DeferredDeletion(false)]
	public class ProductionSysList : XPLiteObject
	{
		string fID;
		string fViewName;
		string fListSqlOrderBy;
        String fKeyFieldName;
        bool fListAutoLoad;
        bool fIsServerDataSource;

		public ProductionSysList(Session session)
			: base(session)
		{
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
		}

		/// <summary>
		/// Returns "" when there are no filters, null when a date before 1900-01-01 is entered
		/// (after a message), and otherwise the conditions joined with AND; e.g. conditions "A =
		/// '{#}'" and "B &gt; {#}" with values x and 5 give "A = 'x' AND B &gt; 5".
		/// </summary>
		public String FiltersValue
		{
			get
			{
				if (ProductionSysListFiltersCollection.Count == 0)
				{
					return "";
				}
				else
				{
					String v_filters;
					String v_filter;
					String v_field_type;
					Microsoft.Win32.RegistryKey v_subkey = null;

					v_filters = "";
					foreach (ProductionSysListFilter v_sys_filter in ProductionSysListFiltersCollection)
					{
						if (v_sys_filter.Visible == true)
						{
							if (v_sys_filter.FilterControl != null)
							{
								v_field_type = v_sys_filter.FieldType;

								// The last value is stored under LastFilterData before the
								// condition is built; for a null value only DATE filters overwrite
								// the stored value with an empty string, other types keep what was
								// stored before.
								v_subkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Globals.GetProgramRegistryKey() + "\\LastFilterData");
								if (v_sys_filter.FilterControl.EditValue != null)
								{
									v_subkey.SetValue(v_sys_filter.FilterControl.Name, v_sys_filter.FilterControl.EditValue);
								}
								else
								{
									switch (v_field_type)
									{
										case "DATE":
											v_subkey.SetValue(v_sys_filter.FilterControl.Name, "");
											break;
									}
								}
								v_subkey.Close();

								v_filter = "";
								switch (v_field_type)
								{
									case "CHECKBOX":
										// The value is appended as its string form; a null value
										// appends nothing, so the filter is skipped below.
										v_filter += v_sys_filter.FilterControl.EditValue;
										break;
									case "LOOKUP":
										v_filter += EscapeSqlLiteral(v_sys_filter.FilterControl.EditValue);
										// LOOKUP filters also store the popup width under the
										// control's name and the control width under the name plus
										// "_Width".
										v_subkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Globals.GetProgramRegistryKey() + "\\LastFilterSize");
										v_subkey.SetValue(v_sys_filter.FilterControl.Name, v_sys_filter.FilterControl.Edit.PopupFormWidth);
										v_subkey.SetValue(v_sys_filter.FilterControl.Name + "_Width", v_sys_filter.FilterControl.Width);
										v_subkey.Close();
										break;
									case "DATE":
										// A DateTime value is checked against the lower bound; a
										// string value is parsed instead, and one that does not
										// parse leaves the filter empty.
										DateTime v_date = new DateTime();
										DateTime v_minDate = new DateTime(1900, 1, 1);
										if (v_sys_filter.FilterControl.EditValue is DateTime)
										{
											v_date = (DateTime)v_sys_filter.FilterControl.EditValue;
											if (v_date < v_minDate)
                                            {
												DevExpress.XtraEditors.XtraMessageBox.Show("Wprowadzono nieprawidłową datę. Data nie może być wcześniejsza niż '1900-01-01'.");
												return null;
                                            }
											// ToShortDateString uses the current culture's short
											// date pattern.
											v_filter += v_date.ToShortDateString();
										}
										else if (v_sys_filter.FilterControl.EditValue is String && DateTime.TryParse((String)v_sys_filter.FilterControl.EditValue, out v_date))
										{
											v_filter += v_date.ToShortDateString();
										}
										break;
									case "NUMERIC":
										v_filter += v_sys_filter.FilterControl.EditValue;
										break;
									case "TEXTBOX":
										v_filter += EscapeSqlLiteral(v_sys_filter.FilterControl.EditValue);
										break;
								}

								// Only a non-empty value is placed into QueryCondition, replacing
								// the {#} placeholder.
								if ((v_filter != null) && (v_filter != ""))
								{
									v_filter = v_sys_filter.QueryCondition.Replace("{#}", v_filter);
									if ((v_filter != null) && (v_filter != "")) v_filters += " AND " + v_filter;
								}
							}
						}
					}
					// Each condition was prefixed with " AND " (5 characters), so the first prefix
					// is cut: " AND X=1 AND Y=2" becomes "X=1 AND Y=2".
					if (v_filters.Length > 5)
					{
						v_filters = v_filters.Substring(5);
					}

					return v_filters;
				}
			}
		}

		/// <summary>
		/// Strings get single quotes doubled, so O'Neil becomes O''Neil; other values use ToString
		/// and null gives "".
		/// </summary>
		private static String EscapeSqlLiteral(object p_value)
		{
			String v_text = p_value as String;
			if (v_text != null)
			{
				return v_text.Replace("'", "''");
			}
			return p_value == null ? "" : p_value.ToString();
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			// Sorting by Sequence fixes the order in which FiltersValue appends conditions.
			if (ProductionSysListFiltersCollection.Count == 0)
			{}
			else
			{
				SortingCollection sortPropertyCollection = new SortingCollection();
				sortPropertyCollection.Add(new SortProperty("Sequence", DevExpress.Xpo.DB.SortingDirection.Ascending));
				ProductionSysListFiltersCollection.Sorting = sortPropertyCollection;
			}
		}

        public void CreateDynamicObject()
        {
            DynamicDataTableClassInfo v_class;

            // The cache is keyed only by ViewName, so once a view is added, later schema or
            // KeyFieldName changes for that name are not read again.
            if (Globals.BISession.DynamicClasses.TryGetValue(ViewName, out v_class) == false)
            {
                SqlDataAdapter v_adapter = new SqlDataAdapter(String.Format("select * from {0}", ViewName), (SqlConnection)base.Session.Connection);
                DataTable v_table = new DataTable(ViewName);
                // FillSchema reads column metadata only; no rows are loaded.
                v_adapter.FillSchema(v_table, SchemaType.Source);
                // Any key from the source is cleared so that only KeyFieldName serves as the key;
                // if that column is absent an exception is thrown and nothing is cached.
                v_table.PrimaryKey = null;
                int i = v_table.Columns.IndexOf(KeyFieldName);
                if (i >= 0)
                {
                    v_table.PrimaryKey = new DataColumn[] { v_table.Columns[i] };
                }
                else
                {
                    throw new Exception("Niezdefiniowany klucz główny do widoku!");
                }

                Globals.BISession.DynamicClasses.Add(ViewName, new DynamicDataTableClassInfo(Session.Dictionary, v_table));
            }
        }

		/// <summary>
		/// ID is the persistent key, at most 50 characters.
		/// </summary>
		[Key, Size(50)]
		public string ID
		{
			get { return fID; }
			set { SetPropertyValue("ID", ref fID, value); }
		}
		[Size(200)]
		public string ViewName
		{
			get { return fViewName; }
			set { SetPropertyValue("ViewName", ref fViewName, value); }
		}
		[Size(SizeAttribute.Unlimited)]
		public string ListSqlOrderBy
		{
			get { return fListSqlOrderBy; }
			set { SetPropertyValue("ListSqlOrderBy", ref fListSqlOrderBy, value); }
		}
		public String KeyFieldName
        {
            get { return fKeyFieldName; }
            set { SetPropertyValue<String>("KeyFieldName", ref fKeyFieldName, value); }
        }
		public bool ListAutoLoad
        {
            get { return fListAutoLoad; }
            set { SetPropertyValue<bool>("ListAutoLoad", ref fListAutoLoad, value); }
        }
		public bool IsServerDataSource
        {
            get { return fIsServerDataSource; }
            set { SetPropertyValue<bool>("IsServerDataSource", ref fIsServerDataSource, value); }
        }

		/// <summary>
		/// Aggregated collections are deleted together with their owning list.
		/// </summary>
		[Association("ProductionSysListFiltersReferencesProductionSysList"), Aggregated]
		public XPCollection<ProductionSysListFilter> ProductionSysListFiltersCollection
		{
			get { return GetCollection<ProductionSysListFilter>("ProductionSysListFiltersCollection"); }
		}

		[Association("ProductionSysListConditionsReferencesProductionSysList"), Aggregated]
		public XPCollection<ProductionSysListCondition> ProductionSysListConditionsCollection
		{
			get { return GetCollection<ProductionSysListCondition>("ProductionSysListConditionsCollection"); }
		}

		[Association("ProductionSysListFieldsReferencesProductionSysList"), Aggregated]
		public XPCollection<ProductionSysListField> ProductionSysListFieldsCollection
		{
			get { return GetCollection<ProductionSysListField>("ProductionSysListFieldsCollection"); }
		}
	}
}
