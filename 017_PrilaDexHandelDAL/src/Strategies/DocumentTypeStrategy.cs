/*
 * Five IDocumentTypeStrategy implementations each map a base document type and some flags to a
 * list of DocumentTypeEnum values, one class per group of document types (foreign orders,
 * inventory movements, offers, purchases, sales). Every branch builds and returns a new list, so a
 * caller can change the result without affecting later calls. A base type of DocumentTypeEnum.None
 * yields the class's widest list. Otherwise isIssued chooses between a narrow list, often just the
 * base type, and a broader one. Only the purchase and sale strategies read the remaining flags;
 * the inventory strategy ignores isIssued as well.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.Dal.Strategies
{
    /// <summary>
    /// Only baseType and isIssued affect the result; hasRelatedDocuments, hasSettlementAdvances and
    /// createdFromReceipt are accepted but never read.
    /// </summary>
    internal class ForeignOrderDocumentTypeStrategy : IDocumentTypeStrategy
    {
        public IList<DocumentTypeEnum> GetTargetTypes(DocumentTypeEnum baseType, bool isIssued, bool hasRelatedDocuments, bool hasSettlementAdvances, bool createdFromReceipt)
        {
            // With no base type the two foreign-order types are returned; the non-issued branch
            // below returns the same pair.
            if (baseType == DocumentTypeEnum.None)
            {
                return new List<DocumentTypeEnum>
                {
                    DocumentTypeEnum.DocumentForeignOrderRealisationPZ,
                    DocumentTypeEnum.DocumentForeignOrderMixedMWZ
                };
            }
            else
            {
                // An issued document is kept to its own type, whatever value baseType holds; there
                // is no check that it is one of the two foreign-order types.
                if (isIssued)
                {
                    return new List<DocumentTypeEnum>
                    {
                        baseType
                    };
                }
                else
                {
                    return new List<DocumentTypeEnum>
                    {
                        DocumentTypeEnum.DocumentForeignOrderRealisationPZ,
                        DocumentTypeEnum.DocumentForeignOrderMixedMWZ
                    };
                }
            }
        }
    }

    internal class InventoryDocumentTypeStrategy : IDocumentTypeStrategy
    {
        /// <summary>
        /// All four flags, isIssued included, are ignored, so the result depends only on whether
        /// baseType is None.
        /// </summary>
        public IList<DocumentTypeEnum> GetTargetTypes(DocumentTypeEnum baseType, bool isIssued, bool hasRelatedDocuments, bool isSettlementAdvances, bool createdFromReceipt)
        {
            // This empty list is always replaced by one of the two branches, so an empty list is
            // never returned.
            IList<DocumentTypeEnum> targetTypes = new List<DocumentTypeEnum>();

            if (baseType == DocumentTypeEnum.None)
            {
                targetTypes = new List<DocumentTypeEnum>
                {
                    DocumentTypeEnum.DocumentMovementPZ,
                    DocumentTypeEnum.DocumentMovementMW,
                    DocumentTypeEnum.DocumentMovementMMD,
                    DocumentTypeEnum.DocumentMovementMMW,
                    DocumentTypeEnum.DocumentMovementRW,
                    DocumentTypeEnum.DocumentMovementZM,
                    DocumentTypeEnum.DocumentMovementZP
                };
            }
            else
            {
                // Any other value, including one outside the seven movement types, comes back as a
                // one-element list.
                targetTypes = new List<DocumentTypeEnum>
                {
                    baseType
                };
            }

            return targetTypes;
        }
    }

    internal class OfferDocumentTypeStrategy : IDocumentTypeStrategy
    {
        /// <summary>
        /// The decision has the same shape as the foreign-order strategy: None or a non-issued
        /// document gives the ZO and ZZ pair, and an issued document keeps only baseType.
        /// </summary>
        public IList<DocumentTypeEnum> GetTargetTypes(DocumentTypeEnum baseType, bool isIssued, bool hasRelatedDocuments, bool isSettlementAdvances, bool createdFromReceipt)
        {
            if (baseType == DocumentTypeEnum.None)
            {
                return new List<DocumentTypeEnum>
                {
                    DocumentTypeEnum.DocumentSalesBidOrderZO,
                    DocumentTypeEnum.DocumentPurchaseBidOrderZZ
                };
            }
            else
            {
                if (isIssued)
                {
                    return new List<DocumentTypeEnum>
                    {
                        baseType
                    };
                }
                else             
                {
                    return new List<DocumentTypeEnum>
                    {
                        DocumentTypeEnum.DocumentSalesBidOrderZO,
                        DocumentTypeEnum.DocumentPurchaseBidOrderZZ
                    };
                }
            
            }
        }
    }

    /// <summary>
    /// Reads isIssued and hasRelatedDocuments; isSettlementAdvances and createdFromReceipt are
    /// ignored.
    /// </summary>
    internal class PurchaseDocumentTypeStrategy : IDocumentTypeStrategy
    {
        public IList<DocumentTypeEnum> GetTargetTypes(DocumentTypeEnum baseType, bool isIssued, bool hasRelatedDocuments, bool isSettlementAdvances, bool createdFromReceipt)
        {
            if (baseType == DocumentTypeEnum.None)
            {
                // This is the only purchase list holding DocumentClaimPurchaseRV and
                // DocumentPurchaseInwoiceDFPF; no branch for a concrete base type returns either
                // of them.
                return new List<DocumentTypeEnum>
                {
                    DocumentTypeEnum.DocumentPurchaseMarginFZ,
                    DocumentTypeEnum.DocumentsCorrectionMarginFK,
                    DocumentTypeEnum.DocumentsCorrectionMarginFKR,
                    DocumentTypeEnum. DocumentPurchaseFZ,
                    DocumentTypeEnum.DocumentClaimPurchaseRV,
                    DocumentTypeEnum.DocumentPurchaseInwoiceDFPF,
                    DocumentTypeEnum.DocumentSaleOrderMixedMWZ,
                    DocumentTypeEnum.DocumentPurchaseInwoicePF
                };
            }
            else
            {
                if (isIssued)
                {
                    // The order of the checks matters: MWZ is tested first so it stays alone even
                    // without related documents, and PF with related documents is tested before
                    // the general !hasRelatedDocuments branch.
                    if (baseType == DocumentTypeEnum.DocumentSaleOrderMixedMWZ)
                    {
                        return new List<DocumentTypeEnum>
                        {
                            DocumentTypeEnum.DocumentSaleOrderMixedMWZ
                        };
                    }
                    else if (baseType == DocumentTypeEnum.DocumentPurchaseInwoicePF && hasRelatedDocuments)
                    {
                        // Example: issued PF with hasRelatedDocuments true returns [PF]; the same
                        // document with false falls to the next branch and gets FZ, FK, FKR, the
                        // second FZ entry and PF.
                        return new List<DocumentTypeEnum>
                        {
                            DocumentTypeEnum.DocumentPurchaseInwoicePF
                        };
                    }
                    else if (!hasRelatedDocuments)
                    {
                        // Reached for any issued base type other than MWZ that has no related
                        // documents, including types from other groups.
                        return new List<DocumentTypeEnum>
                        {
                            DocumentTypeEnum.DocumentPurchaseMarginFZ,
                            DocumentTypeEnum.DocumentsCorrectionMarginFK,
                            DocumentTypeEnum.DocumentsCorrectionMarginFKR,
                            DocumentTypeEnum. DocumentPurchaseFZ,
                            DocumentTypeEnum.DocumentPurchaseInwoicePF
                        };
                    }
                    else
                    {
                        // An issued document with related documents that is neither MWZ nor PF
                        // gets four types, with PF and MWZ both excluded.
                        return new List<DocumentTypeEnum>
                        {
                            DocumentTypeEnum.DocumentPurchaseMarginFZ,
                            DocumentTypeEnum.DocumentsCorrectionMarginFK,
                            DocumentTypeEnum.DocumentsCorrectionMarginFKR,
                            DocumentTypeEnum. DocumentPurchaseFZ
                        };
                    }
                }
                else
                {
                    // For a non-issued document, baseType and hasRelatedDocuments make no
                    // difference; the list is the None list without RV and DFPF.
                    return new List<DocumentTypeEnum>
                    {
                        DocumentTypeEnum.DocumentPurchaseMarginFZ,
                        DocumentTypeEnum.DocumentsCorrectionMarginFK,
                        DocumentTypeEnum.DocumentsCorrectionMarginFKR,
                        DocumentTypeEnum. DocumentPurchaseFZ,
                        DocumentTypeEnum.DocumentSaleOrderMixedMWZ,
                        DocumentTypeEnum.DocumentPurchaseInwoicePF
                    };
                }
            }
        }
    }

    /// <summary>
    /// Reads every flag: isIssued selects one of two switches, and hasRelatedDocuments,
    /// hasSettlementAdvances and createdFromReceipt narrow the result inside them.
    /// </summary>
    internal class SaleDocumentTypeStrategy : IDocumentTypeStrategy
    {
        public IList<DocumentTypeEnum> GetTargetTypes(DocumentTypeEnum baseType, bool isIssued, bool hasRelatedDocuments, bool hasSettlementAdvances, bool createdFromReceipt)
        {
            if (baseType == DocumentTypeEnum.None)
            {
                // This is the only sale list containing DocumentSalePurchaseInvoiceFZK and
                // DocumentAdvanceZAL; with either of them as baseType, both switches below reach
                // default and return just the base type.
                return new List<DocumentTypeEnum>
                {
                    DocumentTypeEnum.DocumentSaleSZ,
                    DocumentTypeEnum.DocumentSaleMixedFMS,
                    DocumentTypeEnum.DocumentSaleCorrectionKS,
                    DocumentTypeEnum.DocumentSaleMarginFMSK,
                    DocumentTypeEnum.DocumentSaleMarginFSZ,
                    DocumentTypeEnum.DocumentSaleFuel,
                    DocumentTypeEnum.DocumentSaleProfoma,
                    DocumentTypeEnum.DocumentSaleOrderZL,
                    DocumentTypeEnum.DocumentPurchasePZ,
                    DocumentTypeEnum.DocumentSalePurchaseInvoiceFZK,
                    DocumentTypeEnum.DocumentAdvanceZAL
                };
            }
            else
            {
                if (isIssued)
                {
                    switch (baseType)
                    {
                        case DocumentTypeEnum.DocumentSaleSZ:
                        case DocumentTypeEnum.DocumentSaleMixedFMS:
                        case DocumentTypeEnum.DocumentSaleCorrectionKS:
                            // A receipt-based SZ is limited to SZ; createdFromReceipt has no
                            // effect for FMS or KS, which go on to the related-documents test.
                            if (createdFromReceipt && baseType == DocumentTypeEnum.DocumentSaleSZ)
                            {
                                return new List<DocumentTypeEnum>
                                {
                                    DocumentTypeEnum.DocumentSaleSZ
                                };
                            }
                            else if (hasRelatedDocuments)
                            {
                                // Example: issued SZ not created from a receipt with
                                // hasRelatedDocuments true gives [SZ, FMS, KS]; with false it
                                // gives those three plus PZ.
                                return new List<DocumentTypeEnum>
                                {
                                    DocumentTypeEnum.DocumentSaleSZ,
                                    DocumentTypeEnum.DocumentSaleMixedFMS,
                                    DocumentTypeEnum.DocumentSaleCorrectionKS
                                };
                            }
                            else
                            {
                                return new List<DocumentTypeEnum>
                                {
                                    DocumentTypeEnum.DocumentSaleSZ,
                                    DocumentTypeEnum.DocumentSaleMixedFMS,
                                    DocumentTypeEnum.DocumentSaleCorrectionKS,
                                    DocumentTypeEnum.DocumentPurchasePZ
                                };
                            }
                        // Issued PZ keeps only its own type when it has related documents; without
                        // them it can also become SZ, FMS or KS.
                        case DocumentTypeEnum.DocumentPurchasePZ:
                            if (hasRelatedDocuments)
                            {
                                return new List<DocumentTypeEnum>
                                {
                                    DocumentTypeEnum.DocumentPurchasePZ
                                };
                            }
                            else
                            {
                                return new List<DocumentTypeEnum>
                                {
                                    DocumentTypeEnum.DocumentSaleSZ,
                                    DocumentTypeEnum.DocumentSaleMixedFMS,
                                    DocumentTypeEnum.DocumentSaleCorrectionKS,
                                    DocumentTypeEnum.DocumentPurchasePZ
                                };
                            }
                        // These labels share one body with default, so every other issued base
                        // type, listed here or not, returns only itself.
                        case DocumentTypeEnum.DocumentSaleOrderZL:
                        case DocumentTypeEnum.DocumentSaleMarginFMSK:
                        case DocumentTypeEnum.DocumentSaleMarginFSZ:                        
                        case DocumentTypeEnum.DocumentSaleFuel:
                        case DocumentTypeEnum.DocumentSaleProfoma:
                        default:
                            return new List<DocumentTypeEnum>
                            {
                                baseType
                            };
                    }
                }
                else
                {
                    switch (baseType)
                    {
                        case DocumentTypeEnum.DocumentSaleSZ:
                        case DocumentTypeEnum.DocumentSaleMixedFMS:
                        case DocumentTypeEnum.DocumentSaleCorrectionKS:
                        case DocumentTypeEnum.DocumentPurchasePZ:
                        case DocumentTypeEnum.DocumentSaleOrderZL:
                        case DocumentTypeEnum.DocumentSaleMarginFMSK:
                        case DocumentTypeEnum.DocumentSaleMarginFSZ:
                        case DocumentTypeEnum.DocumentSaleFuel:
                        case DocumentTypeEnum.DocumentSaleProfoma:
                            // hasSettlementAdvances narrows only SZ, FMS and KS to their own type;
                            // for the other listed types the inner switch matches nothing and
                            // execution continues to the checks below.
                            if (hasSettlementAdvances)
                            {
                                switch (baseType)
                                {
                                    case DocumentTypeEnum.DocumentSaleSZ:
                                    case DocumentTypeEnum.DocumentSaleMixedFMS:
                                    case DocumentTypeEnum.DocumentSaleCorrectionKS:
                                        return new List<DocumentTypeEnum>
                                        {
                                            baseType
                                        };
                                }
                            }
                            // Runs after the advances check, so an SZ that has settlement advances
                            // has already returned [SZ]; both checks give the same result for SZ.
                            if (createdFromReceipt && baseType == DocumentTypeEnum.DocumentSaleSZ)
                            {
                                return new List<DocumentTypeEnum>
                                {
                                    DocumentTypeEnum.DocumentSaleSZ
                                };
                            }
                            // Example: a non-issued FMS without advances gets these nine types,
                            // which are the None list without FZK and ZAL.
                            return new List<DocumentTypeEnum>
                            {
                                DocumentTypeEnum.DocumentSaleSZ,
                                DocumentTypeEnum.DocumentSaleMixedFMS,
                                DocumentTypeEnum.DocumentSaleCorrectionKS,
                                DocumentTypeEnum.DocumentSaleMarginFMSK,
                                DocumentTypeEnum.DocumentSaleMarginFSZ,
                                DocumentTypeEnum.DocumentSaleFuel,
                                DocumentTypeEnum.DocumentSaleProfoma,
                                DocumentTypeEnum.DocumentSaleOrderZL,
                                DocumentTypeEnum.DocumentPurchasePZ
                            };
                        // Any non-issued base type not named above, such as FZK or ZAL, is
                        // returned alone.
                        default:
                            return new List<DocumentTypeEnum>
                            {
                                baseType
                            };
                    }
                }
            }
        }
    }
}
