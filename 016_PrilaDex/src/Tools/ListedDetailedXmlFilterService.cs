/*
 * Turns a user-entered XML filter into feature filter groups for a listed element type.
 * ValidateXmlFilter first moves the root into the form schema's namespace and the Operator and
 * Value elements into the simple-type namespace. It then validates the document against the
 * combined schemas. Finally it walks groups, features and values, converting each value's text
 * with _GetValue according to the feature type. _GetXmlString is the reverse conversion, from a
 * value to XML text.
 */
namespace PrilaDex.Tools
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Schema;

	using Symfonia.Common.Defs;

	using PrilaDex.Resources;

	/// <summary>
	/// Klasa implementująca obługę filtrów jako XML
	/// </summary>
	public static class ListedDetailedXmlFilterService
	{
		/// <summary>
		/// Funkcja zwracająca stringa z wartością cechy (wykorzystywana przed zapisaniem wartości cech do XMLa)
		/// <param name="feature">Definicja cechy</param>
		/// <param name="o">Wartość cechy</param>
		/// </summary>
		private static string _GetXmlString(IListedDetailedElementFeature feature, object o)
		{
			// Null becomes an empty string. Otherwise the boxed value is unboxed by feature type,
			// so it must hold exactly that type, for example an int for number or a double for
			// money. Any other type throws InvalidCastException.
			string result = null;
			if (o == null)
				result = string.Empty;
			else
			{
				switch (feature.FeatureType)
				{
					case ListedDetailedElementFeatureType.date:
						result = XmlConvert.ToString((DateTime)o, XmlDateTimeSerializationMode.Unspecified);
						break;
					case ListedDetailedElementFeatureType.integer:
					case ListedDetailedElementFeatureType.number:
						result = XmlConvert.ToString((int)o);
						break;
					case ListedDetailedElementFeatureType.money:
						result = XmlConvert.ToString((double)o);
						break;
					case ListedDetailedElementFeatureType.text:
					case ListedDetailedElementFeatureType.link:
					case ListedDetailedElementFeatureType.listMulti:
					case ListedDetailedElementFeatureType.listSingle:
						result = o.ToString();
						break;
					case ListedDetailedElementFeatureType.yesNo:
					case ListedDetailedElementFeatureType.trueFalse:
						result = XmlConvert.ToString((bool)o);
						break;
					// dictionarySingle and enumSingle, which _GetValue reads as text, reach this
					// exception here.
					default:
						throw new System.Exception("Nieznany typ ListedDetailedElementFeatureType");
				}
			}
			return result;
		}

		/// <summary>
		/// Funkcja zwracająca wartość cechy odczytaną z węzła XML
		/// <param name="n">Węzeł XML, z którego ma się odczytać wartość</param>
		/// <param name="feature">Definicja cechy</param>
		/// <param name="filterType">Typ filtru</param>
		/// </summary>
		private static object _GetValue(XmlNode n, IListedDetailedElementFeature feature, ListedDetailedElementFeatureFilterType filterType)
		{
			switch (feature.FeatureType)
			{
				// Under the last filter type, a date feature holds an integer, so the node text is
				// parsed as Int32 instead of as a date.
				case ListedDetailedElementFeatureType.date:
					return filterType == ListedDetailedElementFeatureFilterType.last ?
						(object)XmlConvert.ToInt32(n.InnerText) :
						(object)XmlConvert.ToDateTime(n.InnerText, XmlDateTimeSerializationMode.Unspecified);
				case ListedDetailedElementFeatureType.integer:
				case ListedDetailedElementFeatureType.number:
					return XmlConvert.ToInt32(n.InnerText);
				case ListedDetailedElementFeatureType.money:
					return XmlConvert.ToDouble(n.InnerText);
				case ListedDetailedElementFeatureType.text:
				case ListedDetailedElementFeatureType.link:
				case ListedDetailedElementFeatureType.listMulti:
				case ListedDetailedElementFeatureType.listSingle:
				case ListedDetailedElementFeatureType.dictionarySingle:
				case ListedDetailedElementFeatureType.enumSingle:
					return n.InnerText;
				case ListedDetailedElementFeatureType.yesNo:
				case ListedDetailedElementFeatureType.trueFalse:
					return XmlConvert.ToBoolean(n.InnerText);
				default:
					throw new System.Exception("Nieznany typ ListedDetailedElementFeatureType");
			}
		}

		/// <summary>
		/// Funkcja zwraca wynik operacji i listę zdefiniowanych filtrów
		/// </summary>
		/// <param name="type">
		/// Typ wybranej listy
		/// </param>
		/// <param name="definedSchema">
		/// Schemat dostarczony przez formatkę
		/// </param>
		/// <param name="xmlFilter">
		/// Filtr wprowadzony przez użytkownika w formacie XML
		/// </param>
		/// <param name="filters">
		/// Lista filtrów
		/// </param>
		public static IResult ValidateXmlFilter(IListedDetailedElementType type, System.Xml.Schema.XmlSchema definedSchema, string xmlFilter, out List<IListedDetailedElementFeatureGroupValue> filters)
		{
			CResult result = new CResult("ListedDetailedXmlFilterService.ValidateXmlFilter");
			filters = null;
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver stops loading from fetching any external DTD or entity.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(xmlFilter);

				XmlElement root = xmlDoc.DocumentElement;
				if (root != null)
				{
					// Setting xmlns as an attribute does not change the namespace of nodes already
					// parsed. The reload below makes the root and its unprefixed descendants take
					// the schema's target namespace.
					root.SetAttribute("xmlns", definedSchema.TargetNamespace);
				}

				xmlDoc.LoadXml(xmlDoc.OuterXml);

				// Operator and Value elements get the fst prefix bound to the simple-type
				// namespace. The second reload makes that prefix part of their parsed names.
				XmlNodeList nl = xmlDoc.GetElementsByTagName("Operator");

				foreach (XmlNode n in nl)
				{
					XmlElement x = n as XmlElement;
					if (x != null)
					{
						x.SetAttribute("xmlns:fst", "PrilaDex.XmlSchemas.FilterSimpleType");
						x.Prefix = "fst";
					}
				}

				XmlNodeList vl = xmlDoc.GetElementsByTagName("Value");

				foreach (XmlNode v in vl)
				{
					XmlElement x = v as XmlElement;
					if (x != null)
					{
						x.SetAttribute("xmlns:fst", "PrilaDex.XmlSchemas.FilterSimpleType");
						x.Prefix = "fst";
					}
				}

				xmlDoc.LoadXml(xmlDoc.OuterXml);

				xmlDoc.Schemas = new System.Xml.Schema.XmlSchemaSet();

				// The embedded filter definition is added under the form schema's namespace, then
				// the form schema itself. The simple-type schema is added with null, so its own
				// targetNamespace is used.
				using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(PublicImageResource.FiltersDefinition)))
				{
					xmlDoc.Schemas.Add(definedSchema.TargetNamespace, XmlReader.Create(stream));
				}
				xmlDoc.Schemas.Add(definedSchema);
				using (MemoryStream fstStream = new MemoryStream(Encoding.UTF8.GetBytes(PublicImageResource.FiltersSimpleType)))
				{
					xmlDoc.Schemas.Add(null, XmlReader.Create(fstStream));
				}

				xmlDoc.Schemas.Compile();

				ValidateXmlResult sender = new ValidateXmlResult();
				// The handler collects validation errors instead of throwing. Validating also
				// attaches schema info to nodes, and the TGuid check below relies on that.
				xmlDoc.Validate(new ValidationEventHandler(sender.Validate));

				if (result.Check(sender.Result).Error)
					return (result);

				if (xmlDoc.SchemaInfo.Validity != XmlSchemaValidity.Invalid)
				{
					XmlNode nFilter = xmlDoc.DocumentElement;

					if (nFilter == null)
						throw new XmlException("Brak definicji filtra");

					SimpleListedDetailedElementFeatureFilterSet filter = new SimpleListedDetailedElementFeatureFilterSet(System.Guid.NewGuid(),
						nFilter.Attributes["Name"] != null ? nFilter.Attributes["Name"].Value : type.Name, type);
					foreach (XmlNode nGroup in nFilter.ChildNodes)
					{
						// A group without RequireAllValues gives a null attribute, the next line
						// throws, and the error lands in the result.
						XmlAttribute requireAttribute = nGroup.Attributes["RequireAllValues"];
						bool requireAll = XmlConvert.ToBoolean(requireAttribute.InnerText);
						BaseListedDetailedElementFeatureFilterGroup groupFilter = new BaseListedDetailedElementFeatureFilterGroup(requireAll);

						foreach (XmlNode fxm in nGroup.ChildNodes)
						{
							// Feature elements are matched to the type's features by
							// XmlElementName, ignoring case. Unmatched names are skipped.
							foreach (XmlNode n in fxm.ChildNodes)
							{
								IListedDetailedElementFeature trueFeature = null;
								foreach (IListedDetailedElementFeature f in type.Features)
								{
									if (String.Compare(f.XmlElementName, n.Name, true) == 0)
									{
										trueFeature = f;
										break;
									}
								}
								if (trueFeature == null)
									continue;


								XmlNode nOperator = n.FirstChild;
								if (nOperator != null && !nOperator.LocalName.Equals("Operator"))
									nOperator = null;

								List<object> filterValues = new List<object>();
								ListedDetailedElementFeatureFilterType filterType;

								if (nOperator != null)
								{
									XmlNodeList operators = n.ChildNodes;
									// The operator text is an integer cast straight to the filter
									// type enum. An element holding only its Operator child has no
									// values and is skipped.
									filterType = (ListedDetailedElementFeatureFilterType)System.Convert.ToInt32(nOperator.InnerText);
									if (operators == null ||
										operators.Count == 1)
										continue;

									foreach (XmlNode val in operators)
									{
										if (!val.LocalName.Equals("Value"))
											continue;

										object value = _GetValue(val, trueFeature, filterType);
										// Values typed TGuid by the schema become Guids. Text that
										// does not parse gives Guid.Empty instead of failing the
										// filter.
										if (val.SchemaInfo != null && val.SchemaInfo.SchemaType != null && !String.IsNullOrEmpty(val.SchemaInfo.SchemaType.Name) && val.SchemaInfo.SchemaType.Name.Equals("TGuid"))
										{
											try { value = System.Xml.XmlConvert.ToGuid(value.ToString()); }
											catch { value = System.Guid.Empty; }
										}
										if (trueFeature.XmlElementName == "DocumentNumber")
										{
											// DocumentNumber values may arrive with entities still
											// escaped, so they are unescaped here with &amp; last
											// so that "&amp;lt;" becomes "&lt;" rather than "<".
											value = value.ToString().Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
										}
										filterValues.Add(value);
									}
								}
								else
								{
									// Without an operator, only yes/no and true/false features are
									// accepted, as an equal filter on the element's own text, for
									// example "true".
									if (trueFeature.FeatureType != ListedDetailedElementFeatureType.trueFalse && trueFeature.FeatureType != ListedDetailedElementFeatureType.yesNo)
										continue;
									filterType = ListedDetailedElementFeatureFilterType.equal;
									filterValues.Add(_GetValue(n, trueFeature, filterType));
								}

								groupFilter.FilterValues.Add(new SimpleObjetcsFeatureFilterValue(trueFeature, filterValues, filterType));
							}
						}
						filter.AddFilterValue(groupFilter);
					}
					// filters is set only here, after every group has been added to the set.
					filters = filter.Filters;
				}
			}
			catch (System.Exception ex)
			{
				result.Add(ex);
			}
			return result;
		}
	}
}
