/*
 * Translates user-facing feature filter groups into one query condition tree.
 * PrepareFeaturesConditions walks each group and filter and maps each filter's operator through
 * _getSSOperationType. It then builds a condition on the matching column of the passed table
 * instances. Each group's conditions are wrapped under AND, and all groups are wrapped under AND
 * again. Errors, including wrong argument counts, are collected in the returned result rather than
 * thrown.
 */
namespace PrilaDex.Tools
{
	using System.Collections.Generic;
	using System.Data;

	using Symfonia.Common.Defs;
	using Symfonia.Common.DAL;

	/// <summary>Klasa narzędzi do trybu listowania szczegółów</summary>
	public static class DALTools
	{
		/// <summary>Zwraca listę operatorów służącą do warunków zapytań jako odpowiedników
		/// operatorów użytkownika</summary>
		/// <param name="ffType">Operator użytkownika filtrów</param>
		/// <returns>Listę operatorów służącą do warunków zapytań</returns>
		public static SSOperationType _getSSOperationType(ListedDetailedElementFeatureFilterType ffType)
		{
			// Fallback for enum values not listed below, such as none. PrepareFeaturesConditions
			// treats Undefined as needing special handling, not as a plain comparison.
			SSOperationType result = SSOperationType.Undefined;
			switch (ffType)
			{
				case ListedDetailedElementFeatureFilterType.equal:
					return SSOperationType.Equal;
				case ListedDetailedElementFeatureFilterType.notInList:
					return SSOperationType.NotInList;
				case ListedDetailedElementFeatureFilterType.inList:
					return SSOperationType.InList;
				case ListedDetailedElementFeatureFilterType.different:
					return SSOperationType.Different;
				case ListedDetailedElementFeatureFilterType.grater:
					return SSOperationType.Grater;
				case ListedDetailedElementFeatureFilterType.graterOrEqual:
					return SSOperationType.GraterOrEqual;
				case ListedDetailedElementFeatureFilterType.like:
					return SSOperationType.Like;
				// startsWith and endsWith share Like with like. They differ only in where
				// PrepareFeaturesConditions puts the % wildcards in the text.
				case ListedDetailedElementFeatureFilterType.startsWith:
					return SSOperationType.Like;
				case ListedDetailedElementFeatureFilterType.endsWith:
					return SSOperationType.Like;
				case ListedDetailedElementFeatureFilterType.notLike:
					return SSOperationType.NotLike;
				case ListedDetailedElementFeatureFilterType.smaller:
					return SSOperationType.Smaller;
				case ListedDetailedElementFeatureFilterType.smallerOrEqual:
					return SSOperationType.SmallerOrEqual;
				// between is expanded into two comparisons by PrepareFeaturesConditions. last has
				// no branch there and ends in its "wrong operator" exception.
				case ListedDetailedElementFeatureFilterType.between:
				case ListedDetailedElementFeatureFilterType.last:
					return SSOperationType.Undefined;
				default:
					return result;
			}
		}

