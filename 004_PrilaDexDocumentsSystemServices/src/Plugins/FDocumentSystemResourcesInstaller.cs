/*
 * Installs the documents module's classification resources and saves them through FClasifications.
 * InstallClasificationDefinitions runs in two passes. First it creates every dimension through
 * ResourcesInstaller.CreateDimension and indexes each by its UniqueId. Then it resolves each
 * definition's dimension ids against that index and saves one CClasificationDef per definition.
 * InstallClasification and AddClasification each register a single classification, either through
 * FClasifications.AddClasification or by building a CClasification and saving it. In all three
 * methods, exceptions are caught into a CResult, and only AddClasification returns that result to
 * its caller.
 */
namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    using PrilaDex.Documents;
    using PrilaDex.DocumentsSystem.Services.Resources;
    using Symfonia.Common.Defs;
    using Symfonia.Common.StructTree.Struct;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Schema;

    /// <summary>
    /// Instalator zasobów modułu dokumentów elektronicznych.
    /// </summary>
    public static class FDocumentSystemResourcesInstaller
    {
        /// <summary>
        /// Instalacja definicji klasyfikacji na podstawie zebranych definicji.
        /// </summary>
        /// <param name="dimensions">Definicje wymiarów.</param>
        /// <param name="classificationDefinitions">Definicja klasyfikacji.</param>
        public static void InstallClasificationDefinitions(IEnumerable<InstallableDimension> dimensions,
            IEnumerable<InstallableClassificationDef> classificationDefinitions)
        {
            // Any exception thrown inside the try block is added to this result instead of
            // propagating.
            CResult result = new CResult("FDocumentSystemResourcesInstaller.InstallClasificationDefinition");

            try
            {
                // Dictionary.Add throws ArgumentException on a repeated UniqueId; the catch then
                // ends the whole installation, and no definition gets saved.
                Dictionary<Guid, IClasificationDimension> dimsMap = new Dictionary<Guid, IClasificationDimension>();

                // Rejestrowanie wymiarów
                if (dimensions != null)
                {
                    // With null dimensions the map stays empty, so any definition that lists a
                    // dimension id fails at the lookup below.
                    foreach (InstallableDimension dimension in dimensions)
                    {
                        IClasificationDimension dim = PrilaDex.Documents.Services.ResourcesInstaller.CreateDimension(dimension.UniqueId,
                                                                                                    dimension.Symbol,
                                                                                                    dimension.Name,
                                                                                                    dimension.ElementKindUniqueId,
                                                                                                    dimension.ClrType);

                        // Nie ma definicji rejestrowanych poprzez SDK nie trzeba rejestrowac ich jeszcze raz.
                        dimsMap.Add(dimension.UniqueId, dim);
                    }
                }

                // Rejestracja struktur klasyfikacji.
                foreach (InstallableClassificationDef def in classificationDefinitions)
                {
                    // Dimensions are added in DimensionUniqueIds order; a definition with null ids
                    // is saved with an empty list.
                    List<IClasificationDimension> classificationDimensions = new List<IClasificationDimension>();

                    // Budowa definicji klasyfikacji.
                    if (def.DimensionUniqueIds != null)
                    {
                        foreach (Guid dimensionId in def.DimensionUniqueIds)
                        {
                            // An unknown id throws here and is caught below, so definitions saved
                            // earlier in the loop stay saved and later ones are skipped.
                            if (!dimsMap.ContainsKey(dimensionId))
                            {
                                throw new InvalidOperationException(string.Format(
                                    CultureInfo.CurrentCulture,
                                    PluginExceptions.DimensionNotFound,
                                    dimensionId,
                                    def.Name));
                            }

                            classificationDimensions.Add(dimsMap[dimensionId]);
                        }
                    }

                    // The module code fills both module-code arguments, and Guid.Empty is passed
                    // unchanged for every definition.
                    IClasificationDef classificationDef = new CClasificationDef(
                        new CIdentifier(def.UniqueId),
                        def.Name,
                        def.Description,
                        Plugin.DocumentSystemModuleCode,
                        Plugin.DocumentSystemModuleCode,
                        Guid.Empty,
                        classificationDimensions);

                    // Zapis definicji klasyfikacji.
                    FClasifications.SaveClasificationDef(classificationDef);
                }
            }
            catch (Exception exc)
            {
                // A null classificationDefinitions also ends up here, because the foreach throws
                // NullReferenceException.
                result.Add(exc);
            }
        }
        public static void InstallClasification(Guid clasificationDefGuid, Guid requiredGuid, string name, string description, bool autoFill)
        {
            CResult result = new CResult("FDocumentSystemResourcesInstaller.InstallClasification");
            IIdentifier id;
            // The classification's type is the table name of a freshly created DocumentsDataTable,
            // so every classification installed here is tied to that documents table.
            string type = new DataSetDocuments.DocumentsDataTable().TableName;
            try
            {
                // The identifier of the new classification comes back through the out parameter
                // id.
                Symfonia.Common.StructTree.Struct.FClasifications.AddClasification(
                    new CIdentifier(clasificationDefGuid), requiredGuid, name, description,
                    Plugin.DocumentSystemClassificationDataTypeName, type, false,
                    out id
                    );
            }
            catch (Exception exc)
            {
                // Failures from AddClasification are caught here in the same way.
                result.Add(exc);
            }
        }

        /// <summary>
        /// Builds the classification with requiredGuid as its identifier, the classification data
        /// type name passed twice and the module code, then saves it.
        /// </summary>
        public static IResult AddClasification(IClasificationDef classificationDef, Guid requiredGuid, string name,
           string description, bool autoFill)
        {
            CResult result = new CResult("AddClasification");

            try
            {
                IClasification classification = new CClasification(
                    new CIdentifier(requiredGuid),
                    classificationDef,
                    name,
                    description,
                    Plugin.DocumentSystemClassificationDataTypeName,
                    Plugin.DocumentSystemClassificationDataTypeName,
                    Plugin.DocumentSystemModuleCode
                    );

                // Check merges the save result into this one, so the caller sees both save errors
                // and thrown exceptions.
                result.Check(FClasifications.SaveClasification(classification));
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }
    }
}
