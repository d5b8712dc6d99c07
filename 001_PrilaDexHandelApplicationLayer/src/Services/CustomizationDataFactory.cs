/*
 * Builds the compilation description for one customization kind. It sets the display name, the
 * types whose namespaces and assemblies the generated code may use, the class and entry-method
 * signatures, and a commented default body. CustomizationExecutionService calls GetDefinitionData
 * on every Execute and hands the result to CustomizationData.GetCode. The generated classes must
 * expose a method with exactly the signature set here, because the service invokes it by
 * reflection with the parameters in this order. Only KSeFXmlGeneration and KSeFXmlImport are
 * handled.
 */
using System;
using System.Text;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// Udostępnia dane niezbędne do kompilacji dla poszczególnych modyfikacji kastomizacji.
    /// </summary>
    public class CustomizationDataFactory: ICustomizationDataFactory
    {
        /// <summary>
        /// Any other CustomizationType throws NotImplementedException. In
        /// CustomizationExecutionService.Execute this exception comes out directly, without the
        /// wrapping applied to compile and run errors.
        /// </summary>
        public ICustomizationData GetDefinitionData(CustomizationType customizationType)
        {
            CustomizationData data = new CustomizationData()
            { 
                CustomizationType = customizationType,
            };

            // The types added below join whatever GetMainTypes returns. CustomizationData turns
            // this list into distinct, sorted using lines and distinct assemblies, so duplicates
            // here have no effect on the output.
            var types = CustomizationClassesCreator.GetMainTypes();
            types.Add(typeof(IFakturaDTO));
            types.Add(typeof(FakturaV3));
            types.Add(typeof(InvoiceBoundEnumType));
            types.Add(typeof(DocumentBaseTypeEnum));
            types.Add(typeof(SaleDocument));
            types.Add(typeof(PurchaseDocument));
            types.Add(typeof(Product));
            types.Add(typeof(Contractor));
            types.Add(typeof(KSeF.KSeFCustomizationBase));
            types.Add(typeof(PrilaDex.Common.Metadata.API.Services.IServiceFactory));
            types.Add(typeof(IAdditionalFieldsRepository));
            types.Add(typeof(ITradeDbContextFactory));
            types.Add(typeof(PrilaDex.Users.Interfaces.Services.IPermissionsManager));
            types.Add(typeof(System.Data.SqlClient.SqlParameter));

            var stringBuilder = new StringBuilder();

            switch (customizationType)
            {
                case CustomizationType.KSeFXmlGeneration:
                data.Name = "Programistyczne modyfikacje generowania XML KSeF";
                // ClassName is CustomizationType.ToString(), so this signature reads "public class
                // KSeFXmlGeneration : KSeFCustomizationBase". It is used for intellisense code,
                // while GetCode emits numbered classes of its own.
                data.Types = types;
                data.ClassSignature = $"public class {data.ClassName} : KSeFCustomizationBase";
                // The parameter order must match ExecuteKSeFXmlGeneration, which passes
                // parameters[0], [1] and [2] by position.
                data.MethodSignature = $"public bool {data.MethodName}(FakturaV3 invoice, int docId, DocumentBaseTypeEnum documentBaseType)";
                stringBuilder.AppendLine("\t// invoice          - faktura KSeF (dane wejściowe/wyjściowe)");
                stringBuilder.AppendLine("\t// docId            - identyfikator dokumentu");
                stringBuilder.AppendLine("\t// documentBaseType - typ dokumentu (sprzedaż/zakup)");
                stringBuilder.AppendLine("\t// ServiceFactory   - dostęp do kontenera serwisów");
                stringBuilder.AppendLine();
                stringBuilder.AppendLine("\t// InsertBreakpoint.Invoke() - breakpoint w trybie programistycznym (dla ustawionego IsDebugMode)");
                stringBuilder.AppendLine();
                // False is the neutral result. The service ORs generation results, so a call
                // reports a change only if at least one definition returns true.
                stringBuilder.AppendLine("\treturn false; // funkcja nie zmodyfikowała danych w invoice");
                data.DefaultCode = stringBuilder.ToString();
                break;
                case CustomizationType.KSeFXmlImport:
                data.Name = "Programistyczne modyfikacje importu XML KSeF";
                data.Types = types;
                data.ClassSignature = $"public class {data.ClassName} : KSeFCustomizationBase";
                // ExecuteKSeFXmlImport passes parameters[0] to parameters[5] by position into
                // these six parameters, in this order.
                data.MethodSignature = $"public bool {data.MethodName}(FakturaV3 invoice, Guid eArchiveId, string ksefNumber, string ksefStatus, DateTime? ksefDate, int docId)";
                stringBuilder.AppendLine("\t// invoice          - faktura KSeF");
                stringBuilder.AppendLine("\t// eArchiveId       - identyfikator w Lorvomex KSeF Plus");
                stringBuilder.AppendLine("\t// ksefNumber       - numer KSeF");
                stringBuilder.AppendLine("\t// ksefStatus       - status KSeF");
                stringBuilder.AppendLine("\t// ksefDate         - data KSeF");
                stringBuilder.AppendLine("\t// docId            - identyfikator dokumentu");
                stringBuilder.AppendLine("\t// ServiceFactory   - dostęp do kontenera serwisów");
                stringBuilder.AppendLine();
                stringBuilder.AppendLine("\t// InsertBreakpoint.Invoke() - breakpoint w trybie programistycznym (dla ustawionego IsDebugMode)");
                stringBuilder.AppendLine();
                // True is the neutral result. Import results are ANDed, so a single definition
                // returning false makes the whole call return false.
                stringBuilder.AppendLine("\treturn true; // funkcja zakończyła sie prawidłowo - import jest kontynuowany");
                data.DefaultCode = stringBuilder.ToString();
                break;
                default:
                    throw new NotImplementedException();
            }

            return data;
        }
    }
}
