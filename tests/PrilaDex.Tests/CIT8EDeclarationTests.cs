using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>006's CIT-8E (4) e-declaration: stored field values filled into the model and written as XML.</summary>
    public class CIT8EDeclarationTests
    {
        private class Store : IDeclarationDataRepository, IDeclarationsRepository, ISpecialFieldsRepository, ICountryRepository
        {
            public readonly List<DeclarationFieldValueDTO> Values = new List<DeclarationFieldValueDTO>();
            public readonly List<SpecialFieldDefinition> Special = new List<SpecialFieldDefinition>();

            public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(int declarationId) => new DeclarationDataFieldDTO[0];
            public IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId) => Values;
            public DeclarationDTO ReadDeclaration(int declarationId) => null;
            public int GetLastConfirmedDeclarationId(string declarationType, DateTime periodDate) => 0;
            public IList<DeclarationAttachmentDTO> ReadDeclarationAttachments(int declarationId) => null;
            public IReadOnlyCollection<SpecialFieldDefinition> ReadAllSpecialFields(string declarationType, string declarationVersion) => Special;
            public Country ReadByName(string name) => name == "Polska" ? new Country { Name = name, Shortcut = "pl" } : null;

            public void Add(int number, object value)
            {
                var field = new DeclarationFieldValueDTO { FieldNumber = number };
                switch (value)
                {
                    case string s: field.StringValue = s; break;
                    case decimal d: field.AmountValue = d; break;
                    case DateTime t: field.DateValue = t; break;
                    case int i: field.CheckValue = i; break;
                }
                Values.Add(field);
            }
        }

        [Fact]
        public void TheLargerAmountOfEachChoiceIsWrittenAndTheCorrectionItemOnlyForACorrection()
        {
            var store = new Store();
            store.Add(1040, new DateTime(2025, 1, 1));
            store.Add(1050, new DateTime(2025, 12, 31));
            store.Add(1061, "1471");
            store.Add(1070, 1);
            store.Add(1080, 0);
            store.Add(1010, "5260250274");
            store.Add(1090, "Spółka");
            store.Add(1100, "Polska");
            foreach (var (name, number, value) in new[] { ("Wojewodztwo", 11, "mazowieckie"), ("Powiat", 12, "Warszawa"), ("Gmina", 13, "Warszawa"),
                ("Ulica", 14, "Prosta"), ("NrDomu", 15, "1"), ("NrLokalu", 16, "2"), ("Miejscowosc", 17, "Warszawa"), ("KodPocztowy", 18, "00-001") })
            {
                store.Special.Add(new SpecialFieldDefinition { EDeclarationFieldName = name, FieldName = "P_" + number });
                store.Add(1000 + number * 10, value);
            }
            store.Special.Add(new SpecialFieldDefinition { EDeclarationFieldName = "NIP", FieldName = "P_1" });
            store.Special.Add(new SpecialFieldDefinition { EDeclarationFieldName = "PelnaNazwa", FieldName = "P_9" });
            store.Special.Add(new SpecialFieldDefinition { EDeclarationFieldName = "KodKraju", FieldName = "P_10", LeaveBlank = true });
            // Each choice pair: the first field holds 10, the second 20 (first pair) or 0 (the others).
            foreach (var (first, secondWins) in new[] { (1460, true), (3140, false), (3300, false), (3360, false) })
            {
                store.Add(first, 10m);
                store.Add(first + 10, secondWins ? 20m : 0m);
            }
            var plugin = new CIT8E_4_DataPlugin(store, new DeclarationsFillOutService(store), store, null, store, store);
            var model = new CIT8E_4_Declaration();

            plugin.FillDeclarationModel(model, 1, Guid.Empty);
            var xml = new DeclarationSerializer().SerializeToString(model);

            Assert.Contains("<KodUrzedu>1471</KodUrzedu>", xml);
            Assert.Contains("<etd:KodKraju>PL</etd:KodKraju>", xml);
            Assert.Contains("<etd:NIP>5260250274</etd:NIP>", xml);
            Assert.Contains("<P_47>20</P_47>", xml);
            Assert.Contains("<P_214>10</P_214>", xml);
            Assert.DoesNotContain("<P_8>", xml);
            Assert.Contains("<Pouczenia>1</Pouczenia>", xml);
        }
    }
}
