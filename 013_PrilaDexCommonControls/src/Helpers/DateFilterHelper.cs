/*
 * Builds relative-period date filters ("previous quarter", "last n days" and so on) for DevExpress
 * grid filtering, and registers a custom criteria function for each one. CreateDateOperators
 * registers every function with three evaluators: an in-memory predicate, a LINQ expression
 * builder and a SQL text builder. It then adds a matching operator item to two static lists, one
 * for the filter editor and one for the Excel-style filter. The builders get inclusive start/end
 * bounds from the GetDatesFor helpers and CreateInclusiveBetweenDatesExpression or
 * CreateFuncInclusiveBetweenDatesSqlFormat, reading DateTime.Today on each call. The list
 * properties build both lists lazily, and ManageDateFiltersGroups regroups the built-in date
 * operators, reorders them and appends the custom ones.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace PrilaDex.Common.Controls.Helpers
{
  /// <summary>
  /// Custom display operators for filtering date columns
  /// </summary>
  public class DateFilterHelper
  {
    /// <summary>
    /// The group names are copied into each custom item's GroupName when the item is created, so
    /// changing them after the lists are built has no effect on the custom items already built;
    /// ManageDateFiltersGroups reads them at the time it is called.
    /// </summary>
    public static string PreviousGroupName { get; set; } = "Poprzedni";
    public static string LastGroupName { get; set; } = "Ostatni";
    public static string CurrentGroupName { get; set; } = "Bieżący";
    public static string NextGroupName { get; set; } = "Następny";
    public static string ArchiveGroupName { get; set; } = "Archiwalne";

    /// <summary>
    /// Shared cache for the filter-editor items; it is filled together with excelDateOperators by
    /// CreateDateOperators, and the Excel list holds one item for each entry here, in the same
    /// order.
    /// </summary>
    private static List<FilterEditorOperatorItem> dateOperators;
    /// <summary>
    /// Returns display operators for filtering date columns
    /// </summary>
    public static List<FilterEditorOperatorItem> DateOperators
    {
      get
      {
        // An empty list counts as unbuilt, so clearing the list from outside makes the next read
        // rebuild both lists and register all functions again.
        if (dateOperators == null || dateOperators.Count == 0)
          CreateDateOperators();
        return dateOperators;
      }
    }

    /// <summary>
    /// Cache for the Excel-style filter items, kept in step with dateOperators: both are replaced
    /// together on every rebuild.
    /// </summary>
    private static List<ExcelStyleFilterElementOperatorItem> excelDateOperators;
    /// <summary>
    /// Returns display operators for filtering date columns
    /// </summary>
    public static List<ExcelStyleFilterElementOperatorItem> ExcelDateOperators
    {
      get
      {
        // Reading this property can rebuild dateOperators as well, because CreateDateOperators
        // always replaces both lists.
        if (excelDateOperators == null || excelDateOperators.Count == 0)
          CreateDateOperators();
        return excelDateOperators;
      }
    }

    /// <summary>
    /// Create custom display operators for filtering date columns.
    /// If onlyIfEmpty = true, then DateOperators is replaced, if one of them is empty.
    /// </summary>
    public static void CreateDateOperators(bool onlyIfEmpty = false)
    {
      // With onlyIfEmpty the method returns early only when both lists already hold items; if
      // either is null or empty, both are rebuilt from scratch.
      if (onlyIfEmpty)
        if (dateOperators != null && dateOperators.Count > 0) 
          if (excelDateOperators != null && excelDateOperators.Count > 0)
            return;

      // New list instances replace the old ones, so callers that kept a reference to the previous
      // lists still hold the old items.
      dateOperators = new List<FilterEditorOperatorItem>();
      excelDateOperators = new List<ExcelStyleFilterElementOperatorItem>();

      string uniqueName;
      string caption;

      // An empty editor-settings array gives operators that take no value from the user; the
      // period is fixed by the operator itself.
      BaseEditSettings[] datesEditor = { };
      // A numeric mask with format "D" makes the filter UI ask for a whole number, which the "n"
      // operators below read as their second operand.
      BaseEditSettings[] integerEditor = { new TextEditSettings() { MaskType = MaskType.Numeric, Mask = "D", MaskUseAsDisplayFormat = true } };

      /////////////////////////////////////////////
      // Last year
      uniqueName = "IsLastYear";
      // Each registration passes, in order, the function name, a predicate on one DateTime, a
      // builder that turns operand expressions into a LINQ expression, a builder that turns
      // operand strings into SQL text, and a description string; every period below repeats this
      // pattern. This predicate is a rolling twelve-month window ending today.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today >= date && DateTime.Today.AddMonths(-12) <= date),
        op =>
        {
          // Bounds are computed from DateTime.Today each time the expression is built, so the same
          // filter rebuilt on a later day covers a later window.
          GetDatesForLastYear(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForLastYear(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatniego roku (12 miesięcy)."));
      // The same caption is used by both list items for this period.
      caption = "Ostatni rok (12 miesięcy)";

      // The item is keyed by the same string that was registered as the function name above.
      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Previous month
      uniqueName = "IsPreviousMonth";
      // AddMonths(-1) rolls the year back when needed, so with today in January the predicate
      // matches December of the previous year.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today.AddMonths(-1).Year == date.Year && DateTime.Today.AddMonths(-1).Month == date.Month),
        op =>
        {
          // Start is the first day of the previous month and end is its last day, both at
          // midnight.
          GetDatesForPreviousMonth(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForPreviousMonth(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu poprzedniego miesiąca (od pierwszego dnia do ostatniego)."));
      caption = "Poprzedni miesiąc";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = PreviousGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Previous quarter
      uniqueName = "IsPreviousQuarter";
      // The predicate repeats the quarter arithmetic of GetDatesForPreviousQuarter instead of
      // calling it.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date =>
        {
          // The first month of the current quarter minus three: with today in May, (5-1)/3*3 is 3,
          // and 3-2 gives 1 (January).
          var startMonth = (DateTime.Today.Month - 1) / 3 * 3 - 2;
          // In the first quarter the formula gives -2, which maps to October of the previous year.
          startMonth = startMonth < 0 ? 10 : startMonth;
          // A start month of 10 can only come from the wrap-around above, because 10 is never
          // produced directly: May gives 1, August gives 4, November gives 7.
          var year = startMonth == 10 ? DateTime.Today.Year - 1 : DateTime.Today.Year;

          return (date.Year == year && date.Month >= startMonth && date.Month <= startMonth + 2);
        },
        op =>
        {
          GetDatesForPreviousQuarter(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForPreviousQuarter(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu poprzedniego kwartału (od pierwszego dnia pierwszego miesiąca do ostatniego dnia trzeciego miesiąca)."));
      caption = "Poprzedni kwartał";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = PreviousGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Previous year
      uniqueName = "IsPreviousYear";
      // Matches any day of the calendar year before today's year.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => ((DateTime.Today.Year - 1) == date.Year),
        op =>
        {
          GetDatesForPreviousYear(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForPreviousYear(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu poprzedniego roku (od pierwszego stycznia do trzydziestego pierwszego grudnia)."));
      caption = "Poprzedni rok";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = PreviousGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Current month
      uniqueName = "IsCurrentMonth";
      // Matches today's calendar month and year.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today.Year == date.Year && DateTime.Today.Month == date.Month),
        op =>
        {
          GetDatesForCurrentMonth(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForCurrentMonth(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu biezącego miesiąca."));
      caption = "Bieżący miesiąc";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = CurrentGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Current quarter
      uniqueName = "IsCurrentQuarter";
      // The same quarter-start arithmetic as GetDatesForCurrentQuarter, repeated inline.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date =>
        {
          // Example with today in August: (8-1)/3*3+1 = 7, so July to September of this year
          // match.
          var startMonth = (DateTime.Today.Month - 1) / 3 * 3 + 1;
          var year = DateTime.Today.Year;

          return (date.Year == year && date.Month >= startMonth && date.Month <= startMonth + 2);
        },
        op =>
        {
          GetDatesForCurrentQuarter(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForCurrentQuarter(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu biezącego kwartału."));
      caption = "Bieżący kwartał";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = CurrentGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Current year
      uniqueName = "IsCurrentYear";
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today.Year == date.Year),
        op =>
        {
          GetDatesForCurrentYear(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForCurrentYear(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu biezącego roku."));
      caption = "Bieżący rok";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = CurrentGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Last 30 days
      uniqueName = "IsLast30Days";
      // TimeSpan.Days drops the partial day, so a date 30 days and a few hours before today still
      // passes, while 31 whole days does not.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today >= date && (DateTime.Today - date).Days <= 30),
        op =>
        {
          GetDatesForLast30Days(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForLast30Days(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatnich 30 dni."));
      caption = "Ostatnie 30 dni";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Last 60 days
      uniqueName = "IsLast60Days";
      // Same as the 30-day case with a 60-day limit; GetDatesForLast60Days supplies the bounds.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today >= date && (DateTime.Today - date).Days <= 60),
        op =>
        {
          GetDatesForLast60Days(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForLast60Days(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatnich 60 dni."));
      caption = "Ostatnie 60 dni";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Last 90 days
      uniqueName = "IsLast90Days";
      // Same as the 30-day case with a 90-day limit; GetDatesForLast90Days supplies the bounds.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        date => (DateTime.Today >= date && (DateTime.Today - date).Days <= 90),
        op =>
        {
          GetDatesForLast90Days(out DateTime start, out DateTime end, DateTime.Today);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          GetDatesForLast90Days(out DateTime start, out DateTime end, DateTime.Today);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatnich 90 dni."));
      caption = "Ostatnie 90 dni";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, datesEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, datesEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Last N days
      uniqueName = "IsLastNDays";
      // This overload takes the count n as a second argument, which the user types into the
      // integer editor attached below.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        (date, n) => (DateTime.Today >= date && DateTime.Today.AddDays(-n) <= date),
        op =>
        {
          // Without a second operand there is no count, so no expression is built and null is
          // returned.
          if (op.Length < 2)
            return null;

          // The count must arrive as a constant int expression; any other node or type, such as a
          // long constant, also yields null.
          ConstantExpression ov = op[1] as ConstantExpression;
          if (ov == null || ov.Type != typeof(int))
            return null;
          // The cast is guaranteed to succeed by the type check above.
          int n = (int)ov.Value;

          GetDatesForLastNDays(out DateTime start, out DateTime end, DateTime.Today, n);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          // The SQL builder receives operands as text; a missing count gives an empty string
          // instead of a condition.
          if (op.Length < 2)
            return "";

          var sn = op[1];
          // Text that is not an integer also gives an empty string.
          if (!int.TryParse(sn, out int n))
            return "";

          GetDatesForLastNDays(out DateTime start, out DateTime end, DateTime.Today, n);
          // Only op[0] goes into the SQL; the count has already been turned into the start bound.
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatnich n dni."));
      caption = "Ostatnie n dni";

      // integerEditor, not datesEditor, so this operator asks the user for n.
      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, integerEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, integerEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Last N months
      uniqueName = "IsLastNMonths";
      // AddMonths clamps to the last day of a shorter month: with today on the 31st of May and n =
      // 3, the window starts on the last day of February.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        (date, n) => (DateTime.Today >= date && DateTime.Today.AddMonths(-n) <= date),
        op =>
        {
          if (op.Length < 2)
            return null;

          ConstantExpression ov = op[1] as ConstantExpression;
          if (ov == null || ov.Type != typeof(int))
            return null;
          int n = (int)ov.Value;

          GetDatesForLastNMonths(out DateTime start, out DateTime end, DateTime.Today, n);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          if (op.Length < 2)
            return "";

          var sn = op[1];
          int n;
          if (!int.TryParse(sn, out n))
            return "";

          GetDatesForLastNMonths(out DateTime start, out DateTime end, DateTime.Today, n);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatnich n miesięcy."));
      caption = "Ostatnie n miesięcy";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, integerEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, integerEditor) { Caption = caption });

      /////////////////////////////////////////////
      // Last N years
      uniqueName = "IsLastNYears";
      // AddYears also clamps: from 29 February, n = 1 gives 28 February of the previous year.
      CriteriaOperator.RegisterCustomFunction(new CustomDateFilterFunction(
        uniqueName,
        (date, n) => (DateTime.Today >= date && DateTime.Today.AddYears(-n) <= date),
        op =>
        {
          if (op.Length < 2)
            return null;

          ConstantExpression ov = op[1] as ConstantExpression;
          if (ov == null || ov.Type != typeof(int))
            return null;
          int n = (int)ov.Value;

          GetDatesForLastNYears(out DateTime start, out DateTime end, DateTime.Today, n);
          return CreateInclusiveBetweenDatesExpression(start, end, op[0]);
        },
        op =>
        {
          if (op.Length < 2)
            return "";

          var sn = op[1];
          int n;
          if (!int.TryParse(sn, out n))
            return "";

          GetDatesForLastNYears(out DateTime start, out DateTime end, DateTime.Today, n);
          return CreateFuncInclusiveBetweenDatesSqlFormat(start, end)(op);
        },
        uniqueName + "(DateTime)" + "\n\n Zwraca True, jeśli wskazana DateTime wypada w ciągu ostatnich n lat."));
      caption = "Ostatnie n lat";

      dateOperators.Add(new FilterEditorOperatorItem(uniqueName, integerEditor)
      {
        Caption = caption,
        GroupName = LastGroupName
      });

      excelDateOperators.Add(new ExcelStyleFilterElementOperatorItem(uniqueName, integerEditor) { Caption = caption });
    }



    /// <summary>
    /// Get dates interval for last year
    /// </summary>
    protected static void GetDatesForLastYear(out DateTime start, out DateTime end, DateTime today)
    {
      // Rolling window: with today on the 10th of June, start is the 10th of June a year earlier;
      // both ends are inclusive.
      start = today.AddMonths(-12);
      end = today;
    }

    /// <summary>
    /// Get dates interval for previous month
    /// </summary>
    protected static void GetDatesForPreviousMonth(out DateTime start, out DateTime end, DateTime today)
    {
      // Goes back one month first so that the year rolls back in January.
      start = today.AddMonths(-1);
      // Subtracting Day-1 moves to day 1 of that month: from the 15th, AddDays(-14) lands on the
      // 1st.
      start = start.AddDays(-start.Day + 1);

      // Going back as many days as today's day of month lands on the last day of the previous
      // month, whatever its length: from the 15th of March, 15 days back is the last day of
      // February.
      end = today.AddDays(-today.Day);
    }

    /// <summary>
    /// I quarter: January, February, March
    /// II quarter: April, May, June
    /// III quarter: July, August, September
    /// IV quarter: October, November, December
    /// </summary>
    protected static void GetDatesForPreviousQuarter(out DateTime start, out DateTime end, DateTime today)
    {
      // First month of the previous quarter; examples: May gives 1, August 4, November 7, and
      // February -2.
      int startMonth = (today.Month - 1) / 3 * 3 - 2;
      // A negative result only happens in the first quarter and means October of the previous
      // year.
      startMonth = startMonth < 0 ? 10 : startMonth;
      var year = startMonth == 10 ? today.Year - 1 : today.Year;

      // The start is always the first day of the quarter's first month.
      start = new DateTime(year, startMonth, 1);
      // October is handled apart because startMonth + 3 would be 13, which is not a valid month
      // for the DateTime constructor.
      if (startMonth == 10)
        end = new DateTime(year, 12, 31);
      else
      {
        // The first day of the month after the quarter, minus one day, gives the quarter's last
        // day: start month 4 gives July 1, then June 30.
        end = new DateTime(year, startMonth + 3, 1);
        end = end.AddDays(-1);
      }
    }

    /// <summary>
    /// Get dates interval for previous year
    /// </summary>
    protected static void GetDatesForPreviousYear(out DateTime start, out DateTime end, DateTime today)
    {
      start = new DateTime(today.Year - 1, 1, 1);
      end = new DateTime(today.Year - 1, 12, 31);
    }

    /// <summary>
    /// Get dates interval for current month
    /// </summary>
    protected static void GetDatesForCurrentMonth(out DateTime start, out DateTime end, DateTime today)
    {
      var year = today.Year;
      var month = today.Month;

      // From the first day of today's month to its last day.
      start = new DateTime(year, month, 1);
      // DaysInMonth gives 29 for February in a leap year, so the end bound is always a valid date.
      end = new DateTime(year, month, DateTime.DaysInMonth(year, month));
    }

    /// <summary>
    /// I quarter: January, February, March
    /// II quarter: April, May, June
    /// III quarter: July, August, September
    /// IV quarter: October, November, December
    /// </summary>
    protected static void GetDatesForCurrentQuarter(out DateTime start, out DateTime end, DateTime today)
    {
      // First month of the current quarter: months 1–3 give 1, 4–6 give 4, 7–9 give 7 and 10–12
      // give 10.
      int startMonth = (today.Month - 1) / 3 * 3 + 1;
      start = new DateTime(today.Year, startMonth, 1);
      // AddMonths rolls into the next year for the fourth quarter, so October 1 becomes January 1
      // and the day subtraction gives December 31 with no invalid month.
      end = start.AddMonths(3);
      end = end.AddDays(-1);
    }

    /// <summary>
    /// Get dates interval for current year
    /// </summary>
    protected static void GetDatesForCurrentYear(out DateTime start, out DateTime end, DateTime today)
    {
      // Whole calendar year of today, both ends at midnight.
      start = new DateTime(today.Year, 1, 1);
      end = new DateTime(today.Year, 12, 31);
    }

    /// <summary>
    /// Get dates interval for last N days
    /// </summary>
    protected static void GetDatesForLastNDays(out DateTime start, out DateTime end, DateTime today, int n)
    {
      // A negative count is treated as its magnitude, so -7 and 7 give the same window.
      if (n < 0) n = -n;

      // With n = 30 the window runs from 30 days before today to today, inclusive, which is 31
      // calendar days.
      start = today.AddDays(-n);
      end = today;
    }

    /// <summary>
    /// Get dates interval for last N months
    /// </summary>
    protected static void GetDatesForLastNMonths(out DateTime start, out DateTime end, DateTime today, int n)
    {
      if (n < 0) n = -n;

      start = today.AddMonths(-n);
      end = today;
    }

    /// <summary>
    /// Get dates interval for last N years
    /// </summary>
    protected static void GetDatesForLastNYears(out DateTime start, out DateTime end, DateTime today, int n)
    {
      if (n < 0) n = -n;

      start = today.AddYears(-n);
      end = today;
    }

    /// <summary>
    /// Get dates interval for last 30 days
    /// </summary>
    protected static void GetDatesForLast30Days(out DateTime start, out DateTime end, DateTime today)
    {
      // The 30, 60 and 90-day helpers differ only in the fixed count passed here.
      GetDatesForLastNDays(out start, out end, today, 30);
    }

    /// <summary>
    /// Get dates interval for last 60 days
    /// </summary>
    protected static void GetDatesForLast60Days(out DateTime start, out DateTime end, DateTime today)
    {
      GetDatesForLastNDays(out start, out end, today, 60);
    }

    /// <summary>
    /// Get dates interval for last 90 days
    /// </summary>
    protected static void GetDatesForLast90Days(out DateTime start, out DateTime end, DateTime today)
    {
      GetDatesForLastNDays(out start, out end, today, 90);
    }

    /// <summary>
    /// Create expression: inclusive between dates
    /// ((“[date] >= ‘2016-04-15 00:00:00.000’”) and (“[date] <= ‘2016-04-16 00:00:00.000’”)) 
    /// </summary>
    public static Expression CreateInclusiveBetweenDatesExpression(DateTime start, DateTime end, Expression date)
    {
      // The lambdas capture start and end, so their bodies read the captured values when the
      // expression runs; the DateTime? versions wrap the value in a conversion to the nullable
      // type.
      Expression<Func<DateTime?>> nullableEnd = () => end;
      Expression<Func<DateTime?>> nullableStart = () => start;

      Expression<Func<DateTime>> sEnd = () => end;
      Expression<Func<DateTime>> sStart = () => start;

      // Expression.GreaterThanOrEqual and LessThanOrEqual need both sides of the same type, so the
      // bound bodies are chosen to match the date operand; the result is end >= date And start <=
      // date, so start ≤ date ≤ end.
      if (date.Type == typeof(DateTime?))
        return Expression.And(
          Expression.GreaterThanOrEqual(nullableEnd.Body,   date),
          Expression.LessThanOrEqual(nullableStart.Body, date));
      else
        return Expression.And(
          Expression.GreaterThanOrEqual(sEnd.Body,   date),
          Expression.LessThanOrEqual(sStart.Body, date));
    }


    /// <summary>
    /// Create Func: inclusive between dates 
    /// Output format: ((“[date] >= ‘2016-04-15 00:00:00.000’”) and (“[date] <= ‘2016-04-16 00:00:00.000’”))
    /// </summary>
    public static Func<string[], string> CreateFuncInclusiveBetweenDatesSqlFormat(DateTime start, DateTime end)
    {
      // Example with op[0] = "col": ((col >= convert(datetime, 'yyyy-MM-dd 00:00:00.000', 121))
      // And(col <= convert(datetime, '…', 121))). SQL Server style 121 reads exactly the
      // "yyyy-MM-dd HH:mm:ss.fff" layout produced here.
      return op => "((" + op[0] + " >= convert(datetime, '" + start.ToString("yyyy-MM-dd HH:mm:ss.fff") + "', 121))" +
        " And(" + op[0] + " <= convert(datetime, '" + end.ToString("yyyy-MM-dd HH:mm:ss.fff") + "', 121)))";
    }

    /// <summary>
    /// Set names of groups on filters list for date filters.
    /// Also change order of date peroides, when first are Previous, next are Current, next Next and last Archived (before user operators).
    /// </summary>
    public static FilterEditorOperatorItemList ManageDateFiltersGroups(FilterEditorOperatorItemList filters)
    {
      // names of groups
      filters[FilterEditorOperatorType.IsYesterday].GroupName = PreviousGroupName;
      // The custom items use the same static group-name strings, so the built-in and custom
      // operators share group headers.
      filters[FilterEditorOperatorType.IsLastWeek].GroupName = LastGroupName;
      filters[FilterEditorOperatorType.IsToday].GroupName = CurrentGroupName;
      filters[FilterEditorOperatorType.IsBeyondThisYear].GroupName = NextGroupName;
      filters[FilterEditorOperatorType.IsNextWeek].GroupName = NextGroupName;
      filters[FilterEditorOperatorType.IsTomorrow].GroupName = NextGroupName;
      filters[FilterEditorOperatorType.IsPriorThisYear].GroupName = ArchiveGroupName;
      filters[FilterEditorOperatorType.IsLaterThisMonth].GroupName = ArchiveGroupName;
      filters[FilterEditorOperatorType.IsLaterThisWeek].GroupName = ArchiveGroupName;
      filters[FilterEditorOperatorType.IsLaterThisYear].GroupName = ArchiveGroupName;
      filters[FilterEditorOperatorType.IsEarlierThisYear].GroupName = ArchiveGroupName;
      filters[FilterEditorOperatorType.IsEarlierThisMonth].GroupName = ArchiveGroupName;
      filters[FilterEditorOperatorType.IsEarlierThisWeek].GroupName = ArchiveGroupName;

      // change order of groups
      var datePeroidsKeys = new List<FilterEditorOperatorType>() { 
        FilterEditorOperatorType.IsTomorrow, FilterEditorOperatorType.IsToday,
        FilterEditorOperatorType.IsLastWeek, FilterEditorOperatorType.IsYesterday };

      // Each key is removed and inserted at index 0 in turn, so the last one moved ends up first:
      // the final front order is IsYesterday, IsLastWeek, IsToday, IsTomorrow.
      foreach (var key in datePeroidsKeys)
      {
        var item = filters[key];
        filters.Remove(key);
        filters.Insert(0, item);
      }

      // add new date period to list of filters
      filters.AddRange(DateOperators);

      // The list passed in is changed and returned as the same instance; the custom operators were
      // appended after all existing items, and reading DateOperators built them first if the cache
      // was empty.
      return filters;
    }
  }
}
