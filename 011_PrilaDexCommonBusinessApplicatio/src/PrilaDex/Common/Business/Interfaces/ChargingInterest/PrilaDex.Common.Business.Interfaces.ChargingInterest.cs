/*
 * Loads interest-charging settings for one ChargingInterestSubject. The ChargingInterest DTO comes
 * from the metadata factory and is read with the subject's integer value as the key, with the
 * subject also placed in the context under "ChargingInterestSubject". The populated DTO is
 * returned. When the read reports an error, a ChargingInterestSettingsException is thrown instead,
 * carrying every message from the result.
 */
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.XmlTools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Business.Interfaces.ChargingInterest
{
    public class ChargingInterestSettingsService : IChargingInterestSettingsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ChargingInterestSettingsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public Metadata.DTO.ChargingInterest GetChargingInterestSettings(ChargingInterestSubject interestSubject)
        {
            var chargingInterest = this.metadataDTOFactory.Create<Metadata.DTO.ChargingInterest>("ChargingInterest", true);
            var context = new Dictionary<string, object> { { "ChargingInterestSubject", interestSubject } };
            // The enum value cast to int is the read key, so the record read depends on the enum's
            // numeric value.
            var result = chargingInterest.Read((int)interestSubject, context);
            // A null result is not treated as an error, so the DTO is returned as the factory and
            // Read left it.
            if (result?.IsError == true)
            {
                // The message opens with a Polish header meaning "error reading interest-charging
                // settings:". Each result message follows on its own line.
                var exceptionMessage = string.Join(Environment.NewLine, new string[] {
                            "Błąd odczytu ustawień naliczania odsetek:",
                            string.Join(Environment.NewLine, result.Messages.Select(m => m.Message))
                        });
                throw new ChargingInterestSettingsException(exceptionMessage);
            }
            return chargingInterest;
        }
    }
}
