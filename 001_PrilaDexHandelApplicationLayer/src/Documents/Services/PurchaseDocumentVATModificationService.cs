using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class PurchaseDocumentVATModificationService : IPurchaseDocumentVATModificationService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;

        private readonly IPurchasePositionCalculationService _purchasePositionCalculationService;
        private readonly IProductRepository productRepository;
        private readonly IPriceRoundService _priceRoundService;
        private readonly IVatCalculationService _vatCalculationService;
        private readonly IPurchasePositionUpdateService _purchasePositionUpdateService;
        private readonly IHmfCurrencyManager _hmfCurrencyManager;
        private readonly PrilaDex.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository _vatRatesRepository;

        public PurchaseDocumentVATModificationService(IMetadataDTOFactory metadataDTOFactory, IPopupUIService popupUIService, IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository, IPurchasePositionCalculationService purchasePositionCalculationService, IProductRepository productRepository, 
            IVatCalculationService vatCalculationService, IPurchasePositionUpdateService purchasePositionUpdateService, IPriceRoundService priceRoundService,
            IHmfCurrencyManager hmfCurrencyManager, PrilaDex.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository vatRatesRepository)
        {
            this.metadataDTOFactory=metadataDTOFactory;
            this.popupUIService=popupUIService;
            this.dataMetadataService=dataMetadataService;
            this.uIMetadataRepository=uIMetadataRepository;
            _purchasePositionCalculationService=purchasePositionCalculationService;
            this.productRepository=productRepository;
            _vatCalculationService=vatCalculationService;
            _purchasePositionUpdateService=purchasePositionUpdateService;
            _priceRoundService=priceRoundService;
            _hmfCurrencyManager=hmfCurrencyManager;
            _vatRatesRepository=vatRatesRepository;
        }

        /// <summary>
        /// Metoda interfejsu. Stan na 09.08.2021: Obsługa dla dokumentu zakupu.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public PurchaseBaseDocument ModifyVAT(PurchaseBaseDocument doc)
        {
            PurchaseBaseDocument newDoc;
            IList<PurchaseBasePositionLight> newPositions = null;
            if(doc.IsSummativeVATCalculationMethod)
            {
                (newDoc, newPositions)=ModifyVATForSummativeVATCalculationMethod(doc);
            }
            else
            {
                (newDoc, newPositions)=ModifyVATForMultiplicativeVATCalculationMethod(doc);
            }

            // Only a PurchaseDocument with a non-null position list is recalculated. On cancel, or
            // when nothing changed, the window returns (null, null), so this method returns null.
            if(newDoc is PurchaseDocument document && newPositions!=null)
            {
                var modifiedPositions = newPositions.Select(p => (PurchasePositionLight)p).ToList();
                // The result of GetItems is thrown away. The call is kept only for its effect on
                // the collection.
                document.VatRates.GetItems<VatRateLight>(VatRateLight.Props);

                _purchasePositionCalculationService.RecalculatePositions(document, modifiedPositions);
                return document;
            }

            return newDoc;
        }


        private (PurchaseBaseDocument, IList<PurchaseBasePositionLight>) ModifyVATForSummativeVATCalculationMethod(PurchaseBaseDocument doc)
        {
            // The summative method edits VAT per position, so a document without positions is
            // rejected before the dialog opens.
            if(doc.DocumentPositions.Count==0)
            {
                throw new Exception("Operacja modyfikacji VAT nie jest dostępna dla dokumentu bez zdefiniowanych pozycji.");
            }
            return ShowWindowForSummativeVATCalculationMethod(doc);
        }

        private (PurchaseBaseDocument, IList<PurchaseBasePositionLight>) ShowWindowForSummativeVATCalculationMethod(PurchaseBaseDocument doc)
        {
            var initialData = CreatePopupDataForSummativeVATCalculationMethod(doc);
            var positionsXPath = XPathExtensions.JoinWithRoot(nameof(ModifiedPositionVatValues), nameof(ModifiedPositionVatValues.Positions));
            /* Dane wejściowe */
            PopupServiceArgs popupArgs = new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml(nameof(ModifiedPositionVatValues)),
                UiMetadata = uIMetadataRepository.GetUIMetadata(nameof(ModifiedPositionVatValues)),
                InitialData = initialData.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = new DelegatesToDataOperationsService(
                    new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
                    {
                        { new DataOperation(positionsXPath, Operations.ValueChanged), (ExecuteOperationArgs args) => SummativeVatValueChanged(args, doc)}
                    })
            };

            /* Prezentacja okna */
            PopupServicePresentationArgs presentationArgs = new PopupServicePresentationArgs
            {
                Title = "Modyfikuj VAT (ręcznie) - metoda sumacyjna",
                Width = 800d,
                Height = 400d,
                WindowType = WindowType.Modal,
                IsSingleInstanceWindow = false
            };
            PopupServiceResult result = popupUIService.Show(popupArgs, presentationArgs);

            /* Przetwarzanie wyniku zwróconego z okna*/
            if(result.OperationResult==MessageResult.OK)
            {
                // The dialog's result XML replaces the model, so IsVatModified reflects any edit
                // handled by SummativeVatValueChanged.
                initialData.Xml=result.ResultData;
                // IsVatModified starts as the document's manual flag. A document that was already
                // modified is therefore processed again on OK even with no new edits, so flags on
                // positions set back to their original values can be cleared.
                if(initialData.IsVatModified.Value)
                {
                    if(doc is PurchaseDocument purchaseDocument)
                    {
                        var modifiedPositions = ModifyPositionsForSummativeMethod(purchaseDocument, initialData);
                        return (purchaseDocument, modifiedPositions.Select<PurchasePositionLight, PurchaseBasePositionLight>(p => p).ToList());
                    }
                }
            }

            return (null, null);
        }

        /// <summary>
        /// Metoda zadzialająca po zamknięciu okna, które zwróciło zmodyfikowane dane.
        /// Realizuje modyfikację stawek VAT dla pozycji dokumentu, a także zmianę dotychczasowej wartości VAT i wartości dokumentu i pliu pozycji.
        /// </summary>
        /// <param name="dlg">Dane zwrócone z otwartego okna (wartości zmodyfikowane przez użytkownika lub te, które nie zmienił w wyniku czego udało się im nadać flagę IsVatModifiedManually).</param>
        /// <returns> Dane, czyli lista zmodyfikowanych zmodyfikowanych pozycji dokumentu, które mają ponownie zostać przeliczone.</returns>
        public IList<PurchasePositionLight> ModifyPositionsForSummativeMethod(PurchaseDocument doc, Handel.Interfaces.Metadata.DTO.ModifiedPositionVatValues dlg)
        {
            IList<ModifiedPositionVatValueLight> vatModifiedPositions = dlg.Positions.GetItems<ModifiedPositionVatValueLight>(ModifiedPositionVatValueLight.Props); //pozycje ze stawkami VAT (ewentualnie zmodyfikowanymi) do aktualizacji

            IList<PurchasePositionLight> documentPositions = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
            IList<VatRateLight> vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props);

            List<PurchasePositionLight> positionsToRecalculate = new List<PurchasePositionLight>(); //tym zajmie się RecalculatePositions()

            foreach(ModifiedPositionVatValueLight modifiedPosition in vatModifiedPositions)
            {
                var docPosition = documentPositions.FirstOrDefault(p => p.NodeId==modifiedPosition.NodeId);
                // A position is applied only when its PLN VAT differs from the VAT recalculated
                // without manual changes. Otherwise the branch below clears an earlier manual
                // flag.
                if(modifiedPosition.ValueVatPLN != modifiedPosition.OriginalValueVat)
                {
                    //Kwota VAT w "Pozycji dokumentu" i "Widoku dokumentu" (zakładka "Rozliczenie").
                    var vatRate = vatRates.FirstOrDefault(vr => vr.Id==docPosition.VatRateId);
                    if(docPosition == null)
                    {
                        throw new Exception("Przetwarzana pozycja nie znajduje się w dokumencie!");
                    }
                    else if(vatRate == null)
                    {
                        throw new Exception("Przetwarzana stawka VAT nie znajduje się w dokumencie!");
                    }
                    else
                    {
                        //Obliczanie całkowitej wartości VAT pomniejszajac o wartość VATu dotychczasowej tej pozycji a następnie dodając nową wartość
                        vatRate.ValueVatPLN -= docPosition.ValueVatPLN - modifiedPosition.ValueVatPLN;

                        docPosition.ValueVatPLN=modifiedPosition.ValueVatPLN;
                        docPosition.ValueVat=modifiedPosition.ValueVat;
                        docPosition.IsVatModifiedManually=true;
                        docPosition._Modified=true;
                        vatRate.IsVatModifiedManually=true;
                        vatRate._Modified=true;

                        //Atrybut manually modified z dokumentu musi być zawsze true. jeżeli jakaś pozycja jest zmodyfik.
                        //ręcznie to znaczy że dokument też
                        doc.IsVatModifiedManually.Value=true;

                        // Only the manual flag and the PLN VAT are written back to the
                        // collections. The currency VAT set above travels through the returned
                        // position list.
                        doc.DocumentPositions.SetItem(docPosition, new string[] { "IsVatModifiedManually", "ValueVatPLN" });
                        doc.VatRates.SetItem(vatRate, new string[] { "IsVatModifiedManually", "ValueVatPLN" });
                        positionsToRecalculate.Add(docPosition);
                    }
                }
                else if(docPosition.IsVatModifiedManually)
                {
                    var positions = _purchasePositionUpdateService.ResetPositionIsManuallyModifiedFlag(doc, documentPositions, docPosition.NodeId);
                    if(positions.Any())
                    {
                        _purchasePositionCalculationService.RecalculatePositions(doc, positions);
                    }
                }
            }

            // The whole position list is written back so that flags reset by the update service
            // are kept too. Positions changed above are shared instances from this same list.
            doc.DocumentPositions.SetItems(documentPositions);

            return positionsToRecalculate; //tym zajmie się RecalculatePositions()
        }
        /// <summary>
        /// Utworzenie obiektu zawierającego pozycje - faktycznie jemu przekazywane będą dane do okna a więc model okna.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private ModifiedPositionVatValues CreatePopupDataForSummativeVATCalculationMethod(PurchaseBaseDocument doc)
        {
            ModifiedPositionVatValues defaultValues = metadataDTOFactory.Create<ModifiedPositionVatValues>(nameof(ModifiedPositionVatValues), true);

            // The model is created with defaults, so any default rows are cleared before the
            // document's rows are added.
            defaultValues.Positions.DeleteAll();

            defaultValues.IsVatModified.Value=doc.IsVatModifiedManually.Value;
            // A PriceKind of 1 is treated as gross prices. Any other value is treated as net
            // prices.
            defaultValues.IsGrossPrice.Value=((ISimpleTypeWrapper<int>)doc.PriceKind).Value==1;
            defaultValues.IsCurrency.Value=doc.IsCurrencyDocument();

            IList<PurchasePositionLight> documentPositions = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
            // Rates without a code are left out, so their positions show an empty rate name.
            IEnumerable<VatRateLight> vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props).Where(vr => vr.Code!=null);
            Dictionary<int, string> vatRateCodes = vatRates.ToDictionary(vr => vr.Id, vr => vr.Code);

            // Odtwarzamy dokument bez ręcznej modyfikacji VAT.
            var docWithoutModification = GetDocumentWithoutModification(doc);

            List<ModifiedPositionVatValueLight> documentModifiedPositions = new List<ModifiedPositionVatValueLight>();

            var modifiedDocumentPositions = docWithoutModification.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);

            foreach(PurchasePositionLight position in documentPositions)
            {
                // Pozycje ze stawką NP pomijamy.
                if(_vatRatesRepository.GetById(position.VatRateId).IsNP)
                {
                    continue;
                }
                var positionToModify = new ModifiedPositionVatValueLight();
                // First throws if the unmodified clone has no position with the same NodeId. The
                // clone is expected to keep every position of the source document.
                var modifiedDocumentPosition = modifiedDocumentPositions.First(p => p.NodeId==position.NodeId);

                string productName = productRepository.GetProduct(position.ProductId)?.Shortcut??String.Empty;

                /* Podstawowe atrybuty pozycji*/
                positionToModify.ProductCodeName=productName;
                positionToModify.Id=position.Id;
                positionToModify.NodeId=position.NodeId;
                positionToModify.OrdinalNumber=position.OrdinalNumber;
                positionToModify.ProductId=position.ProductId;
                positionToModify.Description=position.Description;

                /* Atrybuty wartościowe pozycji*/
                positionToModify.VatRateName=GetCodeValueOrDefault(vatRateCodes, position.VatRateId);
                positionToModify.Value=position.Value;
                positionToModify.ValuePLN=position.ValuePLN;
                positionToModify.ValueVat=position.ValueVat;
                positionToModify.ValueVatPLN=position.ValueVatPLN;
                positionToModify.ValueGross=position.ValueGross;
                positionToModify.ValueGrossPLN=position.ValueGrossPLN;
                positionToModify.IsVatModifiedManually=position.IsVatModifiedManually;

                /* Atrybuty nieedytowalne - wartości oryginalne (przed modyfikacją)*/
                positionToModify.OriginalValue=modifiedDocumentPosition.ValuePLN;
                positionToModify.OriginalValueVat=modifiedDocumentPosition.ValueVatPLN;
                positionToModify.OriginalValueGross=modifiedDocumentPosition.ValueGrossPLN;

                documentModifiedPositions.Add(positionToModify);
            }

            defaultValues.Positions.AddItems(documentModifiedPositions, ModifiedPositionVatValueLight.Props);

            return defaultValues;
        }

        private OperationResult SummativeVatValueChanged(ExecuteOperationArgs operationArgs, PurchaseBaseDocument doc)
        {
            var modifiedVatRates = this.metadataDTOFactory.Create<ModifiedPositionVatValues>(operationArgs, true);
            if(operationArgs.OperationParams.TryGetValue("EventParams", out object eventArgs))
            {
                if(eventArgs is ExecuteEventOperationParams eventParams)
                {
                    var positionVatRate = modifiedVatRates.Positions.GetRowByPath<ModifiedPositionVatValue>(eventParams.FieldPath);
                    // Only edits to ValueVat or ValueVatPLN are handled. Changes to any other
                    // field return the model unchanged.
                    if(positionVatRate!=null && positionVatRate.ValueVat.IsField(eventParams.FieldPath, true))
                    {
                        // The entered amount is rounded before any values are derived from it, so
                        // net and gross follow the rounded VAT.
                        positionVatRate.ValueVat.Value=_priceRoundService.RoundPrice(positionVatRate.ValueVat.Value, PriceRounding.None);

                        ModifyValuesByVat(positionVatRate, modifiedVatRates.IsGrossPrice.Value);

                        modifiedVatRates.IsVatModified.Value=true; //sumaryczny VAT informuje nas o tym że jakikolwiek VAT został zmodyfikowany.
                    }
                    else if(positionVatRate!=null && positionVatRate.ValueVatPLN.IsField(eventParams.FieldPath, true))
                    {
                        positionVatRate.ValueVatPLN.Value=
                            _priceRoundService.RoundPrice(positionVatRate.ValueVatPLN.Value, PriceRounding.None);

                        ModifyValuesByVatWithCurrency(doc, positionVatRate, modifiedVatRates.IsGrossPrice.Value);

                        modifiedVatRates.IsVatModified.Value=true; //sumaryczny VAT informuje nas o tym że jakikolwiek VAT został zmodyfikowany.
                    }
                }
            }

            return this.metadataDTOFactory.GetResult(modifiedVatRates, operationArgs);
        }
        /// <summary>
        /// Metoda modyfikuje wartości pozycji na podstawie kwoty VAT. Zmieniana jest zgodnie z różnicą między oryginalnymi danymi dokumentu a wartościami
        /// wprowadzonymi w oknie (stąd nowy model łączący te informacje).
        /// </summary>
        /// <param name="vatRate">Pozycja dla której zmodyfikowana była "Kwota VAT (waluta)"</param>
        /// <param name="isGrossPrice">True dla "kwoty VAT (waluta) BRUTTO" i False dla "kwoty VAT (waluta) NETTO"</param>
        private void ModifyValuesByVat(ModifiedPositionVatValue vatRate, bool isGrossPrice)
        {
            // The difference is original minus entered VAT. Example: original VAT 23.00, entered
            // 20.00, difference 3.00. With gross prices the net becomes OriginalValue minus 3.00,
            // so the gross stays fixed. With net prices the gross becomes OriginalValueGross minus
            // 3.00, so the net stays fixed.
            var vatRateDifference = vatRate.OriginalValueVat.Value-vatRate.ValueVat.Value;
            if(isGrossPrice)
            {
                vatRate.Value.Value=vatRate.ValuePLN.Value=vatRate.OriginalValue.Value-vatRateDifference;
            }
            else
            {
                vatRate.ValueGross.Value=vatRate.ValueGrossPLN.Value=vatRate.OriginalValueGross.Value-vatRateDifference;
            }
            // Both VAT fields take the same entered amount, so in this path the foreign-currency
            // VAT and the PLN VAT are kept equal.
            vatRate.ValueVatPLN.Value=vatRate.ValueVat.Value;
            // The row counts as manually modified only while the entered VAT differs from the
            // recalculated original. Typing the original amount back clears the flag.
            vatRate.IsVatModifiedManually.Value=vatRateDifference!=0;
        }
        /// <summary>
        /// Analogicznie jak metoda ModifyValuesByVat() z tym że dodatkowo wylicza wartości w walucie.
        /// </summary>
        /// <param name="doc">Dokument dla którego modyfikujemy VAT. Potrzebne kurs waluty.</param>
        /// <param name="vatRate">Pozycja dla której zmodyfikowana była "kwota VAT (waluta)"</param>
        /// <param name="isGrossPrice">True dla "kwoty VAT (waluta) BRUTTO" i False dla "kwoty VAT (waluta) NETTO"</param>
        private void ModifyValuesByVatWithCurrency(PurchaseBaseDocument doc, ModifiedPositionVatValue vatRate, bool isGrossPrice)
        {
            // The difference is taken in PLN, because the Original* values are filled from the PLN
            // fields of the unmodified document. The currency amounts are then derived from the
            // PLN results through the exchange rate.
            var vatRateDifference = vatRate.OriginalValueVat.Value-vatRate.ValueVatPLN.Value;
            if(isGrossPrice)
            {
                vatRate.ValuePLN.Value=vatRate.OriginalValue.Value-vatRateDifference;
                vatRate.Value.Value=_priceRoundService.RoundPrice(CalculateValueFromPLN(doc, vatRate.ValuePLN.Value), PriceRounding.None);
            }
            else
            {
                vatRate.ValueGrossPLN.Value=vatRate.OriginalValueGross.Value-vatRateDifference;
                vatRate.ValueGross.Value=_priceRoundService.RoundPrice(CalculateValueFromPLN(doc, vatRate.ValueGrossPLN.Value), PriceRounding.None);
            }

            // The currency VAT is always recomputed from the PLN VAT here. Any earlier currency
            // entry on this row is therefore overwritten by the PLN edit.
            vatRate.ValueVat.Value=_priceRoundService.RoundPrice(CalculateValueFromPLN(doc, vatRate.ValueVatPLN.Value), PriceRounding.None);
            vatRate.IsVatModifiedManually.Value=vatRateDifference!=0;
        }

        private string GetCodeValueOrDefault(Dictionary<int, string> vatRateCodes, int vatRateId)
        {
            if(vatRateCodes.TryGetValue(vatRateId, out string vatRateCode))
            {
                return vatRateCode;
            }
            return String.Empty;
        }

        /// <summary>
        /// Modyfikacja VAT dla metody iloczynowej.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private (PurchaseBaseDocument, IList<PurchaseBasePositionLight>) ModifyVATForMultiplicativeVATCalculationMethod(PurchaseBaseDocument doc)
        {
            // The multiplicative method edits VAT per rate, so a document without VAT rates is
            // rejected.
            if(doc.VatRates.Count==0)
            {
                throw new Exception("Operacja modyfikacji VAT nie jest dostępna dla dokumentu bez zdefiniowanych pozycji VAT.");
            }

            return ShowWindowForMultiplicativeVATCalculationMethod(doc);
        }

        /// <summary>
        /// Tworzy dokument na podstawie przekazanego dokumentu. Wyzerowuje wszelką informację o ręcznej modyfikacji VAT (VAT wyliczany na poziomie dokumentu i stawek
        /// oraz pozycji), a następnie oblicza na nowo wartości dokumentu. 
        /// </summary>
        /// <param name="baseDoc">Dokument, dla którego odmodyfikowujemy VAT.</param>
        /// <returns>Odmodyfikowany dokument z przeliczonymi wartościami.</returns>
        private PurchaseBaseDocument GetDocumentWithoutModification(PurchaseBaseDocument baseDoc)
        {
            if(baseDoc is PurchaseDocument purchaseDoc)
            {
                // The clone is changed so the caller's document keeps its manual values.
                PurchaseDocument docWithoutModification = metadataDTOFactory.Clone<PurchaseDocument>(baseDoc);
                var positions = docWithoutModification.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
                var vatRates = docWithoutModification.VatRates.GetItems<VatRateLight>(VatRateLight.Props);

                foreach(PurchasePositionLight position in positions)
                {
                    position.IsVatModifiedManually=false;
                    position._Modified=true;
                }

                foreach(VatRateLight vatRate in vatRates)
                {
                    vatRate.IsVatModifiedManually=false;
                    vatRate._Modified=true;
                }
                docWithoutModification.IsVatModifiedManually.Value=false;

                docWithoutModification.DocumentPositions.SetItems(positions, PurchasePositionLight.Props);
                docWithoutModification.VatRates.SetItems(vatRates, VatRateLight.Props);

                // The calculation service result is cast with as. Anything other than a
                // PurchaseDocument gives null here.
                return _vatCalculationService.CalculateNetVatGrossValuesAllPositions(docWithoutModification) as PurchaseDocument;
            }
            else
            {
                throw new Exception("Nieobsługiwany typ dokumentu");
            }
        }

        /// <summary>
        /// Przygotowuje dane modelu do prezentacji w oknie do modyfikacji VAT.
        /// </summary>
        /// <param name="doc">Dokument dla którego chcemy modyfikować "ręcznie" VAT</param>
        /// <returns>Dane modelu, który trafi do okna do modyfikacji "ręcznej" VAT</returns>
        private ModifiedVatRates CreatePopupDataForMultiplicativeVATCalculationMethod(PurchaseBaseDocument doc)
        {
            ModifiedVatRates defaultValues = metadataDTOFactory.Create<ModifiedVatRates>("ModifiedVatRates", true);
            defaultValues.VatRates.DeleteAll();

            defaultValues.IsVatModified.Value=doc.IsVatModifiedManually.Value;
            defaultValues.IsGrossPrice.Value=((ISimpleTypeWrapper<int>)doc.PriceKind).Value==1;
            defaultValues.IsCurrency.Value=doc.IsCurrencyDocument();

            // Tworzenie danych w modelu danego formularza.
            // Przygotowywana jest informacja o tym co jest modyfikowane "ręcznie", o tym co należy sprawdzić i ewentualnie obliczyć.

            var docWithoutModification = GetDocumentWithoutModification(doc);
            var npVatRate = _vatRatesRepository.GetNP();

            for(int i = 0; i<doc.VatRates.Count; i++)
            {
                // Stawka na formatce z której wychodzę chcąc modyfikować VAT <- doc z właściwościami VAT (ManullayModified) i wartościami
                PrilaDex.Handel.Interfaces.Metadata.DTO.VatRate vatRate = doc.VatRates.Get<VatRate>(i);

                // Brak stawki NP, bo i tak nic w operacji z oknem nie mają do roboty.
                if(vatRate.Id.Value!=npVatRate.Id)
                {
                    var vatRateToModify = defaultValues.VatRates.AddNew<ModifiedVatRate>();
                    var docVatRate =  // Pomocniczo stawka z dokumentu bez zmodyfikowanego VAT <- docWithoutModification zawiera wartości na oryginalnych właściwościach
                        docWithoutModification.VatRates.Get<VatRate>(i);

                    /* Bieżące wartości stawki */
                    vatRateToModify.Id.Value=vatRate.Id.Value;
                    vatRateToModify.Code.Value=vatRate.Code.Value;
                    vatRateToModify.Value.Value=vatRate.Value.Value; // Value
                    vatRateToModify.ValuePLN.Value=vatRate.ValuePLN.Value; // ValuePLN
                    vatRateToModify.ValueVat.Value=vatRate.ValueVat.Value; // ValueVat
                    vatRateToModify.ValueVatPLN.Value=vatRate.ValueVatPLN.Value; // ValueVatPLN
                    vatRateToModify.ValueGross.Value=vatRate.ValueGross.Value;
                    vatRateToModify.ValueGrossPLN.Value=vatRate.ValueGrossPLN.Value;

                    // Stawka jest modyfikowana ręcznie, gdy kwota VAT różni się od wyliczonej bez modyfikacji.
                    vatRateToModify.IsVatModifiedManually.Value=vatRate.ValueVatPLN.Value!=docVatRate.ValueVatPLN.Value;

                    /* Wartości oryginalne - bez ręcznej modyfikacji VAT */
                    vatRateToModify.OriginalValueVat.Value=docVatRate.ValueVatPLN.Value;
                    vatRateToModify.OriginalValue.Value=docVatRate.ValuePLN.Value;
                    vatRateToModify.OriginalValueGross.Value=docVatRate.ValueGrossPLN.Value;
                }
            }

            return defaultValues;
        }

        /// <summary>
        /// Przedstawienie danych w oknie i przetworzenie ich wyniku.
        /// </summary>
        /// <param name="doc">Dokument, dla którego modyfikujemy VAT.</param>
        /// <returns>Zmodyfikowane wartości VAT. Pusta krotka gdy nastąpiło anulowanie.</returns>
        private (PurchaseBaseDocument, IList<PurchaseBasePositionLight>) ShowWindowForMultiplicativeVATCalculationMethod(PurchaseBaseDocument doc)
        {
            var initialData = CreatePopupDataForMultiplicativeVATCalculationMethod(doc);
            var vatRatesXPath = XPathExtensions.JoinWithRoot(nameof(ModifiedVatRates), nameof(ModifiedVatRates.VatRates));
            PopupServiceArgs popupArgs = new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml(nameof(ModifiedVatRates)),
                UiMetadata = uIMetadataRepository.GetUIMetadata(nameof(ModifiedVatRates)),
                InitialData = initialData.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = new DelegatesToDataOperationsService(new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
                {
                    { new DataOperation(vatRatesXPath, Operations.ValueChanged), (ExecuteOperationArgs args) => VatValueChanged(args, doc)}
                })
            };

            PopupServicePresentationArgs presentationArgs = new PopupServicePresentationArgs
            {
                Title = "Modyfikuj VAT (ręcznie) - metoda iloczynowa",
                Width = 640d,
                Height = 400d,
                WindowType = WindowType.Modal,
                IsSingleInstanceWindow = false
            };

            PopupServiceResult result = popupUIService.Show(popupArgs, presentationArgs);

            if(result.OperationResult==MessageResult.OK)
            {
                initialData.Xml=result.ResultData; //od tego zaczynamy bo wyciąga listę i na tym pracujemy
                if(initialData.IsVatModified.Value)
                {
                    if(doc is PurchaseDocument purchaseDocument)
                    {
                        var modifiedPositions = ModifyPositionsForMultiplicationMethod(purchaseDocument, initialData);
                        return (purchaseDocument, modifiedPositions?.Select<PurchasePositionLight, PurchaseBasePositionLight>(p => p).ToList());
                    }
                }
            }

            return (null, null);
        }

        /// <summary>
        /// Metoda modyfikuje wartości VAT w pozycjach dokumentu z uwzględnieniem nowo wprowadzonych wartości stawki w oknie do modyfikacji VAT. Używany przy metodzie iloczynowej.
        /// </summary>
        /// <param name="doc">Dokument dla którego modyfikujemy VAT</param>
        /// <param name="dlg">Dane zawierające informacje o stawce VAT i jej wartościach oraz o tym czy jest ona ręcznie modyfikowana. Dane wprowadzone w oknie (wartości zmodyfikowane
        /// przez użytkownika lub te, które nie zmienił w wyniku czego udało się im nadać flagę IsVatModifiedManually).</param>
        /// <returns> Dane, czyli lista zmodyfikowanych zmodyfikowanych pozycji dokumentu, które mają ponownie zostać przeliczone.</returns>
        public IList<PurchasePositionLight> ModifyPositionsForMultiplicationMethod(PurchaseDocument doc, Handel.Interfaces.Metadata.DTO.ModifiedVatRates dlg)
        {
            IList<Handel.Interfaces.Metadata.DTO.VatRateLight> modifiedvatrates = dlg.VatRates.GetItems<VatRateLight>(VatRateLight.Props); // stawki z wprowadzonymi wartościami z dialogu

            if(!modifiedvatrates.Any())
            {
                // A null return makes the caller skip recalculation and return the document
                // unchanged.
                return null; //anulowanie tej metody i obliczenia w ogóle
            }

            // A rate is treated as modified only if the dialog left its flag set. Rows whose
            // entered VAT equals the original come back unflagged.
            List<VatRateLight> vatRates = modifiedvatrates.Where(vr => vr.IsVatModifiedManually).ToList();
            List<VatRateLight> vatRatesNotModifiedInDialog = modifiedvatrates.Where(vr => !vr.IsVatModifiedManually).ToList();

            //ustawianie odświeżenia dla stawek VAT zmodyfikowanych ręcznie w oknie
            vatRates.ForEach(vr => vr._Modified=true);

            // Stawki oznaczone na dokumencie jako modyfikowane ręcznie, dla których w oknie zdjęto modyfikację.
            var vatRatesDocVat2 = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props).Where(vr =>
                vr.IsVatModifiedManually &&
                vatRatesNotModifiedInDialog.Exists(dvr => dvr.Id==vr.Id)
            ).ToList();

            if(vatRates.Any() || vatRatesDocVat2.Any())
            {
                List<PurchasePositionLight> modifiedPositions = new List<PurchasePositionLight>();

                IList<PurchasePositionLight> documentPositions = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);

                var vatRateDictionaryIdIsVatManuallyModified = vatRates.ToDictionary(vr => vr.Id, vr => vr.IsVatModifiedManually);
                if(vatRatesDocVat2.Any())
                {
                    foreach(VatRateLight vatRatesDocVat2Item in vatRatesDocVat2)
                    {
                        // A rate needs _Modified so its values are read when written back through
                        // the metadata collections.
                        vatRatesDocVat2Item._Modified=true; // inaczej metadana nie odczyta wartości
                        _purchasePositionUpdateService.ResetPositionWithVatRateIdIsManuallyModifiedFlag(doc, documentPositions, vatRatesDocVat2Item);
                    }
                }

                // Oznaczenie pozycji ze stawkami zmodyfikowanymi ręcznie
                foreach(PurchasePositionLight position in documentPositions)
                {
                    // Every position with a manually modified rate is flagged and sent to
                    // recalculation, which spreads the rate's entered VAT over those positions.
                    if(vatRateDictionaryIdIsVatManuallyModified.ContainsKey(position.VatRateId))
                    {
                        position.IsVatModifiedManually=true;
                        position._Modified=true;
                        modifiedPositions.Add(position);
                        doc.IsVatModifiedManually.Value=true;
                    }
                }

                // Odtworzenie "modyfikowanego" VAT'u dla pozycji
                var updatedPositions = _purchasePositionCalculationService.RecalculateModifiedVatForPositions(modifiedPositions, vatRates);
                // Only positions with modified rates are written back here. Positions reset by the
                // update service are assumed to have been written back by that service.
                doc.DocumentPositions.SetItems(modifiedPositions, new string[] { "IsVatModifiedManually", "ValueVatPLN" });
                doc.VatRates.SetItems(vatRates, new string[] { "IsVatModifiedManually", "ValueVatPLN" });

                return updatedPositions;
            }

            return null;
        }

        /// <summary>
        /// Obsługa zdarzeń na oknie dla metody iloczynowej.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private OperationResult VatValueChanged(ExecuteOperationArgs operationArgs, PurchaseBaseDocument doc)
        {
            var modifiedVatRates = this.metadataDTOFactory.Create<ModifiedVatRates>(operationArgs, true);
            if(operationArgs.OperationParams.TryGetValue("EventParams", out object eventArgs))
            {
                if(eventArgs is ExecuteEventOperationParams eventParams)
                {
                    var vatRate = modifiedVatRates.VatRates.GetRowByPath<ModifiedVatRate>(eventParams.FieldPath);

                    if(vatRate!=null && vatRate.ValueVat.IsField(eventParams.FieldPath, true))
                    {
                        vatRate.ValueVat.Value=_priceRoundService.RoundPrice(vatRate.ValueVat.Value, PriceRounding.None);
                        ModifyValuesByVat(vatRate, modifiedVatRates.IsGrossPrice.Value);
                        modifiedVatRates.IsVatModified.Value=true;
                    }
                    else if(vatRate!=null && vatRate.ValueVatPLN.IsField(eventParams.FieldPath, true))
                    {
                        vatRate.ValueVatPLN.Value=_priceRoundService.RoundPrice(vatRate.ValueVatPLN.Value, PriceRounding.None);

                        ModifyValuesByVatWithCurrency(doc, vatRate, modifiedVatRates.IsGrossPrice.Value);
                        modifiedVatRates.IsVatModified.Value=true;
                    }
                }
            }

            return this.metadataDTOFactory.GetResult(modifiedVatRates, operationArgs);
        }
        /// <summary>
        /// Modyfikacja wartości stawki VAT na podstawie kwoty VAT dla jednej stawki VAT. Metoda iloczynowa.
        /// </summary>
        /// <param name="vatRate">Stawka na podstawie której modyfikacja się odbywa.</param>
        /// <param name="isGrossPrice">Czy cena brutto.</param>
        /// <remarks>W kwocie VAT wybrane wartości VAT nie powinny się zmieniać.</remarks>
        private void ModifyValuesByVat(ModifiedVatRate vatRate,  bool isGrossPrice)
        {
            // Żeby można było uwzględnić wartość faktycznie w dokumencie przeliczaną, niezbędna jest wartość, o którą różnią się stawki.
            var vatRateDifference = vatRate.OriginalValueVat.Value-vatRate.ValueVat.Value;
            if(isGrossPrice)
            {
                vatRate.Value.Value=vatRate.ValuePLN.Value=vatRate.OriginalValue.Value-vatRateDifference;
            }
            else
            {
                vatRate.ValueGross.Value=vatRate.ValueGrossPLN.Value=vatRate.OriginalValueGross.Value-vatRateDifference;
            }
            // ValueVatPLN is set equal to the entered ValueVat, so the rate's currency VAT and PLN
            // VAT agree after this edit.
            vatRate.ValueVatPLN.Value=vatRate.ValueVat.Value;
            vatRate.IsVatModifiedManually.Value=vatRateDifference!=0;
        }
        /// <summary>
        /// Modyfikacja wartości stawki VAT na podstawie kwoty VAT (PLN) dla jednej stawki VAT. Metoda iloczynowa.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="vatRate">Stawka na podstawie której modyfikacja się odbywa.</param>
        /// <param name="isGrossPrice">True dla "kwoty VAT (waluta) BRUTTO" i False dla "kwoty VAT (waluta) NETTO"</param>
        /// <remarks>W kwocie VAT (waluta) wybrane wartości VAT nie powinny się zmieniać.</remarks>
        private void ModifyValuesByVatWithCurrency(PurchaseBaseDocument doc, ModifiedVatRate vatRate,  bool isGrossPrice)
        {
            // Analogicznie jak w ModifyValuesByVat();
            // Dodatkowo, przeliczane są wartości VAT w walucie.
            var vatRateDifference = vatRate.OriginalValueVat.Value-vatRate.ValueVatPLN.Value;
            if(isGrossPrice)
            {
                vatRate.ValuePLN.Value=vatRate.OriginalValue.Value-vatRateDifference;
                vatRate.Value.Value=_priceRoundService.RoundPrice(CalculateValueFromPLN(doc, vatRate.ValuePLN.Value), PriceRounding.None);
            }
            else
            {
                vatRate.ValueGrossPLN.Value=vatRate.OriginalValueGross.Value-vatRateDifference;
                vatRate.ValueGross.Value=_priceRoundService.RoundPrice(CalculateValueFromPLN(doc, vatRate.ValueGrossPLN.Value), PriceRounding.None);
            }

            vatRate.ValueVat.Value=_priceRoundService.RoundPrice(CalculateValueFromPLN(doc, vatRate.ValueVatPLN.Value), PriceRounding.None);
            vatRate.IsVatModifiedManually.Value=vatRateDifference!=0;
        }

        /// <summary>
        /// Metoda helper.
        /// </summary>
        /// <param name="doc">Dokument z walutą i datami potrzebnymi do przeliczenia.</param>
        /// <param name="valuePln">Wartość w PLN do przeliczenia.</param>
        /// <returns>Wyliczona wartość w walucie.</returns>
        private decimal CalculateValueFromPLN(PurchaseBaseDocument doc, decimal valuePln)
        {
            // The rate depends on currency, operation date, issue date, document type and base
            // type. A missing operation date falls back to the default DateTime.
            decimal exchangeRate = (decimal)_hmfCurrencyManager.GetExchangeRate(doc.Currency.Value, doc.OperationDate.Value.GetValueOrDefault(), doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);

            // A rate of zero or below would make the division fail or flip the sign. In that case
            // the PLN value is returned unchanged, as if the rate were 1. Example: 410.00 PLN at
            // rate 4.10 gives 100.00, and at rate 0 it gives 410.00.
            if(0<exchangeRate)
            {
                return valuePln/exchangeRate;
            }

            return valuePln;
        }
    }
}
