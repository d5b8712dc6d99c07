/*
 * Builds delivery names from a text template in which '#' plus a code letter is replaced by a
 * value. The values are the serial number, parts of the delivery date, the user login, the
 * currency, or data read from the contractor and inventory repositories. GetDeliveryName turns a
 * Delivery into a DeliveryLight and takes a new number from deliveryNumeration when the delivery
 * has none. It then lowers non-unique numbers and passes the current user's login to the template
 * generator. The remaining methods hand numbering queries straight to deliveryNumeration.
 */
using System;
using System.Text;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Interfaces.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class DeliveryNumerationService : IDeliveryNumerationService
    {
        private readonly IDeliveryNumeration deliveryNumeration;
        private readonly ILoginService loginService;
        private readonly IContractorsRepository contractorsRepository;
        private readonly IInventoryRepository inventoryRepository;

        public DeliveryNumerationService(
            IDeliveryNumeration deliveryNumeration, 
            ILoginService loginService, 
            IContractorsRepository contractorsRepository,
            IInventoryRepository inventoryRepository)
        {
            this.deliveryNumeration = deliveryNumeration;
            this.loginService = loginService;
            this.contractorsRepository = contractorsRepository;
            this.inventoryRepository = inventoryRepository;
        }


        public string GenerateDeliveryNameByTemplate(string template, int serialNumber, string userName, DateTime deliveryDate, int? inventoryId = null, int? contractorId = null, string currency = "PLN")
        {
            // A null or empty currency falls back to "PLN". The parameter default only covers an
            // omitted argument.
            currency = string.IsNullOrEmpty(currency) ? "PLN" : currency;
            StringBuilder sbNewDeliveryName = new StringBuilder();
            int index;

            // sprawdzam czy jest '#' w stringu, jeśli jest getDeliveryName na tej pozycji zawiera znacznik, który należy zamienić wg uzyskanego algorytmu
            while (template != null && (index = template.IndexOf('#')) != -1)
            {
                // The text before the marker is copied, and template becomes everything after the
                // '#', so each pass uses up one marker. Example: template "A#N4-#c" with serial 7
                // and currency null yields "A", then "0007", then "-", then "PLN", giving
                // "A0007-PLN".
                sbNewDeliveryName.Append(template.Substring(0, index));
                template = template.Substring(index + 1, template.Length - (index + 1));
                // A '#' at the end, or followed only by whitespace, is dropped. The whitespace
                // left over holds no '#', so the loop ends and the whitespace is appended as it
                // is.
                if (string.IsNullOrWhiteSpace(template))
                {
                    continue; // to ostatni znak w stringu lub poprostu '#' bez argumentu
                }

                // An unknown code letter sets matchFound to false. The letter then stays in
                // template and is later written as plain text, while its '#' is lost: "#X" gives
                // "X". The sequence "##" writes a single '#'.
                bool matchFound = true;
                switch (template[0])
                {
                    case '#':
                        sbNewDeliveryName.Append('#');
                        break;

                    case 'N':
                    case 'n':
                        int length;
                        // Only one digit after N is read as a width. The Substring here drops the
                        // N, and the shared Substring after the switch drops the digit. The serial
                        // is left-padded with zeros up to that width but never shortened, so N2
                        // with 123 gives "123".
                        if (template.Length > 1 && int.TryParse(template[1].ToString(), out length)) // sprawdzam czy NS zawiera określoną ilość cyfr
                        {
                            template = template.Substring(1, template.Length - 1);
                            if (length > serialNumber.ToString().Length)
                            {
                                length -= serialNumber.ToString().Length;
                                for (; length > 0; length--)
                                {
                                    sbNewDeliveryName.Append('0');
                                }
                            }
                        }
                        sbNewDeliveryName.Append(serialNumber);
                        break;

                    case 'D':
                        // Upper-case D, M and Q pad to two, two and three digits. Lower-case d, m
                        // and q write the number without padding. R writes the full year and r
                        // writes its last two digits.
                        sbNewDeliveryName.Append(deliveryDate.ToString("dd"));
                        break;

                    case 'd':
                        sbNewDeliveryName.Append(deliveryDate.Day);
                        break;

                    case 'M':
                        sbNewDeliveryName.Append(deliveryDate.ToString("MM"));
                        break;

                    case 'm':
                        sbNewDeliveryName.Append(deliveryDate.Month);
                        break;

                    case 'R':
                        sbNewDeliveryName.Append(deliveryDate.Year);
                        break;

                    case 'r':
                        sbNewDeliveryName.Append(deliveryDate.ToString("yy"));
                        break;

                    case 'U':
                    case 'u':
                        sbNewDeliveryName.Append(userName);
                        break;

                    case 'Q':
                        sbNewDeliveryName.Append(deliveryDate.DayOfYear.ToString("000"));
                        break;

                    case 'q':
                        sbNewDeliveryName.Append(deliveryDate.DayOfYear);
                        break;

                    case 'k':
                        if (contractorId.HasValue)
                        {
                            // A contractor or inventory that is not found yields null, which
                            // StringBuilder appends as nothing. Without an id, the code letter
                            // writes nothing at all.
                            sbNewDeliveryName.Append(contractorsRepository.GetContractor(contractorId.Value)?.IdFk);
                        }
                        break;

                    case 'W':
                        if (inventoryId.HasValue)
                        {
                            sbNewDeliveryName.Append(inventoryRepository.GetById(inventoryId.Value)?.Shortcut);
                        }
                        break;

                    case 'w':
                        if (inventoryId.HasValue)
                        {
                            sbNewDeliveryName.Append(inventoryRepository.GetInventoryFKAccount(inventoryId.Value));
                        }
                        break;

                    case 'c':
                        sbNewDeliveryName.Append(currency);
                        break;

                    default:
                        matchFound = false;
                        break;
                }

                // jeżeli znak nie był krokiem do budowania Nazwy dostawy, czyli jakimś tam argumentem, to będzie dodany na koniec stringa
                if (matchFound)
                {
                    template = template.Substring(1, template.Length - 1);
                }
            }
            // dodanie pozostałości z wczytanego stringa
            sbNewDeliveryName.Append(template);
            return sbNewDeliveryName.ToString();
        }

        public string GetDeliveryName(Delivery delivery, string template, bool isUniqueDeliveryNumeration = false)
        {
            // Copies the Value of each Delivery field into a DeliveryLight, so both overloads
            // share the same naming path.
            DeliveryLight actualDelivery = new DeliveryLight()
            {
                AvailableQuantity = delivery.AvailableQuantity.Value,
                ContractorId = delivery.ContractorId.Value,
                CountryId = delivery.CountryId.Value,
                Date = delivery.Date.Value,
                DeliveredQuantity = delivery.DeliveredQuantity.Value,
                Guid = delivery.Guid.Value,
                Id = delivery.Id.Value,
                InventoryId = delivery.InventoryId.Value,
                IsUniqueNumeration = delivery.IsUniqueNumeration.Value,
                Name = delivery.Name.Value,
                Number = delivery.Number.Value,
                Price = delivery.Price.Value,
                ProductId = delivery.ProductId.Value,
                ReleasedQuantity = delivery.ReleasedQuantity.Value,
            };
            return GetDeliveryName(actualDelivery, template, isUniqueDeliveryNumeration);
        }

        public string GetDeliveryName(DeliveryLight delivery, string template, bool isUniqueDeliveryNumeration = false)
        {
            // A null or empty template is returned unchanged, so no number is taken from
            // deliveryNumeration for it.
            if (string.IsNullOrEmpty(template))
            {
                return template;
            }

            // A Number of 0 means the delivery has no number yet, so the next one for its product
            // is fetched.
            int number = delivery.Number == 0 ? GetNextDeliveryNumber(delivery.ProductId, isUniqueDeliveryNumeration) : delivery.Number;
            // Numbers of non-unique deliveries are lowered by 16777215 before formatting, so a
            // stored 16777222 is written as 7. Unique numbers are used as they are. No currency is
            // passed on below, so a c code writes "PLN".
            number -= delivery.IsUniqueNumeration ? 0 : 16777215;

            // generacja pozycji numeracji
            return GenerateDeliveryNameByTemplate(template, number, this.loginService.CurrentUser.Login, delivery.Date, delivery.InventoryId, delivery.ContractorId);
        }

        public int GetNextDeliveryNumber(int productId, bool isUniqueDeliveryNumeration)
        {
            return deliveryNumeration.GetNextDeliveryNumber(productId, isUniqueDeliveryNumeration);
        }

        public bool CheckIsDeliverySeriesValid(int productId, int firstNumber, int lastNumber)
        {
            // The range from firstNumber to lastNumber counts as valid only when the largest
            // existing delivery number reported within it is 0.
            return deliveryNumeration.GetLargestDeliveryNumberExistingWithinRange(productId, firstNumber, lastNumber) == 0;
        }
    }
}
