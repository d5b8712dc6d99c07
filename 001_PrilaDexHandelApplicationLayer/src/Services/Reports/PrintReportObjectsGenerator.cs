/*
 * Builds report data sources from types generated at runtime. A 'PositionExtended' type is derived
 * from U and a 'DocumentExtended' type from T, and each gains extra public properties described by
 * ReportField entries. GetDocumentDataSource first merges the requested fields into per-instance
 * lists. Each generated type is then built once and cached, and the document type also gets a
 * 'Positions' property holding a List of position objects. The caller receives a list with exactly
 * one document instance, which its callbacks fill with values.
 */
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Reports;

namespace PrilaDex.Handel.ApplicationLayer.Services.Reports
{
    public class PrintReportObjectsGenerator<T, U> : IPrintReportObjectsGenerator<T, U>
        where T : class where U : class
    {
        /// <summary>
        /// These three types are created lazily and then reused for the life of the generator.
        /// Fields merged in by later calls go into the lists below, but they do not appear in types
        /// that have already been built.
        /// </summary>
        private Type positionExtendedType;
        private Type listPositionExtendedType;
        private Type documentExtendedType;

        /// <summary>
        /// Fields to add to the position type, with no two sharing a FieldName.
        /// </summary>
        private List<ReportField> positionDynamicPropertiesData = new List<ReportField>();
        private List<Type> positionInterfaces = new List<Type>();

        private List<ReportField> documentDynamicPropertiesData = new List<ReportField>();
        private List<Type> documentInterfaces = new List<Type>();


        /// <summary>
        /// Naming pattern for generated members: a field 'Amount' gets the backing field m_Amount
        /// and the accessors get_Amount and set_Amount.
        /// </summary>
        private const string PrivateFieldPrefix = "m_";
        private const string GetterPrefix = "get_";
        private const string SetterPrefix = "set_";
        private const string Positions = "Positions";



        private void AddPositionDynamicProperties(IEnumerable<ReportField> propertiesData)
        {
            if (propertiesData == null)
                return;

            foreach (var propertyData in propertiesData)
            {
                // Equals compares names with case sensitivity, so 'Amount' and 'amount' both stay,
                // and the first entry with a given name wins.
                if(!positionDynamicPropertiesData.Any(d => d.FieldName.Equals(propertyData.FieldName)))
                    positionDynamicPropertiesData.Add(propertyData);
            }
        }

        private Type GetPositionExtendedType()
        {
            if (positionExtendedType == null)
            {
                // The generated type derives from U, so the dynamic properties sit beside U's own
                // members.
                positionExtendedType = CreateDynamicType("PositionExtended", typeof(U), positionDynamicPropertiesData, positionInterfaces.ToArray());
            }

            return positionExtendedType;
        }

        private Type GetListPositionExtendedType()
        {
            if (listPositionExtendedType == null)
            {
                var genericType = typeof(List<>);
                // The list type depends on the position type, so asking for it builds the position
                // type first.
                listPositionExtendedType = genericType.MakeGenericType(GetPositionExtendedType());
            }

            return listPositionExtendedType;
        }

       

        private void AddDocumentDynamicProperties(IEnumerable<ReportField> propertiesData)
        {
            if (propertiesData == null)
                return;

            foreach (var propertyData in propertiesData)
            {
                if(!documentDynamicPropertiesData.Any(d => d.FieldName.Equals(propertyData.FieldName)))
                    documentDynamicPropertiesData.Add(propertyData);
            }
        }

        

        private Type GetDocumentExtendedType()
        {
            if (documentExtendedType == null)
            {
                // This extra field makes a typed, display-named list of positions available on
                // each document.
                var positionData = new ReportField()
                {
                    FieldName = Positions,
                    FieldType = GetListPositionExtendedType(),
                    DisplayName = "Artykuł"
                };

                // The field list is copied, so 'Positions' is never added to
                // documentDynamicPropertiesData itself.
                var propertiesDataWithPositions = new List<ReportField>(documentDynamicPropertiesData);
                propertiesDataWithPositions.Add(positionData);

                documentExtendedType = CreateDynamicType("DocumentExtended", typeof(T), propertiesDataWithPositions, documentInterfaces.ToArray());
            }

            return documentExtendedType;
        }

        /// <summary>
        /// positionsNumber sets how many empty positions are created; 0 or a negative number leaves
        /// the list empty. The return value is a List holding one document.
        /// </summary>
        public object GetDocumentDataSource(
            IEnumerable<ReportField> documentDynamicProperties, 
            IEnumerable<ReportField> positionDynamicProperties, 
            Action<object> assignDataToDocumentProperties = null,
            Action<object> assignDataToPositionProperties = null,
            int positionsNumber = 1)
        {
            // Fields must be merged before the first Get…Type call, because building a type
            // freezes its set of properties.
            AddDocumentDynamicProperties(documentDynamicProperties);
            AddPositionDynamicProperties(positionDynamicProperties);

            var documentListType = typeof(List<>).MakeGenericType(GetDocumentExtendedType());
            var addDocumentMethodInfo = documentListType.GetMethod("Add");
            var documentList = Activator.CreateInstance(documentListType);

            var documentExtendedInstance = Activator.CreateInstance(GetDocumentExtendedType());
            if (assignDataToDocumentProperties != null)
            {
                // This callback runs before Positions is assigned, so the property is still null
                // inside it.
                assignDataToDocumentProperties(documentExtendedInstance);
            }

            var positionsProperty = GetDocumentExtendedType().GetProperty(Positions);
            var addPositionMethodInfo = GetListPositionExtendedType().GetMethod("Add");
            var positionsList = Activator.CreateInstance(GetListPositionExtendedType());
            // With positionsNumber 3, three positions are created using their parameterless
            // constructors and added in order.
            for (var i = 0; i < positionsNumber; i++)
            {
                var positionExtendedInstance = Activator.CreateInstance(GetPositionExtendedType());
                addPositionMethodInfo.Invoke(positionsList, new object[] { positionExtendedInstance });
            }
            positionsProperty.SetValue(documentExtendedInstance, positionsList);

            if (assignDataToPositionProperties != null)
            {
                // This callback receives the whole positions list, not single items, and runs
                // after the list is attached to the document.
                assignDataToPositionProperties(positionsList);
            }

            addDocumentMethodInfo.Invoke(documentList, new object[] { documentExtendedInstance });
            return documentList;
        }


        /// <summary>
        /// Each call defines a new in-memory, run-only dynamic assembly under a fixed name and
        /// builds one public type in it.
        /// </summary>
        private Type CreateDynamicType(string typeName, Type baseType, List<ReportField> dynamicPropertiesData, Type[] interfaces)
        {
            var aName = new AssemblyName("PrilaDex.Handel.ApplicationLayer, Version = 19.10.1.0, Culture = neutral, PublicKeyToken = 12f078cdb3d7210e");

            var aBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(aName, AssemblyBuilderAccess.Run);
            var modBuilder = aBuilder.DefineDynamicModule("PrilaDex.Handel.ApplicationLayer, Version = 19.10.1.0, Culture = neutral, PublicKeyToken = 12f078cdb3d7210e");
            // T and U must be neither sealed nor lacking an accessible parameterless constructor,
            // because the default constructor defined next calls the base one.
            var typeBuilder = modBuilder.DefineType(typeName, TypeAttributes.Public, baseType, interfaces);

            typeBuilder.DefineDefaultConstructor(MethodAttributes.Public);
            foreach (var dynamicPropertyData in dynamicPropertiesData)
            {
                AddDynamicProperty(dynamicPropertyData, typeBuilder);
            }

            return typeBuilder.CreateType();
        }

        private void AddDynamicProperty(ReportField propertyData, TypeBuilder typeBuilder)
        {
            // The property value is kept in a private backing field of the declared FieldType.
            var campoPrivado = typeBuilder.DefineField(PrivateFieldPrefix + propertyData.FieldName, propertyData.FieldType, FieldAttributes.Private);

            var propiedadOperador = typeBuilder.DefineProperty(propertyData.FieldName, PropertyAttributes.HasDefault, propertyData.FieldType, null);

            // In MethodAttributes, Family (4) OR FamANDAssem (2) gives 6, the value of Public, so
            // the accessors are public and GetProperty and SetValue can reach them.
            var tipoAtributoMetodo = MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.Family | MethodAttributes.FamANDAssem;

            var metodoGet = typeBuilder.DefineMethod(GetterPrefix + propertyData.FieldName, tipoAtributoMetodo, propertyData.FieldType, Type.EmptyTypes);

            var metodoSet = typeBuilder.DefineMethod(SetterPrefix + propertyData.FieldName, tipoAtributoMetodo, null, new Type[] { propertyData.FieldType });

            var ilGet = metodoGet.GetILGenerator();

            // The getter loads 'this', reads the backing field and returns it.
            ilGet.Emit(OpCodes.Ldarg_0);
            ilGet.Emit(OpCodes.Ldfld, campoPrivado);
            ilGet.Emit(OpCodes.Ret);

            var ilSet = metodoSet.GetILGenerator();


            // The setter loads 'this' and the incoming value, then stores the value in the backing
            // field.
            ilSet.Emit(OpCodes.Ldarg_0);
            ilSet.Emit(OpCodes.Ldarg_1);
            ilSet.Emit(OpCodes.Stfld, campoPrivado);
            ilSet.Emit(OpCodes.Ret);

            propiedadOperador.SetGetMethod(metodoGet);
            propiedadOperador.SetSetMethod(metodoSet);

            // A DisplayNameAttribute is attached only when DisplayName is non-empty, as with
            // 'Artykuł' on Positions.
            if (!string.IsNullOrEmpty(propertyData.DisplayName))
            {
                var attributeConstructor = new CustomAttributeBuilder(typeof(DisplayNameAttribute).GetConstructor(new[] { typeof(string) }), new object[] { propertyData.DisplayName });
                propiedadOperador.SetCustomAttribute(attributeConstructor);
            }
        }
    }
}
