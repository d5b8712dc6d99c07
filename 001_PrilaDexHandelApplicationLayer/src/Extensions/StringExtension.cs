using PrilaDex.Common.Metadata.API.Tools;
using System.Collections.Generic;
using System.Xml.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Extensions
{
     public static class StringExtension
     {
          /// <summary>
          /// Metoda służąca do doklejania pól własnych do biznesowych
          /// </summary>
          /// <param name="sourceXml">XML, do którego dodajemy pola własne <paramref name="customFields"/></param>
          /// <param name="customFields">Słownik informuje o tym, dla którego ID biznesowego, doklejamy jakie pola własne (int - ID obiektu biznesowego, string - XML z SAGEODATA pól własnych danego obiektu )</param>
          /// <param name="businessObjName">Tag, do którego właściwego dodajemy pola własne.</param>
          /// <param name="ElementIdName">Tag, w którym jest przechowywane ID obiektu biznesowego, dla którego chcemy dodać pola własne.</param>
          public static string AttachCustomFields(this string sourceXml, Dictionary<int, string> customFields, string businessObjName, string ElementIdName)
          {
               // Empty input or no custom fields returns the input unchanged. Otherwise the XML is
               // reformatted by XElement.ToString even if no element is matched.
               if (string.IsNullOrEmpty(sourceXml) || customFields == null || customFields.Count == 0)
                    return sourceXml;

               // Malformed XML throws here rather than returning the source.
               XElement sourceX = XElement.Parse(sourceXml);
               if (sourceX == null)
                    return sourceXml;

               // All descendants with the given name are matched, including nested ones, not only
               // direct children.
               IEnumerable<XElement> priceHistories = sourceX.Descendants(businessObjName);
               if (priceHistories == null)
                    return sourceXml;

               foreach (XElement businessObj in priceHistories)
               {
                    // ID z bussObj
                    XElement businessObjId = MultipartNameHelper.GetXRowMultipartElement(businessObj, ElementIdName);
                    int id;

                    // jesli ID ok, i jest ID dla obiektu
                    if (businessObjId != null && int.TryParse(businessObjId.Value, out id) && customFields.ContainsKey(id) && !string.IsNullOrEmpty(customFields[id]))
                    {
                         XElement customFieldsElement = XElement.Parse(customFields[id]);
                         if (customFieldsElement != null)
                         {
                              foreach (XElement customField in customFieldsElement.Elements())
                              {
                                   AttachCustomField(businessObj, customField);
                              }
                         }
                    }
               }
               return sourceX.ToString();
          }
          /// <summary>
          /// A field that already exists is overwritten by value only, and its attributes are kept.
          /// A new field is added as a whole, and it is copied because the source element already
          /// has a parent.
          /// </summary>
          private static void AttachCustomField(XElement businessObj, XElement customField)
          {
               XElement customFieldElement = businessObj.Element(customField.Name);
               if (customFieldElement != null)
               {
                    customFieldElement.Value = customField.Value;
               }
               else
               {
                    businessObj.Add(customField);
               }
          }
     }
}
