/*
 * Presents persons as a listed-detailed element type with three features: identifier, last name
 * and first name. It maps each feature identifier to a column of the persons data table and loads
 * persons through FPersons.GetPersons. GetElementsCount and GetElements first check the current
 * user's access right, then build the same condition list in GetEmployeePersonsConditions, so for
 * the same filters the count and the list match. GetElementsByGuids instead selects persons by
 * identifier with a single In condition. Each query starts its out value at zero or an empty list
 * and reports exceptions in its CResult instead of rethrowing them.
 */
using Symfonia.Common.Defs;
using PrilaDex.Tools;
using PrilaDex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.DAL;
using Symfonia.Common.StructTree;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.Tools.FundPrograms;
using Symfonia.Common.Exceptions;

namespace PrilaDex.DocumentsSystem.Services;

public class PersonElementType : IListedDetailedElementType
{
    /// <summary>
    /// Identifier returns this value; features and filters tie themselves to this element type
    /// through it.
    /// </summary>
    internal static readonly Guid _identifier = new Guid("75f9ddd0-8aff-4551-87d5-cb76969ffea5");
    internal static readonly string _xmlElementName = "Persons";

    // Listy akcji dla danego typu
    private List<IListedDetailedElementTypeAction> _listActions = null;
    /// <summary>
    /// Both action lists are created empty and nothing here fills them, so the type offers no list
    /// or element actions.
    /// </summary>
    private List<IListedDetailedElementAction> _elementActions = null;

    // Lista cech poszczególnych elementów
    private List<IListedDetailedElementFeature> _features = null;

    // Kolumny danych dla kolumn
    private Dictionary<Guid, DataColumn> featuresDataColumns;

    public PersonElementType()
    {
        // akcje
        _listActions = new List<IListedDetailedElementTypeAction>();
        _elementActions = new List<IListedDetailedElementAction>();

        // cechy
        _features = new List<IListedDetailedElementFeature>();
        // Features exposes the items in the order they are added here: identifier, last name,
        // first name.
        _features.Add(new PersonGuidFeature());
        _features.Add(new PersonLastNameFeature());
        _features.Add(new PersonFirstNameFeature());

        // kolumny danych dla kolumn
        DSSubjects.PersonsDataTable personsDataTable = new DSSubjects.PersonsDataTable();
        // PrepareFeaturesConditions uses this map to turn a filter on a feature into a condition
        // on the matching persons column.
        featuresDataColumns = new Dictionary<Guid, DataColumn>()
            {
                { PersonGuidFeature._identifier, personsDataTable.GuidColumn},
                { PersonFirstNameFeature._identifier, personsDataTable.FirstnameColumn},
                { PersonLastNameFeature._identifier, personsDataTable.SurnameColumn}
            };
    }

    #region IListedDetailedElementType Members

    public string XmlElementName
    {
        get { return _xmlElementName; }
    }

    /// <summary>
    /// Guid.Empty means the type has no parent type, which matches InheritFromParent being false.
    /// </summary>
    public Guid Parent
    {
        get { return Guid.Empty; }
    }

    /// <summary>
    /// Dostępne akcje typu (pod przyciskiem Akcje i w menu kontekstowym listy)
    /// </summary>
    public List<IListedDetailedElementTypeAction> ListActions
    {
        get { return _listActions; }
    }

    /// <summary>
    /// Dostępne akcje na elementach
    /// </summary>
    public List<IListedDetailedElementAction> ElementActions
    {
        get { return _elementActions; }
    }

    /// <summary>
    /// Lista cech elementów
    /// </summary>
    public List<IListedDetailedElementFeature> Features
    {
        get { return _features; }
    }

    /// <summary>
    /// Ikona do wyświetlania elementów w kontrolce
    /// </summary>
    public Image ListImage
    {
        get { return PublicImageResource.Person_16; }
    }

    /// <summary>
    /// Określa czy elementy mogą dziedziczyć modyfikacje po elementach nadrzędnych
    /// </summary>
    public bool InheritFromParent
    {
        get { return false; }
    }

    #endregion

    #region IIdentifier Members

    public Guid Identifier
    {
        get { return PersonElementType._identifier; }
    }

    #endregion

    #region INamed Members

    public string Name
    {
        get { return "Osoby"; }
    }

    #endregion

    #region IHelpKeyWord Members

    public string HelpKeyWordForFilter => "150804";

    public string HelpKeyWordForList => "150805";

    public string HelpKeyWordForChooseElement => "150806";

    public string HelpKeyWordForChooseElements => "150807";

    #endregion

    #region sorters

    /// <summary>
    /// A null sorter means no default ordering is applied.
    /// </summary>
    public IListedDetailedSorter DefaultSorter
    {
        get { return null; }
    }

    #endregion

    #region IListedDetailedElementType Members

    //może nie być edytowalne. Uprawnienia są określone dla całego systemu a nie wartości elementu
    public EnableState Enable => new EnableState();

    /// <summary>
    /// Partial reading is off, so callers rely on GetElements and not on GetPartialElements.
    /// </summary>
    public bool PartialReadEnabled => false;

