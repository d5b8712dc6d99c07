/*
 * Copies stored declaration field values into an object model by reflection. FillOut hands the
 * model to TransferFieldsValuesToModel, which walks its readable and writable public properties.
 * Each non-array property is mapped to a field number, through a matching special field definition
 * or the digits of its own name, and gets the value with that number. Array properties are set
 * aside until the scalar pass ends; ProcessArrayMember then creates one element instance, fills it
 * by the same recursive walk against the same field list, and stores it in the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    /// <summary>
    /// Uzupełnia model deklaracji wartościami zdefiniowanymi w bazie danych.
    /// </summary>
    public class DeclarationsFillOutService : IDeclarationsFillOutService
    {
        private readonly IDeclarationDataRepository declarationDataRepository;

        public DeclarationsFillOutService(IDeclarationDataRepository declarationDataRepository)
        {
            this.declarationDataRepository = declarationDataRepository;
        }

        /// <summary>
        /// The positions object is changed in place; an untranslatable name, a missing value or a
        /// failed conversion ends in FillingInDeclarationFieldsException.
        /// </summary>
        public void FillOut(IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList, object positions, IEnumerable<DeclarationFieldValueDTO> fields)
        {
            TransferFieldsValuesToModel(specialFieldsDefinitionList, fields, positions);
        }

        private void TransferFieldsValuesToModel(IEnumerable<SpecialFieldDefinition> specialFieldsDefinitionList, IEnumerable<DeclarationFieldValueDTO> fields, object positions)
        {
            // Holds the current array values so they are filled only after every scalar property
            // of this object.
            List<object> arrayProperities = new List<object>();
            IEnumerable<PropertyInfo> propertyInfos = GetPropertyInfoFromDetailedItemsObject(positions);
            foreach (PropertyInfo item in propertyInfos)
            {
                if (item.PropertyType.IsArray)
                {
					// zapamiętujemy wszystkie tablice, powadzimy dla nich kolejny etap wypełnienia pól ponieważ są to tablice zawierające pozycje deklaracji
					// i dla nich również chcemy przypisać adekwatne wartości.
					arrayProperities.Add(item.GetValue(positions));
                }
                else
                {
					var attributes = GetAllCorespondingElementAttribute(item);
					SpecialFieldDefinition specialField;
                    // The number is decoded before the serializer-only check, but a zero result
                    // throws only when that check does not skip the property.
                    int fieldNumberDecoded = DecodeFieldNumberFromPropertyname(specialFieldsDefinitionList, item.Name, out specialField);
					// Properties flagged as serializer-only are left untouched.
					if (!CheckFieldForSerializerOnly(item))
					{
						if (fieldNumberDecoded > 0)
						{
							TryAssignValueSetWarningIfNot(fields, positions, item, fieldNumberDecoded, specialField);
						}
						else
						{
							throw new FillingInDeclarationFieldsException("Nie można przetłumaczyć nazwy pola " + item.Name + " na numer pola w programie.");
						}
                    }
                }
            }
            foreach (var arrayMember in arrayProperities)
            {
                ProcessArrayMember(specialFieldsDefinitionList, fields, arrayMember);
            }
        }

		private IEnumerable<CustomAttributeData> GetAllCorespondingElementAttribute(PropertyInfo item)
		{
			// Matches XmlElementAttribute usages that set ElementName as a named argument.
			return item.CustomAttributes.Where(a => { return a.AttributeType == typeof(XmlElementAttribute) && a.NamedArguments.Any(n => n.MemberName == "ElementName"); });
		}

		private bool CheckFieldForSerializerOnly(PropertyInfo item)
		{
			var startsWithI20 = false;

			// A name containing "Item" anywhere, not just at the start, counts as serializer-only.
			if (item.Name.Contains("Item"))
			{ 
				startsWithI20 = true;
			}
			else
			{
				var attributes = item.CustomAttributes.Where(a => { return a.AttributeType == typeof(XmlElementAttribute) && a.NamedArguments.Any(n => n.MemberName == "ElementName"); });

				if (attributes != null)
				{
					var baseItemName = item.Name.Replace("_Value", "");

					// For example, a property Kwota_Value marked XmlElement with ElementName
					// "Kwota" gives base name "Kwota", finds a match and is skipped.
					startsWithI20 = attributes.Any(x => x.NamedArguments.Any(d => { return d.TypedValue.Value.ToString() == baseItemName; }));
				}
			
			}
			return startsWithI20;
		}

		/// <summary>
		/// Wsadza wartości pól do przekazanej pozycji deklaracji.
		/// </summary>
		/// <param name="arrayMember">Pozycjia deklaracji. Przyjmujemy że jest to tablica.</param>
		private void ProcessArrayMember(IEnumerable<SpecialFieldDefinition> specialFieldsDefinitionList, IEnumerable<DeclarationFieldValueDTO> fields, object arrayMember)
        {
            // A null array property yields a null type here, so nothing is done for it.
            Type itemType = arrayMember?.GetType().GetElementType();
            if (itemType != null)
            {
                // Activator needs a public parameterless constructor on the element type.
                object subItem = Activator.CreateInstance(itemType);
                if (subItem != null)
                {
                    TransferFieldsValuesToModel(specialFieldsDefinitionList, fields, subItem);
                    ((Array) arrayMember).SetValue(subItem, 0);
                }
            }
        }

        private bool IsTypeNullable(Type propertyType)
        {
            bool isTypeNullable = false;

            // True only for Nullable<T> types such as int?, false for reference types and plain
            // value types.
            if (Nullable.GetUnderlyingType(propertyType) != null)
            {
                isTypeNullable = true;
            }

            return isTypeNullable;
        }

		private void TryAssignValueSetWarningIfNot(IEnumerable<DeclarationFieldValueDTO> fields, object positions, PropertyInfo item, int fieldNumberr, SpecialFieldDefinition specialField)
		{
			// LeaveBlank fields return before the lookup, so they need no entry in fields.
			if (specialField != null && specialField.LeaveBlank)
			{
				return;
			}

			// With several values for the same number, the first in the sequence is used.
			DeclarationFieldValueDTO declarationFieldValue = fields.Where(f => f.FieldNumber == fieldNumberr).FirstOrDefault();

			if (declarationFieldValue != null)
			{
				object valueToAssign = declarationFieldValue.GetValue();
				try
				{
                    // A null stored value leaves the property at its current value.
                    if (valueToAssign != null)
                    {
						if (IsTypeNullable(item.PropertyType))
						{
							// On the nullable branch the definition's Trim text is not removed.
							var fieldType = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType;
							item.SetValue(positions, Convert.ChangeType(valueToAssign, fieldType));
						}
						else
						{
							// For example, with Trim "%" a stored "12%" becomes "12" before
							// conversion to an int property.
							if (specialField != null && !string.IsNullOrEmpty(specialField.Trim))
							{
								valueToAssign = valueToAssign.ToString().Replace(specialField.Trim, "");
							}
							item.SetValue(positions, Convert.ChangeType(valueToAssign, item.PropertyType));							
						}
                    }
				}
				catch (Exception e)
				{
					// Conversion errors are wrapped with the property name and the value being
					// assigned.
					throw new FillingInDeclarationFieldsException("Wystąpił problem w konwersji danych. Nie można przypisać wartości dla pola "+item.Name+" wartość: " + valueToAssign?.ToString()+". Zobacz błąd wewnętrzny", e);
				}
			}
			else
			{
				throw new FillingInDeclarationFieldsException("Nie można odnaleźć wartości dla pola " + item.Name + " w danych deklaracyjnych.");
			}

		}

        /// <summary>
        /// Z pozycji deklaracji pobiera informacje o polach.
        /// </summary>
        private IEnumerable<PropertyInfo> GetPropertyInfoFromDetailedItemsObject(object positions)
        {
            return positions.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite);
        }

        /// <summary>
        /// Pobiera numer (int) ze stringa
        /// </summary>
        private int GetIntFromString(string stringWithInt)
        {
            int retVal = 0;
            // Digits are joined wherever they appear: "P_1_2" gives "12"; no digits, or a number
            // too large for int, leaves 0.
            string niceFieldNumberString = new string(stringWithInt.Where(c => Char.IsDigit(c)).ToArray());
            Int32.TryParse(niceFieldNumberString, out retVal);
            return retVal;
        }

		/// <summary>
		/// Zwraca numer pola na podstawie jego nazwy.
		/// </summary>
		private int DecodeFieldNumberFromPropertyname(
			IEnumerable<SpecialFieldDefinition> specialFieldsDefinitionList, 
			string name,
			out SpecialFieldDefinition specialField
			)
        {
			// A matching definition supplies the name used for digit extraction; two definitions
			// with the same EDeclarationFieldName make SingleOrDefault throw.
			var specialFieldDef = specialFieldsDefinitionList.Where((x) => x.EDeclarationFieldName != null  &&  x.EDeclarationFieldName.Equals(name)).SingleOrDefault();

			if (specialFieldDef != null)
			{
				name = specialFieldDef.FieldName;
				specialField = specialFieldDef;
			}
			else
			{
				specialField = null;
			}

			var retVal = GetIntFromString(name);

            if (retVal > 0)
            {
                // For example, a name whose digits give 12 decodes to 12 * 10 + 1000 = 1120; 0 is
                // returned unchanged.
                retVal = retVal * 10 + 1000;
            }

            return retVal;
        }
    }
}
