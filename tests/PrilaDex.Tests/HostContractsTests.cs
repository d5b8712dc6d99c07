/*
 * Runs concrete classes through host contract interfaces. AdministrationStateManager is driven
 * only through IAdministrationStateManager. ProvinceRepository reads from a hand-written
 * ICmnDictionaryRepository that records the element kind and working context it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Application;
using PrilaDex.Forte.Dictionaries.Interfaces.Dto;
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;
using PrilaDex.Handel.Dal.Repositories;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The parts' classes run through the host contracts (Administration.Interfaces, Common.Application, Forte.Dictionaries).</summary>
    public class HostContractsTests
    {
        [Fact]
        public void AdministrationStateManager_RelaysLaunchFlowToHostThroughContract()
        {
            IAdministrationStateManager manager = new AdministrationStateManager();
            // With no handlers subscribed, both login requests come back refused: false, and a
            // result whose Result is false.
            Assert.False(manager.FireLoginToApplicationRequested(this, new LoginRequiredEventArgs()));
            Assert.False(manager.FireLoginToCmnRequested(this, new LoginToCmnRequiredEventArgs(null)).Result);

            LoginRequiredEventArgs seen = null;
            int shown = 0;
            manager.LoginToApplicationRequested += (s, e) => { seen = e; return true; };
            // The handler echoes the user name, so the assertions prove that the event arguments
            // reach it and that its result is returned unchanged.
            manager.LoginToCmnRequested += (s, e) => new LoginToCmnResult { Result = true, UserName = e.UserName };
            manager.ShowMainFrame += (s, e) => shown++;

            var args = new LoginRequiredEventArgs { Server = "srv", Database = "db" };
            Assert.True(manager.FireLoginToApplicationRequested(this, args));
            Assert.Same(args, seen);
            var cmn = manager.FireLoginToCmnRequested(this, new LoginToCmnRequiredEventArgs(null) { UserName = "admin" });
            Assert.True(cmn.Result);
            Assert.Equal("admin", cmn.UserName);
            manager.FireShowMainFrame(this, EventArgs.Empty);
            Assert.Equal(1, shown);
        }

        /// <summary>
        /// Keeps the last kind and context it was asked with, so the test can inspect the context
        /// after the repository has finished with it.
        /// </summary>
        class Dictionary : ICmnDictionaryRepository
        {
            public Guid Kind; public WorkingContext Context;
            public IEnumerable<CmnDictionaryElement> GetElements(Guid elementKindGuid, WorkingContext context)
            {
                Kind = elementKindGuid; Context = context;
                return new[]
                {
                    new CmnDictionaryElement { Id = 1, Name = "mazowieckie", Shortcut = "MZ", IsActive = true },
                    new CmnDictionaryElement { Id = 2, Name = "opolskie", Shortcut = "OP" },
                };
            }
            public IEnumerable<CmnDictionaryElement> GetInactiveElements(Guid elementKindGuid, WorkingContext context) => Enumerable.Empty<CmnDictionaryElement>();
        }

        [Fact]
        public void ProvinceRepository_ReadsDictionaryInItsOwnWorkingContextAndDisposesIt()
        {
            var dictionary = new Dictionary();
            // Asks for id 2, which is "opolskie" in the fixed list.
            var province = new ProvinceRepository(dictionary).GetById(2);

            Assert.Equal("opolskie", province.Name);
            Assert.Equal("OP", province.Shortcut);
            // Element 2 never sets IsActive, so the province keeps the default false.
            Assert.False(province.IsActive);
            Assert.Equal(PrilaDex.Handel.Interfaces.Consts.ElementKinds.ProvincesDictionaryGuid, dictionary.Kind);
            // Resolve on the recorded context throws ObjectDisposedException, which shows the
            // repository disposed the context it created.
            Assert.Throws<ObjectDisposedException>(() => dictionary.Context.Resolve(() => new object()));
            // Id 3 is not in the dictionary, so GetById returns null.
            Assert.Null(new ProvinceRepository(dictionary).GetById(3));
        }
    }
}
