using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Implementuje usługę dzielenia dostawy. Obsługuje logikę wykonywania podziału i ustawiania właściwości.
    /// </summary>
    public class SplitDeliveryService : ISplitDeliveryService
    {
        private readonly IDeliveryNumerationService deliveryNumerationService;
        private readonly IOperationProgressService operationProgressService;

        /// <summary>
        /// <para> Liczba służąca jako offset dla dostaw używających niepowtarzających się numerów.</para>
        /// <para> Dodanie tej liczby do numeru dostawy podzielonej na kilka dostaw z niepowtarzającymi się numerami,</para>
        /// <para> pozawoli się odróżnić, tych dostawy od dostaw z powtarzającymi się numerami.</para>
        /// <para> W wersji 17. nowych dostaw z niepowtarzającymi się numerami nie będzie można tworzyć w żaden inny sposób jak używając funkcji podziału.</para>
        /// <para> W odróżnieniu do wersji 16. następowała wymuszona zmiana wszystkich dostaw na unikalne numery po podziale dostawy tabletowej.</para>
        /// </summary>
        public const int NonUniqueNumberOffset = 16777215;

        public SplitDeliveryService(
            IDeliveryNumerationService deliveryNumerationService,
            IOperationProgressService operationProgressService)
        {
            this.deliveryNumerationService = deliveryNumerationService;
            this.operationProgressService = operationProgressService;
        }

        /// <inheritdoc />
        public int SplitSelectedDelivery(PositionDeliveryDetail positionDeliveryDetail, int index, SplitDelivery splitParameters)
        {
            // A single delivery needs no split; the delivery list is left unchanged.
            if (splitParameters.NewDeliveryCount.Value == 1)
            {
                return splitParameters.FirstNumberForNewDeliviery.Value;
            }
            try
            {
                operationProgressService.IsOperationInProgress = true;
                operationProgressService.Text = "Trwa dzielenie dostaw...";
                // The selected delivery is renumbered and becomes the first of the new series; the
                // others follow consecutively from it.
                DeliveryLight deliveryToSplit = positionDeliveryDetail.Deliveries.GetItem<DeliveryLight>(index, DeliveryLight.Props);
                if (splitParameters.IsUniqueCheck.Value)
                {
                    deliveryToSplit.Number = splitParameters.FirstNumberForNewDeliviery.Value;
                }
                else
                {
                    // Non-unique deliveries are shifted by NonUniqueNumberOffset so they do not
                    // collide with unique numbers; GetVisibleDeliveryNumber undoes the shift.
                    deliveryToSplit.Number = splitParameters.FirstNumberForNewDeliviery.Value + NonUniqueNumberOffset;
                }

                // Every delivery but the last takes the 4-decimal rounded share, and the last one
                // absorbs the rounding. Example: 10 into 3 gives 3.3333, 3.3333 and 3.3334.
                decimal quantityForOneDelivery = Math.Round(deliveryToSplit.DeliveredQuantity / splitParameters.NewDeliveryCount.Value, 4);
                int quantityOfDeliveriesToGenerate = splitParameters.NewDeliveryCount.Value - 1;
                // The original quantity is kept before it is overwritten, because the last
                // delivery's share is computed from it.
                var notChangedQuantity = deliveryToSplit.DeliveredQuantity;
                int startingNumber = deliveryToSplit.Number;
                var backupNummer = startingNumber;
                operationProgressService.Minimum = 0;
                // The progress range spans the new deliveries, with one step for the modified
                // original and one per added delivery.
                operationProgressService.Maximum = quantityOfDeliveriesToGenerate;

                // Zmiana podzielonej dostawy
                deliveryToSplit.DeliveredQuantity = quantityForOneDelivery;
                deliveryToSplit.IsUniqueNumeration = splitParameters.IsUniqueCheck.Value;
                deliveryToSplit.IsChangedForSplit = true;
                deliveryToSplit.Name = deliveryNumerationService.GetDeliveryName(deliveryToSplit, splitParameters.DeliveryTemplate.Value, deliveryToSplit.IsUniqueNumeration);
                deliveryToSplit._Modified = true;
                operationProgressService.SetProgress();

                startingNumber += 1;
                var deliveriesToAdd = new List<DeliveryLight>();
                // Generowanie nowych dostaw
                while (startingNumber - quantityOfDeliveriesToGenerate < backupNummer)
                {
                    deliveriesToAdd.Add(SetDeliveryProperties(deliveryToSplit, quantityForOneDelivery, startingNumber, splitParameters.DeliveryTemplate.Value));
                    startingNumber++;
                    operationProgressService.SetProgress();
                }
                // Generowanie nowych dostaw - ostatnia dostawa - zawiera resztę z ilości
                quantityForOneDelivery = notChangedQuantity - (quantityForOneDelivery * quantityOfDeliveriesToGenerate);
                deliveriesToAdd.Add(SetDeliveryProperties(deliveryToSplit, quantityForOneDelivery, startingNumber, splitParameters.DeliveryTemplate.Value));
                operationProgressService.SetProgress();

                // Obsługa listy dostaw
                positionDeliveryDetail.Deliveries.SetModified();
                positionDeliveryDetail.Deliveries.SetItem(deliveryToSplit, DeliveryLight.Props);
                positionDeliveryDetail.Deliveries.AddItems<DeliveryLight, Delivery>(deliveriesToAdd, DeliveryLight.Props);

                // Returns the number after the last one used, so the next split can start from it.
                // For example, start 10 with count 3 uses 10 to 12 and returns 13.
                return startingNumber + 1;
            }
            finally
            {
                // Progress is closed even when the split throws.
                operationProgressService.CloseOnIdle("Trwa generowanie dokumentu...");
            }
        }

        /// <summary>
        /// Funkcja zwracająca rzeczywisty numer widoczny dostawy.
        /// </summary>
        /// <param name="deliveryNumber">Numer traktowany jako punkt startowy operacji. W przypadku gdy jest to dostawa pochodna nowo podzielonej w celu jej odróżnienia od pierwotnego numeru do numeru jest dodawany offset <see cref="NonUniqueNumberOffset"/>.
        /// <para>Wartość zwracana jest wartością z pominięciem offsetu.</para></param>
        public int GetVisibleDeliveryNumber(int deliveryNumber)
        {
            // Numbers up to the offset are returned as they are; larger ones have the offset
            // subtracted.
            if (deliveryNumber <= NonUniqueNumberOffset)
            {
                return deliveryNumber;
            }
            return deliveryNumber - NonUniqueNumberOffset;
        }
        /// <summary>
        /// Funkcja budująca nową dostawę. Wyrzuca wyjątek w przypadku gdy pierwszy argument jest nullem.
        /// </summary>
        /// <param name="originalDelivery">Oryginalna dostawa która będzie rozdzielona na kilka nowych dostaw.</param>
        /// <param name="deliveredQuantity">Ilość nowej dostawy.</param>
        /// <param name="deliveryNumber">Numer nowej dostawy służący również do budowania nazwy.</param>
        /// <param name="template">Szablon nazwy dostawy.</param>
        private DeliveryLight SetDeliveryProperties(DeliveryLight originalDelivery, decimal deliveredQuantity, int deliveryNumber, string template)
        {
            if (originalDelivery == null)
            {
                // A null source delivery is reported with this exception type, not
                // ArgumentNullException.
                throw new ArrayTypeMismatchException(nameof(originalDelivery));
            }
            // Guid, quantity and number are new; the other listed fields are copied from the split
            // delivery, so all parts share its date, price and contractor.
            var newDelivery = new DeliveryLight
            {
                Date = originalDelivery.Date,
                Price = originalDelivery.Price,
                CountryId = originalDelivery.CountryId,
                DeliveredQuantity = deliveredQuantity,
                Guid = Guid.NewGuid(),
                Number = deliveryNumber,
                ContractorId = originalDelivery.ContractorId,
                InventoryId = originalDelivery.InventoryId,
                IsUniqueNumeration = originalDelivery.IsUniqueNumeration,
                ProductId = originalDelivery.ProductId,
                _Modified = true
            };
            newDelivery.Name = deliveryNumerationService.GetDeliveryName(newDelivery, template, originalDelivery.IsUniqueNumeration);
            return newDelivery;
        }
    }
}
