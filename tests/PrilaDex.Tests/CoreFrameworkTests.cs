/*
 * Checks framework behaviour that modules rely on. The currency-storage handler, hooked to the
 * static element-changing event, must cancel deletion of its own dictionary elements and nothing
 * else. On-demand data must keep its loaded value only while a replacement identifier stays equal
 * to the old one.
 */
using System;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.OnDemand;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The core framework (Symfonia.*) as the parts use it: results, identifiers, dictionary elements.</summary>
    public class CoreFrameworkTests
    {
        /// <summary>
        /// Only a PL_FK_DICTELEMENT in the Magazyn walut dictionary is refused; another dictionary,
        /// or a plain DICTELEMENT of that name, passes.
        /// </summary>
        [Theory]
        [InlineData(ElementKindType.PL_FK_DICTELEMENT, "Magazyn walut", true)]
        [InlineData(ElementKindType.PL_FK_DICTELEMENT, "Waluty", false)]
        [InlineData(ElementKindType.DICTELEMENT, "Magazyn walut", false)]
        public void CurrencyStorageRefusesRemovingTheElementsItNeeds(ElementKindType kindType, string dictionary, bool refused)
        {
            // As 007's Module does on logon: the module's handler watches every change of an element.
            var service = new FElementsService();
            var element = new CElement { Id = new CIdentifier(3), ElementKindObj = new CElementKind { ElementType = kindType, Shortcut = dictionary } };
            // The event is static, so the handler is removed in finally to keep it from cancelling
            // deletions in other tests.
            FElements.ElementChanging += service.FElements_ElementChanging;
            try
            {
                IResult result = FElements.DeleteElement(element);

                // A refusal shows as exactly one OperationCanceledException error on the result,
                // with its message in the short text.
                Assert.Equal(refused ? 1 : 0, result.GetErrors(true, typeof(OperationCanceledException)).Length);
                if (refused)
                {
                    Assert.True(result.Error);
                    Assert.Contains("Magazyn walut jest niedozwolone", result.ToStringShort());
                }
            }
            finally
            {
                FElements.ElementChanging -= service.FElements_ElementChanging;
            }
        }

        /// <summary>
        /// Each row replaces the identifier once and checks whether the loaded ObjectData and
        /// IsCompleted survive.
        /// </summary>
        [Theory]
        [InlineData(7, true, true)]   // the same object, now also with its integer key
        [InlineData(0, true, true)]   // an equal identifier of another instance
        [InlineData(0, false, false)] // another object
        public void OnDemandDataIsKeptWhileItsIdentifierStaysEqual(int intId, bool sameGuid, bool kept)
        {
            var guid = Guid.NewGuid();
            var data = new ObjectDataOnDemand<string>(new CIdentifier(guid), false) { ObjectData = "read" };
            var newGuid = sameGuid ? guid : Guid.NewGuid();

            // In these rows keeping depends on the Guid: the same Guid keeps the data whatever the
            // integer key, a new Guid clears it.
            data.Id = new CIdentifier(intId, newGuid);

            Assert.Equal(kept ? "read" : null, data.ObjectData);
            Assert.Equal(kept, data.IsCompleted);
            // The stored identifier is the new one either way, so its integer key is updated even
            // when the data is kept.
            Assert.Equal(new CIdentifier(intId, newGuid), data.Id);
            Assert.Equal(intId, data.Id.IntId);
        }
    }
}