    public IResult GetElementsCount(out int elementCount, List<IListedDetailedElementFeatureGroupValue> filters)
    {
        CResult _res = new CResult($"{nameof(PersonElementType)}.{nameof(GetElementsCount)}");
        // The count is set before the try block, so it is 0 on every early return and after a
        // caught exception.
        elementCount = 0;
        try
        {
            // If the user lacks the access right, the method returns at once with the count still
            // 0 and the error in _res.
            if (_res.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FPersons.OperationsGuids.Access))).Error) return _res;

            List<ICondition> conditionsList = GetEmployeePersonsConditions(filters);
            DREnumerable<CPerson> databasePersonList = null;
            if (_res.Add(FPersons.GetPersons(out databasePersonList, conditionsList)).Error) return _res;
            // The reader is read only when GetPersons returned one; the using block disposes it
            // after the count is taken.
            if (databasePersonList != null)
                using (databasePersonList)
                {
                    // AllReadObjectsCount is read directly, so the persons are not enumerated just
                    // to count them.
                    elementCount = databasePersonList.AllReadObjectsCount;
                }
        }
        catch (Exception Ex) { _res.Add(Ex); }
        return _res;
    }

    public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
    {
        CResult _res = new CResult($"{nameof(PersonElementType)}.{nameof(GetElements)}");

        // The list is created before any check, so callers get an empty list rather than null on
        // error.
        elements = new List<IListedDetailedElement>();
        try
        {
            if (_res.Add(SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(FPersons.OperationsGuids.Access))).Error) return _res;

            List<ICondition> conditionsList = GetEmployeePersonsConditions(filters);
            DREnumerable<CPerson> databasePersonList = null;
            if (_res.Add(FPersons.GetPersons(out databasePersonList, conditionsList)).Error) return _res;
            if (databasePersonList != null)
                using (databasePersonList)
                {
                    // Each CPerson the reader yields becomes one PersonElement, in the reader's
                    // order.
                    foreach (CPerson person in databasePersonList)
                        elements.Add(new PersonElement(person));
                }
        }
        catch (Exception Ex) { _res.Add(Ex); }
        return _res;
    }

    /// <summary>
    /// The first condition is always present, so even with no filters the result is limited by the
    /// person-kind classification.
    /// </summary>
    private List<ICondition> GetEmployeePersonsConditions(List<IListedDetailedElementFeatureGroupValue> filters)
    {
        List<ICondition> conditions = new List<ICondition>();

        DataTable _dataTable = FClasifications.GetClasificationTable(FPersons.PersonKindClasificationId);
        // Requires the person-kind classification's dim_UP_symbol column to equal 1.
        conditions.Add(new CCondition(_dataTable.Columns[FClasifications.DimColumnName(FPersons.dim_UP_symbol)], 1));

        // With null or empty filters, only the classification condition is returned.
        if (filters != null && filters.Count > 0)
        {
            DSSubjects.PersonsDataTable dataTable = new DSSubjects.PersonsDataTable();
            ICondition conditionFromFilter;
            // PrepareFeaturesConditions combines the filters into one condition on persons
            // columns; when it outputs null, nothing is added.
            DALTools.PrepareFeaturesConditions(filters, featuresDataColumns, out conditionFromFilter, dataTable);

            if (conditionFromFilter != null)
            {
                conditions.Add(conditionFromFilter);
            }
        }

        // For each mapper, in priority order, a column named after its dim column id is added to
        // the classification table with the type from DimColumnDataType. IndexOf returning -1
        // means the column is absent, so mappers that share a column add it once. This loop does
        // not change the returned list.
        List<ProgramParserMapper> customConditions = ElementsManagement<IPerson>.GetCustomConditionsByPriority();
        foreach (ProgramParserMapper condition in customConditions)
        {
            _dataTable ??= new DataTable();

            if (_dataTable.Columns.IndexOf(condition.DimColumn.Id.ToString()) == -1)
                _dataTable.Columns.Add(condition.DimColumn.Id.ToString(), FClasifications.DimColumnDataType(condition.DimColumn));
        }

        return conditions;
    }

    public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
    {
        // Returns null elements with a new result, consistent with PartialReadEnabled being false.
        elements = null;
        return new CResult("GetPartialElements");
    }

    #endregion

    public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
    {
        CResult _res = new CResult($"{nameof(PersonElementType)}.{nameof(GetElementsByGuids)}");
        elements = new List<IListedDetailedElement>();
        try
        {
            DREnumerable<CPerson> personsList = null;
            List<ICondition> conditionsList = new List<ICondition>();

            // One In condition on the Guid column selects every person whose identifier is in
            // guids.
            conditionsList.Add(new CCondition(new DSSubjects.PersonsDataTable().GuidColumn, SSOperationType.In, guids));

            if (_res.Check(FPersons.GetPersons(out personsList, conditionsList)).Error) return _res;
            if (personsList != null)
                using (personsList)
                {
                    // Each person found becomes a PersonElement. Identifiers with no match produce
                    // no element, so the list can be shorter than guids.
                    foreach (CPerson person in personsList)
                        elements.Add(new PersonElement(person));
                }
        }
        catch (Exception Ex) { _res.Add(Ex); }
        return _res;
    }
}
