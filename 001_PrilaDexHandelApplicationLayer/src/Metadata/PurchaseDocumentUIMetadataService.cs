/*
 * Adjusts UI metadata for purchase documents. When incoming metadata exists and the operation or
 * changed field requires a refresh, the bank account field is locked or unlocked depending on
 * whether a contractor is set. For issued documents, focus also moves to the payment registry
 * field. Without incoming metadata, an empty result is returned.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;


namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
     public class PurchaseDocumentUIMetadataService : IUIMetadataService
     {
          private readonly IMetadataDTOFactory metadataDTOFactory;

          public PurchaseDocumentUIMetadataService(IMetadataDTOFactory metadataDTOFactory)
          {
               this.metadataDTOFactory = metadataDTOFactory;
          }

          public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
          {
               if (args.UIMetadata != null)
               {
                    return ModifyUIMetadata(args);
               }

               return new UIOperationResult(args);
          }

          private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
          {
               var doc = metadataDTOFactory.Create<PurchaseDocument>(args);
               if (IsRefreshNeeded(args))
               {
                    // The bank account stays read-only while no contractor is chosen and becomes
                    // editable once a contractor id is set.
                    if (IsContractorEmpty(doc))
                    {
                         SetBankAccountIdActivity(doc, isReadonly: true);
                    }
                    else
                    {
                         SetBankAccountIdActivity(doc, isReadonly: false);
                    }

                    if (doc.IsIssued.Value)
                    {
                         // Focus is cleared from the numeration, contractor and document type
                         // fields before PayRegistryId receives it, so only PayRegistryId among
                         // these four ends up focused.
                         doc.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                         doc.ContractorId.SetAttribute("IsFocused", false);
                         doc.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                         doc.PayRegistryId.SetAttribute("IsFocused", true);
                    }
               }

               return metadataDTOFactory.GetResult(doc, args);
          }

          private void SetBankAccountIdActivity(PurchaseDocument doc, bool isReadonly)
          {
               doc.BankAccountId.SetAttribute("IsReadOnly", isReadonly);
          }

          private bool IsRefreshNeeded(ExecuteUIOperationArgs args)
          {
               // && binds tighter than ||, so the ChangedFieldName check applies only to
               // ValueChanged. For example, ValueChanged on any field other than ContractorId
               // returns false.
               return args.OperationName == "New"
                      || args.OperationName == "Read"
                      || args.OperationName == "Edit"
                      || args.OperationName == "ClearContractorId"
                      || args.OperationName == "UpdateWithoutValidation"
                      || args.OperationName == "ValueChanged" && args.ChangedFieldName == "ContractorId";
          }

          private static bool IsContractorEmpty(PurchaseDocument doc)
          {
               // Both null and 0 count as having no contractor.
               return doc.ContractorId.Value is null || doc.ContractorId.Value == 0;
          }

          /// <summary>
          /// A new array is built on each get, holding the PurchaseDocument path joined with the
          /// root.
          /// </summary>
          public static IEnumerable<string> DataXPaths
          {
               get
               {
                    return new[] { "PurchaseDocument".JoinWithRoot() };
               }
          }
     }
}
