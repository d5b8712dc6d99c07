using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.Start.Documents;
using PrilaDex.Tools;
using PrilaDex.UI;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The documents start's set-up: the navigation groups and home page elements it registers, shown by the window.</summary>
    public class DocumentsStartTests
    {
        [Fact]
        public void SetUpRegistersTheNavigationGroupsAndHomePageElementsThatTheWindowShows()
        {
            {
                DocumentsMainWindow window = DocumentsStartedOnce.Window;
                IResult result = DocumentsStartedOnce.Result;

                // No SQL Server here: the company log-on fails, and the navigation stops at the contractors' group,
                // whose predefined filters need the database; the home page and documents groups stand before it.
                Assert.Contains(result.Subresults, r => r.Name == "FCompany.JoinCompany" && r.Error);
                Assert.Contains(result.Subresults, r => r.Name == "ApplicationUIManager.InitializeNavigation" && r.Error);
                Assert.Equal(new[]
                {
                    new Guid("e83157fe-e6d4-4a6e-ac8d-fa2d133803d2"), // home page
                    new Guid("264ac84a-2a09-4454-9862-133fd4699390"), // documents
                }, UIManager.NavigationGroups.Select(g => g.Identifier));
                Assert.Equal(UIManager.NavigationGroups.Select(g => g.Name ?? string.Empty), window.GroupNames);
                Assert.Equal("Strona główna", window.GroupNames.First());
                Assert.Same(UIManager.NavigationGroups.First(), window.ShownGroup);

                Assert.Equal(new[] { "SalesDocHomePageElement", "PurchaseDocHomePageElement", "UnknownDocHomePageElement",
                    "SignHomePageElement", "StampHomePageElement", "AgreementHomePageElement" }, HomePageService.Elements.Select(e => e.GetType().Name));
                Assert.IsType<DocumentsProApplicationLinePlugin>(ApplicationLineResourcesManager.GetPlugin(ApplicationFuncionality.Undefined));
            }
        }
    }
}
