/*
 * Defines a user list for the listed/detailed element framework, with one login feature, a type
 * that reads users from the Users table and an element that wraps a user's Guid and login.
 * GetElements finds the login filter among the filter groups and passes it to GetUsersByUserLogin.
 * That method builds the read conditions and turns each returned row into a UserElement.
 * GetElementsCount reuses GetElements and counts the result, while GetElementsByGuids looks users
 * up one Guid at a time. Every UserElement reports the same lazily created UserElementType and
 * returns its login as the value of the login feature.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.DAL;
using PrilaDex.Defs;
using PrilaDex.DocumentsRepository.UI;
using Symfonia.Common.Clasifications.Parts;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// The only feature of the user type. GetElements recognises it by its class when picking the
    /// login filter, and UserElement.GetFeatureValue recognises it by its Guid.
    /// </summary>
    class UserLoginFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// UserElement.GetFeatureValue compares requested feature ids against this value, so
        /// changing it changes which feature id returns the login.
        /// </summary>
        internal static readonly Guid _identifier = new Guid("{7db7bcab-3110-4999-b1c6-bc0ccc3267c3}");

        public Guid Identifier
        {
            get
            {
                return UserLoginFeature._identifier;
            }
        }

        public string FeatureName
        {
            get
            {
                return "Login użytkownika";
            }
        }

        public string Text
        {
            get
            {
                return "Login";
            }
        }

        public string XmlElementName
        {
            get
            {
                return "Login";
            }
        }

        /// <summary>
        /// Overrides the width that the base text feature reports for this column.
        /// </summary>
        public override int ColumnWidth
        {
            get
            {
                return 150;
            }
        }
    }

    /// <summary>
    /// Describes the user list: no list or element actions, one login feature, no parent, no image,
    /// no default sorter and no partial reading.
    /// </summary>
    class UserElementType : IListedDetailedElementType
    {
        internal static readonly Guid _identifier = new Guid("{9f4e9ee5-50f8-4fe5-9355-e5953506a079}");
        internal static readonly string _xmlElementName = "Users";

        private List<IListedDetailedElementTypeAction> _listActions;
        private List<IListedDetailedElementAction> _elementActions;
        private List<IListedDetailedElementFeature> _features;

        public UserElementType()
        {
            _listActions = new List<IListedDetailedElementTypeAction>();
            _elementActions = new List<IListedDetailedElementAction>();

            _features = new List<IListedDetailedElementFeature>();
            // This is the only feature added, so the login is the single column and the only
            // filter GetElements acts on.
            _features.Add(new UserLoginFeature());
        }

        public string XmlElementName
        {
            get { return _xmlElementName; }
        }
        public Guid Parent
        {
            get { return Guid.Empty; }
        }
        public List<IListedDetailedElementTypeAction> ListActions
        {
            get { return _listActions; }
        }
        public List<IListedDetailedElementAction> ElementActions
        {
            get { return _elementActions; }
        }
        public List<IListedDetailedElementFeature> Features
        {
            get { return _features; }
        }
        public Image ListImage
        {
            get { return null; }
        }
        public bool InheritFromParent
        {
            get { return false; }
        }

        public Guid Identifier
        {
            get { return _identifier; }
        }

        public string Name
        {
            get { return EdsTextResource.Users; }
        }

        /// <summary>
        /// Help keyword strings for the filter, list and choose-element dialogs, returned as fixed
        /// text.
        /// </summary>
        public string HelpKeyWordForFilter
        {
            get { return "150307";}
        }

        public string HelpKeyWordForList
        {
            get { return "150131"; }
        }

        public string HelpKeyWordForChooseElement
        {
            get { return "150615"; }
        }

        public string HelpKeyWordForChooseElements
        {
            get { return "150616"; }
        }

        public IListedDetailedSorter DefaultSorter
        {
            get { return null; }
        }

        /// <summary>
        /// Returns a new default EnableState on every read, and nothing in this type changes it.
        /// </summary>
        public EnableState Enable
        {
            get
            {
                return new EnableState();
            }
        }

        /// <summary>
        /// Reports no partial reading; GetPartialElements matches this by querying nothing and
        /// returning null elements.
        /// </summary>
        public bool PartialReadEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reads users from the Users table with a hidden = false condition plus at most one login
        /// condition, and adds one UserElement per row. Exceptions are recorded in the returned
        /// result instead of being thrown.
        /// </summary>
        private IResult GetUsersByUserLogin(IListedDetailedElementFeatureFilterValue userLoginFilter, out List<IListedDetailedElement> elements)
        {
            CResult rv = new CResult("UserElementType.GetUsersByUserLogin");

            // Set to null first so that every failure path, and a read with no rows, leaves
            // elements null.
            elements = null;

            try
            {
                Symfonia.Common.Users.DSUsers ds = new Symfonia.Common.Users.DSUsers();

                IResultColumn[] cols = new IResultColumn[] 
                { 
                    new CResultColumn(ds.Users.IdColumn, ds.Users.IdColumn.ColumnName),
                    new CResultColumn(ds.Users.GuidColumn, ds.Users.GuidColumn.ColumnName),
                    new CResultColumn(ds.Users.LoginNameColumn, ds.Users.LoginNameColumn.ColumnName)
                };

                IJoinCriteria[] joines = new IJoinCriteria[0];

                List<ICondition> conds = new List<ICondition>();

                // Hidden users are always excluded, whatever login filter is given.
                conds.Add(new CCondition(ds.Users.HiddenColumn, SSOperationType.Equal, false));

                // Only the first filter value is used. A null filter, or one with no values,
                // leaves just the hidden condition, and a filter type not matched below adds no
                // login condition.
                if (userLoginFilter != null && userLoginFilter.FilerValue.Count > 0)
                {
                    if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.Equal)
                    {
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.Equal, userLoginFilter.FilerValue[0]));
                    }
                    else if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.DiffEqual)
                    {
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.DiffEqual, userLoginFilter.FilerValue[0]));
                    }
                    else if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.Greater)
                    {
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.Greater, userLoginFilter.FilerValue[0]));
                    }
                    else if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.GreaterEqual)
                    {
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.GreaterEqual, userLoginFilter.FilerValue[0]));
                    }
                    else if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.Less)
                    {
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.Less, userLoginFilter.FilerValue[0]));
                    }
                    else if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.LessEqual)
                    {
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.LessEqual, userLoginFilter.FilerValue[0]));
                    }
                    else if (userLoginFilter.FilterType == ListedDetailedElementFeatureFilterType.Like)
                    {
                        // Like wraps the value in wildcards on both sides, so a filter value "ko"
                        // becomes "%ko%" and matches logins that contain it anywhere.
                        conds.Add(new CCondition(ds.Users.LoginNameColumn, SSOperationType.Like, "%" + userLoginFilter.FilerValue[0].ToString() + "%"));
                    }
                }

                // The read request fills ds.Users in place, and the rows are then taken from that
                // table below.
                IDALResult res = DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(ds.Users, conds.ToArray()));

                // With zero rows, elements stays null rather than an empty list, and
                // GetElementsCount turns that into 0.
                if (ds.Users.Rows.Count > 0)
                {
                    elements = new List<IListedDetailedElement>();
                    foreach (Symfonia.Common.Users.DSUsers.UsersRow elRow in ds.Users.Rows)
                    {
                        elements.Add(new UserElement(elRow.Guid, elRow.LoginName));
                    }
                }
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }

        /// <summary>
        /// Counts by loading the whole filtered list through GetElements and taking its size. A
        /// failed read returns early with elementsCount left at 0.
        /// </summary>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult rv = new CResult("UserElementType.GetElementsCount");

            elementsCount = 0;

            try
            {
                List<IListedDetailedElement> elements = null;

                if (rv.Check(GetElements(out elements, filters)).Error) return rv;

                if (elements != null) elementsCount = elements.Count;
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }

        /// <summary>
        /// Scans the filter groups and looks only at each group's first filter value. If more than
        /// one group belongs to a UserLoginFeature, the last one wins, and filters on any other
        /// feature are ignored.
        /// </summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult rv = new CResult("UserElementType.GetElements");

            elements = null;

            try
            {
                IListedDetailedElementFeatureFilterValue userLoginFilterValue = null;
                if (filters != null)
                {
                    foreach (IListedDetailedElementFeatureGroupValue gv in filters)
                    {
                        if (gv.FilterValues.Count > 0)
                        {
                            if (gv.FilterValues[0].ParentFeature is UserLoginFeature)
                            {
                                userLoginFilterValue = gv.FilterValues[0];
                            }
                        }
                    }
                }

                if (rv.Check(GetUsersByUserLogin(userLoginFilterValue, out elements)).Error) return rv;
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }

        /// <summary>
        /// Looks up each user with a separate call, in the order of guids. The first failing lookup
        /// returns at once with elements still null, because the list is assigned only after the
        /// loop ends. A null guids list throws inside the try and is reported in the result.
        /// </summary>
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            CResult rv = new CResult("UserElementType.GetElementsByGuids");

            elements = null;

            try
            {
                List<IListedDetailedElement> els = new List<IListedDetailedElement>();

                foreach (Guid guid in guids)
                {
                    Symfonia.Common.Users.IUser u;

                    if (rv.Check(Symfonia.Common.Users.FUsers.GetUser(new CIdentifier(guid), out u)).Error) return rv;

                    els.Add(new UserElement(guid, u.LoginName));
                }

                elements = els;
            }
            catch (Exception e)
            {
                rv.Add(e);
            }

            return rv;
        }

        /// <summary>
        /// Sets elements to null and returns a new result without reading anything.
        /// </summary>
        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            elements = null;
            return new CResult("GetPartialElements");
        }
    }

    /// <summary>
    /// List item holding one user's Guid and login, as built by UserElementType.
    /// </summary>
    [Serializable]
    class UserElement : CListedDetailedElement, IListedDetailedElement
    {
        /// <summary>
        /// Static, so it is created on the first read of Type and then shared by every UserElement
        /// instance.
        /// </summary>
        private static UserElementType _type;
        private Guid _identifier;
        private string _login;
        internal UserElement(Guid identifier, string login)
        {
            _identifier = identifier;
            _login = login;
        }

        public override Guid Identifier
        {
            get { return _identifier; }
        }

        public override IListedDetailedElementType Type
        {
            get
            {
                if (_type == null) _type = new UserElementType();

                return _type;
            }
        }
        public Font CustomFont { get { return null; } }

        /// <summary>
        /// Only the login feature has a value here; any other feature id gives null.
        /// </summary>
        public string GetFeatureValue(Guid featureId)
        {
            if (UserLoginFeature._identifier == featureId)
                return _login;

            return null;
        }

        public override string GetPresentationString()
        {
            // Falls back to the base ToString when the login is null or empty, so the item still
            // shows some text.
            return (!string.IsNullOrEmpty(_login)) ? _login : base.ToString();
        }
    }
}
