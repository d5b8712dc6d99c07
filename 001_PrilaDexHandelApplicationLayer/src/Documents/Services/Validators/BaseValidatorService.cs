/*
 * Runs a fixed sequence of business checks on a trade document and records the findings as errors,
 * warnings or commit-blocking messages on the document's own fields rather than throwing. The
 * document type is looked up by its shortcut in the type repository. That type decides how severe
 * many findings are. Positions come from the document allocator, and their display numbers come
 * from the numbering service. Work parameters set the severity of the later-issue-date message.
 * Derived validators hook in through two virtual methods.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.Common.Clasifications;
using System;
using System.Linq;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    /// <summary>
    /// Base for document validators: subclasses call Validate and may override
    /// ValidateIssueDateIsToday and ExistsDocumentWithLaterIssueDate to change those two checks.
    /// </summary>
    public abstract class BaseValidatorService
    {
        /// <summary>
        /// Resolves a document type, its Type enum and its numerations from the document's type
        /// shortcut.
        /// </summary>
        protected readonly Core.Interfaces.Repositories.Orders.IDocumentTypeRepository _documentTypeRepository;
        /// <summary>
        /// Supplies the light position list and maps a light position back to the source row that
        /// holds its field messages.
        /// </summary>
        protected readonly Interfaces.IDocumentAllocator _documentAllocator;
        protected readonly ILpService _lpService;
        /// <summary>
        /// Decides the severity of the message about documents with a later issue date.
        /// </summary>
        protected readonly Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository _workParametersRepository;

        public BaseValidatorService(
            IDocumentTypeRepository documentTypeRepository,
            Interfaces.IDocumentAllocator documentAllocator,
            ILpService lpService,
            Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository workParametersRepository
            )
        {
            _documentTypeRepository = documentTypeRepository;
            _documentAllocator = documentAllocator;
            _lpService = lpService;
            _workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// The document's own Validate runs first, then every check below in this order, each
        /// adding messages independently, so one finding does not stop the rest.
        /// </summary>
        protected void Validate(BaseDocument doc)
        {
            doc.Validate();

            DocumentNumerationShortcutIsRequired(doc);
            ContractorIsRequired(doc);
            ValidateOperationDate(doc);
            ValidateIssueDate(doc);
            ValidateIssueDateIsToday(doc);
            ValidatePositions(doc);
            EarlierIssueDateDocumentsValidation(doc);
        }

        protected virtual void ValidateIssueDateIsToday(BaseDocument doc)
        {
            // Warns both when the issue date is missing and when its date part differs from
            // today's local date; time of day is ignored.
            if (!doc.IssueDate.Value.HasValue || (doc.IssueDate.Value.HasValue && doc.IssueDate.Value.Value.Date != DateTime.Now.Date))
                doc.IssueDate.AddWarning("Data wystawienia dokumentu jest różna od dzisiejszej.");
        }

        private void DocumentNumerationShortcutIsRequired(BaseDocument doc)
        {
            string msgNoNumeration = "Dokument musi zawierać serię.";

            // A null, empty or whitespace series gets the error at once and skips the repository
            // lookup.
            if (string.IsNullOrWhiteSpace(doc.DocumentNumerationShortcut.Value))
            {
                doc.DocumentNumerationShortcut.AddError(msgNoNumeration);
                return;
            }

            // sprawdzenie czy wskazany skrót istnieje i jest aktywny
            var numeration = _documentTypeRepository
                .GetByDocumentCode(doc.DocumentTypeShortcut.Value)
                .DocumentNumerations.Where(x => (x.Shortcut == doc.DocumentNumerationShortcut.Value && x.Active))
                .FirstOrDefault();

            // A shortcut that exists but is inactive is treated like a missing one and gets the
            // same error message.
            if (numeration == null)
            {
                doc.DocumentNumerationShortcut.AddError(msgNoNumeration);
            }
        }

        private void ContractorIsRequired(BaseDocument doc)
        {
            // Either a contractor id or a non-null contractor name is enough; an empty name string
            // still counts as present.
            if (doc.ContractorId.Value.HasValue) return;
            if (doc.ContractorData.Name.Value != null) return;

            var docType = _documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value).Type;

            // Severity depends on the type: most purchase types warn, most sales types error, and
            // internal warehouse types warn. Any type not listed, such as orders or corrections,
            // adds no message.
            switch (docType)
            {
                case DocumentTypeEnum.FakturaZakupu:
                case DocumentTypeEnum.ZamowienieDostawcy:
                case DocumentTypeEnum.RachunekZakupu:
                case DocumentTypeEnum.PrzyjecieZewnetrzne:
                case DocumentTypeEnum.PrzyjecieOpakowan:
                case DocumentTypeEnum.FakturaWalutowaZakupu:
                    // This warning alone carries an explicit path built from the document
                    // wrapper's XPath plus "ContractorId".
                    doc.ContractorId.AddWarning("Brak kontrahenta dokumentu.", XPathExtensions.Join(((MetadataDTOWrapper)doc).XPath, "ContractorId"));
                    break;
                case DocumentTypeEnum.WewnatrzwspolnotowaDostawaTowarow:
                    doc.ContractorId.AddError(
                        "Kontrahent kartotekowy powinien mieć określoną nazwę, kraj oraz poprawny numer VAT-UE (w polu NIP).");
                    break;
                case DocumentTypeEnum.FakturaSprzedazy:
                case DocumentTypeEnum.FakturaZaliczkowa:
                case DocumentTypeEnum.WydanieOpakowan:
                case DocumentTypeEnum.WydanieZewnetrzne:
                case DocumentTypeEnum.RachunekSprzedazy:
                case DocumentTypeEnum.FakturaWalutowaSprzedazy:
                case DocumentTypeEnum.FakturaEksportowa:
                case DocumentTypeEnum.RachunekZaliczkowy:
                case DocumentTypeEnum.RachunekZaliczkowyWalutowy:
                    doc.ContractorId.AddError("Brak kontrahenta dokumentu.");
                    break;
                case DocumentTypeEnum.PrzesuniecieMiedzymagazynowe:
                case DocumentTypeEnum.RozchodWewnetrzny:
                case DocumentTypeEnum.PrzychodWewnetrzny:
                case DocumentTypeEnum.RwPwInwentaryzacyjny:
                    doc.ContractorId.AddWarning("Brak kontrahenta dokumentu.");
                    break;
            }
        }

        private void ValidateIssueDate(BaseDocument doc)
        {
            // Types in this list get CANNOT_COMMIT for a missing issue date; all others get only a
            // warning.
            var docTypesHaveToIssueDate = new[]{
                (int)DocumentTypeEnum.FakturaSprzedazy,
                (int)DocumentTypeEnum.KorektaFakturySprzedazy,
                (int)DocumentTypeEnum.ZamowienieOdbiorcy,
                (int)DocumentTypeEnum.ZamowienieDostawcy,
                (int)DocumentTypeEnum.OfertaHandlowa,
                (int)DocumentTypeEnum.FormularzReklamacji,
                (int)DocumentTypeEnum.RozchodWewnetrzny,
                (int)DocumentTypeEnum.RwPwInwentaryzacyjny,
                (int)DocumentTypeEnum.PrzychodWewnetrzny,
                (int)DocumentTypeEnum.PrzesuniecieMiedzymagazynowe,
                (int)DocumentTypeEnum.Proforma,
                (int)DocumentTypeEnum.ZapotrzebowanieNaTowar,
                (int)DocumentTypeEnum.RachunekZaliczkowyWalutowy,
                (int)DocumentTypeEnum.RachunekZaliczkowy,
                (int)DocumentTypeEnum.KorektaRachunkuZaliczkowego,
                (int)DocumentTypeEnum.KorektaRachunkuZaliczkowegoWalutowego
            };

            // A date holding default(DateTime) is treated as missing, the same as null.
            if (!doc.IssueDate.Value.HasValue || doc.IssueDate.Value.HasValue && doc.IssueDate.Value.Value == default(DateTime))
            {
                // Example: no issue date on FakturaSprzedazy gives CANNOT_COMMIT, on FakturaZakupu
                // a WARNING. If the type lookup returns null, ?.Type yields null, nothing in the
                // list matches, and the result is WARNING.
                doc.IssueDate
                    .AddMessage("Nieokreślona data wystawienia.",
                        docTypesHaveToIssueDate.Any(e => e ==
                        (int?) _documentTypeRepository
                            .GetByDocumentCode(doc.DocumentTypeShortcut.Value)?.Type)
                            ? MessageSeverity.CANNOT_COMMIT : MessageSeverity.WARNING);
            }
        }

        private void ValidateOperationDate(BaseDocument doc)
        {
            // Here the mapping runs the other way: listed types get only a WARNING for a missing
            // operation date, and every other type gets CANNOT_COMMIT.
            var docTypesHaveToIssueDate = new[]{
                (int)DocumentTypeEnum.FakturaSprzedazy,
                (int)DocumentTypeEnum.KorektaFakturySprzedazy,
                (int)DocumentTypeEnum.FakturaZakupu,
                (int)DocumentTypeEnum.KorektaFakturyZakupu,
                (int)DocumentTypeEnum.FakturaWalutowaSprzedazy,
                (int)DocumentTypeEnum.KorektaFakturyWalutowejSprzedazy,
                (int)DocumentTypeEnum.PrzyjecieZewnetrzne,
                (int)DocumentTypeEnum.KorektaPrzyjeciaZewnetrznego,
                (int)DocumentTypeEnum.WydanieZewnetrzne,
                (int)DocumentTypeEnum.KorektaWydaniaZewnetrznego,
                (int)DocumentTypeEnum.FakturaWalutowaZakupu,
                (int)DocumentTypeEnum.KorektaFakturyWalutowejZakupu,
            };

            if (!doc.OperationDate.Value.HasValue || doc.OperationDate.Value.HasValue && doc.OperationDate.Value == default(DateTime))
            {
                // The message wording comes from the document's OperationDateAdjective. Example: a
                // missing date on FakturaZakupu gives WARNING, on ZamowienieOdbiorcy
                // CANNOT_COMMIT. A null type lookup gives CANNOT_COMMIT.
                doc.OperationDate
                   .AddMessage($"Nieokreślona data {doc.OperationDateAdjective}.",
                        docTypesHaveToIssueDate.Any(e => e ==
                        (int?)_documentTypeRepository
                            .GetByDocumentCode(doc.DocumentTypeShortcut.Value)?.Type)
                            ? MessageSeverity.WARNING : MessageSeverity.CANNOT_COMMIT);
            }
        }

        /// <summary>
        /// Not called by Validate; a derived validator must call it explicitly to get this warning.
        /// </summary>
        protected void AccountingPatternValidation(BaseDocument doc)
        {
            if (string.IsNullOrWhiteSpace(doc.AccountingPattern.Value))
            {
                doc.AccountingPattern.AddWarning("Nieokreślony schemat księgowania dokumentu.");
            }
        }
        
        private void ValidatePositions(BaseDocument doc)
        {
            var positions = _documentAllocator.GetDocumentPositionsLight<BasePositionLight>(doc);

            foreach (var pos in positions)
            {
                // On a correction document only newly added correction positions are checked. On a
                // regular document every position is checked.
                if (!doc.IsCorrection.Value || pos.IsNewCorrectPosition)
                {
                    // The error needs both a quantity of zero or less and the position's own
                    // consent to the check. It is placed on the source row, and its number comes
                    // from the numbering service given the full position list.
                    if (pos.Quantity <= 0 && pos.ShouldValidateQuantityEqualOrBelow0())
                        GetXSourceRow(pos).Quantity.AddError($"Ilość w pozycji nr {_lpService.GetLp(pos, positions)} musi być większa od zera.");
                }
            }
        }

        private void EarlierIssueDateDocumentsValidation(BaseDocument doc)
        {
            // Severity is read from work parameters and depends on whether the document is already
            // issued.
            if (ExistsDocumentWithLaterIssueDate(doc))
            {
                doc.IssueDate.AddMessage("W kartotece istnieją dokumenty z późniejszą datą wystawienia.", _workParametersRepository.GetMessageSeverityForEarlierDocumentIssueDate(doc.IsIssued.Value));
            }
        }

        /// <summary>
        /// The base version always returns false, so this message appears only in validators that
        /// override it.
        /// </summary>
        protected virtual bool ExistsDocumentWithLaterIssueDate(BaseDocument doc)
        {
            return false;
        }

        /// <summary>
        /// Translates a light position into the full row where field-level messages are attached.
        /// </summary>
        private BasePosition GetXSourceRow(BasePositionLight pos)
        {
            return _documentAllocator.GetXSourceRow<BasePosition>(pos);
        }

    }
}