		/// <summary>Przygotowuje warunki dla listy filtrów IListedDetailedElementFeatureGroupValue</summary>
		/// <param name="filters">Definicja filtrów (nie mogą być null'em)</param>
		/// <param name="featuresDataColumns">Słownik cech (cecha -> kolumna tabeli)</param>
		/// <param name="conds">Warunek dla listowania szczegółów</param>
		/// <param name="tableInstances">Listę tablic używanych do zapytania. <seealso cref="ICondition"/></param>
		/// <returns>Wynik działania funkcji</returns>
		public static IResult PrepareFeaturesConditions(List<IListedDetailedElementFeatureGroupValue> filters
			, Dictionary<System.Guid, DataColumn> featuresDataColumns, out ICondition conds, params DataTable[] tableInstances)
		{
			CResult result = new CResult("DALTools.PrepareFeatureConditions");
			// conds stays null when filters is null, when no condition is produced, and when an
			// exception is caught, so callers must check it.
			conds = null;
			if (filters == null)
				return result;

			try
			{
				// Dictionary.Add throws on two passed tables with the same name, and that ends up
				// as an error in the result.
				Dictionary<string, DataTable> tables = new Dictionary<string, DataTable>();
				foreach (DataTable dt in tableInstances)
					tables.Add(dt.TableName, dt);

				List<ICondition> listConds = new List<ICondition>();
				foreach (IListedDetailedElementFeatureGroupValue filterGroup in filters)
				{
					SSLogic elementInGroupChainLogic = (filterGroup.RequireAllValues ? SSLogic.AND : SSLogic.OR);
					List<ICondition> listGroupConds = new List<ICondition>();
					int fltrCounter = 0;
					foreach (IListedDetailedElementFeatureFilterValue filterValue in filterGroup.FilterValues)
					{
						fltrCounter++;
						// The first filter in a group is chained with AND, and later ones with OR
						// unless the group requires all values. The counter is bumped before the
						// column check below, so if the first filter is skipped, the next one
						// takes the group logic.
						SSLogic filterssLogikchainLogic = (fltrCounter == 1 ? SSLogic.AND : elementInGroupChainLogic);
						if (!featuresDataColumns.ContainsKey(filterValue.ParentFeature.Identifier))
							continue;

						DataColumn currentColumn = null;
						DataColumn templateColumn = featuresDataColumns[filterValue.ParentFeature.Identifier];
						// The mapped column may belong to a template table. When a passed instance
						// has the same table name, its same-named column is used instead.
						if (tables.ContainsKey(templateColumn.Table.TableName))
							currentColumn = tables[templateColumn.Table.TableName].Columns[templateColumn.ColumnName];
						else
							currentColumn = templateColumn;

						SSOperationType ssOperationType = _getSSOperationType(filterValue.FilterType);
						string filterText = "";
						// Wildcards are added only when the first value is a string. For 'abc',
						// like and notLike give '%abc%', startsWith gives 'abc%', and endsWith
						// gives '%abc'.
						if (filterValue.FilerValue.Count > 0 && filterValue.FilerValue[0] is string)
						{
							filterText = filterValue.FilerValue[0] as string;
							if (filterValue.FilterType == ListedDetailedElementFeatureFilterType.like
								|| filterValue.FilterType == ListedDetailedElementFeatureFilterType.notLike)
								filterText = "%" + filterText + "%";

							if (filterValue.FilterType == ListedDetailedElementFeatureFilterType.startsWith)
								filterText = filterText + "%";

							if (filterValue.FilterType == ListedDetailedElementFeatureFilterType.endsWith)
								filterText = "%" + filterText;
						}

						ICondition condition = null; ;
						// These cases need the whole value list or two bounds, so they are built
						// here rather than as a single-value comparison.
						if (ssOperationType == SSOperationType.Undefined
							|| ssOperationType == SSOperationType.InList
							|| ssOperationType == SSOperationType.NotInList)
						{
							switch (filterValue.FilterType)
							{
								case ListedDetailedElementFeatureFilterType.none:
									continue;
								case ListedDetailedElementFeatureFilterType.inList:
									if (filterValue.FilerValue.Count < 1)
										throw new System.Exception("Nieprawidłowa ilość argumentów porównania");

									condition = new CCondition(currentColumn, SSOperationType.InList, filterValue.FilerValue);
									break;
								case ListedDetailedElementFeatureFilterType.notInList:
									if (filterValue.FilerValue.Count < 1)
										throw new System.Exception("Nieprawidłowa ilość argumentów porównania");

									condition = new CCondition(currentColumn, SSOperationType.NotInList, filterValue.FilerValue);
									break;
								case ListedDetailedElementFeatureFilterType.between:
									if (filterValue.FilerValue.Count < 2)
										throw new System.Exception("Nieprawidłowa ilość argumentów porównania");

									// For values 10 and 20, between becomes column >= 10 and
									// column <= 20, nested under one condition that carries the
									// filter's chain logic.
									condition = new CCondition(filterssLogikchainLogic
											, new ICondition[] {
													new CCondition(currentColumn, SSOperationType.GraterOrEqual, filterValue.FilerValue[0]),
													new CCondition(currentColumn, SSOperationType.SmallerOrEqual, filterValue.FilerValue[1])
												});
									break;
								default:
									throw new System.Exception("Niewłaściwy operator porównania");
							}
						}
						else
						{
							// A simple comparison with no value is skipped rather than failing.
							if (filterValue.FilerValue.Count < 1)
							{
								continue;
							}
							// The wildcard text is used when set; otherwise the raw first value is
							// used, so dates and numbers pass through unchanged.
							condition = new CCondition(filterssLogikchainLogic, currentColumn, ssOperationType
								, (filterText == "" ? filterValue.FilerValue[0] : filterText));
						}
						listGroupConds.Add(condition);
					}
					// One condition is added as is, several are wrapped under AND, and an empty
					// group adds nothing. Groups are combined the same way below.
					if (listGroupConds.Count == 1)
						listConds.Add(listGroupConds[0]);
					if (listGroupConds.Count > 1)
						listConds.Add(new CCondition(SSLogic.AND, listGroupConds.ToArray()));
				}
				if (listConds.Count == 1)
					conds = listConds[0];
				if (listConds.Count > 1)
					conds = new CCondition(SSLogic.AND, listConds.ToArray());
			}
			catch (System.Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}
	}
}
