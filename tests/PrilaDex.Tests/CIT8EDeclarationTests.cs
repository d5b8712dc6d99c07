/*
 * Builds a headless shell for each test and reads the shipped CIT-8E special-field definitions
 * from the shell's build output. It fills the taxpayer identity, the Polish address and the detail
 * items of the declaration model from numbered field values with the shell's fill-out service. It
 * then serializes the model with the shell's serializer and checks both the model's values and the
 * XML. A final check shows that a field named by the definitions but given no value makes the fill
 * throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 006's CIT-8E (4) e-declaration as the Shell ships it: the special fields' definitions beside the program
    /// (Resources\Declarations\CIT-8E_4_definitions.xml) name the model's fields that have no item number, so the Shell's
    /// fill-out service fills them from the stored field values and its serializer writes them.
    /// </summary>
    public class CIT8EDeclarationTests
    {
        /// <summary>
        /// Set per instance; xUnit creates a new class instance for each test, so each test runs
        /// its own shell.
        /// </summary>
        readonly IUnityContainer container;

        public CIT8EDeclarationTests()
        {
            var shell = new HeadlessShell();
            shell.Run();
            container = shell.Container.GetContainer();
        }

        /// <summary>The definitions as SpecialFieldsRepository reads them from the Shell's folder (its build beside the tests').</summary>
        static IReadOnlyCollection<SpecialFieldDefinition> ShippedDefinitions() =>
            XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "start", "Shell", "bin", "Debug", "net48", "Resources", "Declarations", "CIT-8E_4_definitions.xml")).Root.Descendants()
                .Select(e => new SpecialFieldDefinition
                {
                    FieldName = e.Name.LocalName,
                    EDeclarationFieldName = (string)e.Attribute("EDeclarationFieldName"),
                    Trim = (string)e.Attribute("Trim"),
                    LeaveBlank = (bool?)e.Attribute("LeaveBlank") ?? false,
                }).ToList();

        /// <summary>
        /// Maps an item number to a field number as 1000 + item × 10, e.g. item 16 gives 1160. A
        /// string goes to StringValue and an int to CheckValue; the other property stays null.
        /// </summary>
        static List<DeclarationFieldValueDTO> Values(params (int Item, object Value)[] items) => items.Select(i => new DeclarationFieldValueDTO
        {
            FieldNumber = 1000 + i.Item * 10,
            StringValue = i.Value as string,
            CheckValue = i.Value as int?,
        }).ToList();

        [Fact]
        public void TheTaxpayersIdentityAndAddressAreFilledByTheShippedDefinitions_AMissingValueStopsTheFill()
        {
            var fill = container.Resolve<IDeclarationsFillOutService>();
            var definitions = ShippedDefinitions();
            // Item 8 is given as the int 0, so it lands in CheckValue rather than StringValue.
            var values = Values((1, "526-025-02-74"), (8, 0), (9, "Spółka z o.o."), (10, "Polska"), (11, "mazowieckie"), (12, "Warszawa"), (13, "Warszawa"),
                (14, "Prosta"), (15, "1"), (16, "2"), (17, "Warszawa"), (18, "00-001"));
            var identity = new TIdentyfikatorOsobyNiefizycznej1();
            var address = new TAdresPolski();
            var items = new DeklaracjaPozycjeSzczegolowe();

            // The same definitions and values go to three different targets; each call fills only
            // the fields of the object passed.
            fill.FillOut(definitions, identity, values);
            fill.FillOut(definitions, address, values);
            fill.FillOut(definitions, items, values);
            var model = new CIT8E_4_Declaration
            {
                Naglowek = new TNaglowek(),
                Podmiot1 = new DeklaracjaPodmiot1 { OsobaNiefizyczna = identity, AdresSiedziby = new TOsobaNiefizyczna2AdresSiedziby { Item = address } },
                PozycjeSzczegolowe = items,
            };
            var xml = container.Resolve<IDeclarationSerializer>().SerializeToString(model);

            // The identifier comes out without its hyphens, and the country name becomes the PL
            // code of the address's country enum.
            Assert.Equal(("5260250274", "Spółka z o.o.", TAdresPolskiKodKraju.PL), (identity.NIP, identity.PelnaNazwa, address.KodKraju));
            Assert.Equal(new[] { "mazowieckie", "Warszawa", "Warszawa", "Prosta", "1", "2", "Warszawa", "00-001" },
                new[] { address.Wojewodztwo, address.Powiat, address.Gmina, address.Ulica, address.NrDomu, address.NrLokalu, address.Miejscowosc, address.KodPocztowy });
            // The serializer writes the filled fields under the etd prefix.
            Assert.Contains("<etd:NIP>5260250274</etd:NIP>", xml);
            Assert.Contains("<etd:KodPocztowy>00-001</etd:KodPocztowy>", xml);

            // Dropping field 1160 (item 16) leaves the flat number without a value, and the
            // exception names that field.
            var noFlat = Assert.Throws<FillingInDeclarationFieldsException>(() => fill.FillOut(definitions, new TAdresPolski(), values.Where(v => v.FieldNumber != 1160).ToList()));
            Assert.Contains("NrLokalu", noFlat.Message);
        }
    }
}
