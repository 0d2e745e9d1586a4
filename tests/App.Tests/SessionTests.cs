/*
 * Covers leaving a session: logging out through Close, and completing a ticket through the
 * module's Complete tool. The logout test signs in on its own app and builds the tool bar first,
 * so Close has to tear it down. It listens on ExceptionHandler.ErrorOccurred for the length of
 * Close. The complete test reuses TicketTests.WithNewTicket and checks that Complete is enabled on
 * the last page and disabled on the first. It then verifies both the stored incident's ModuleState
 * and the refreshed summary list entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Xunit;

namespace App.Tests
{
    /// <summary>The session's Logout (its Close) returns the app to a new login, its tool bar (as the window shows it) torn down without error.</summary>
    [Collection("session")]
    public class SessionTests
    {
        [Fact]
        public void LogoutReturnsToTheLogin()
        {
            using (var app = new digiTICKETApp())
            {
                // Kept so the final assertion can show that logout selects a new login controller
                // instead of this one.
                var login = ((ISelectableController)app).SelectedController;
                var session = SessionFixture.SignIn(app);
                IEnumerable<IVisualToolItem> items;
                Assert.True(((IToolBarController)session.SelectedController).TryGetOrCreateToolBarItems(ViewContext.Empty, out items));
                var errors = new List<Exception>();
                EventHandler<ExceptionHandlerEventArgs> onError = (s, e) => errors.Add(e.Error);
                // Subscribed just around Close and removed right after, so only errors raised
                // while closing are collected.
                ExceptionHandler.ErrorOccurred += onError;

                Assert.True(session.CanClose);
                session.Close();
                ExceptionHandler.ErrorOccurred -= onError;
                Assert.Empty(errors);
                Assert.IsAssignableFrom<IAuthenticator>(((ISelectableController)app).SelectedController);
                Assert.NotSame(login, ((ISelectableController)app).SelectedController);
            }
        }

        /// <summary>The module's Complete tool, offered on the comments page, writes the ticket with the Complete state and returns the session to a new, live summary list that lists it.</summary>
        [Fact]
        public void CompletedTicketIsWrittenCompleteAndReturnsToTheSummaryList()
        {
            TicketTests.WithNewTicket("DONE", module =>
            {
                var session = (IModulesSession)module.Owner;
                IEnumerable<IVisualToolItem> items;
                Assert.True(((IToolBarController)module).TryGetOrCreateToolBarItems(ViewContext.Empty, out items));
                var complete = items.OfType<CommandingVisualToolItem>().Single(x => x.ToolTipText == "Complete").Command;
                Assert.True(complete.CanExecute(null));
                // WithNewTicket leaves the module on its last page; moving to the first page shows
                // that CanExecute follows the selected page, and moving back re-enables the
                // command.
                module.SelectedPage = module.Pages.First();
                Assert.False(complete.CanExecute(null));
                module.SelectedPage = module.Pages.Last();
                // Captured before Execute, since afterwards the session shows the summary list
                // instead of this module.
                var key = module.DataObject.IncidentKey;
                complete.Execute(null);

                var shown = Assert.IsAssignableFrom<ISummaryItems>(session.SelectedController);
                Assert.Same(session, shown.Owner);
                Assert.True(shown.TryGetOrCreateToolBarItems(ViewContext.Empty, out items));
                var stored = LocalDataAccess.Select(new[] { new Incident { IncidentKey = key } }).Single();
                // ModuleState is nullable; GetValueOrDefault gives 0, meaning no flags, when it is
                // missing, and that would fail the Complete check.
                Assert.True(((ModuleStates)stored.ModuleState.GetValueOrDefault()).HasFlag(ModuleStates.Complete));
                // The session's single manager must list the same key with the Complete flag,
                // which shows the summary list was rebuilt after completion.
                Assert.Contains(session.ModuleManagers.Single().Summaries, x => Equals(x.PrimaryKeyValue, key) && x.ModuleStates.HasFlag(ModuleStates.Complete));
            });
        }
    }
}
