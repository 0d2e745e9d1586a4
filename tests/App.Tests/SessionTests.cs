using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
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
                var login = ((ISelectableController)app).SelectedController;
                var session = SessionFixture.SignIn(app);
                IEnumerable<IVisualToolItem> items;
                Assert.True(((IToolBarController)session.SelectedController).TryGetOrCreateToolBarItems(ViewContext.Empty, out items));
                var errors = new List<Exception>();
                EventHandler<ExceptionHandlerEventArgs> onError = (s, e) => errors.Add(e.Error);
                ExceptionHandler.ErrorOccurred += onError;

                Assert.True(session.CanClose);
                session.Close();
                ExceptionHandler.ErrorOccurred -= onError;
                Assert.Empty(errors);
                Assert.IsAssignableFrom<IAuthenticator>(((ISelectableController)app).SelectedController);
                Assert.NotSame(login, ((ISelectableController)app).SelectedController);
            }
        }

        /// <summary>A ticket opened by New Ticket and closed returns the session to a new, live summary list.</summary>
        [Fact]
        public void ClosedTicketReturnsToTheSummaryList()
        {
            using (var app = new digiTICKETApp())
            {
                var session = SessionFixture.SignIn(app);
                var list = session.SelectedController;
                session.ModuleManagers.Single().CreateNewCommand.Execute(null);
                for (var i = 0; i < 100 && session.SelectedController == list; i++) Thread.Sleep(50);
                Assert.IsAssignableFrom<IModule>(session.SelectedController).Close();
                var shown = Assert.IsAssignableFrom<ISummaryItems>(session.SelectedController);
                Assert.NotSame(list, shown);
                Assert.Same(session, shown.Owner);
                IEnumerable<IVisualToolItem> items;
                Assert.True(shown.TryGetOrCreateToolBarItems(ViewContext.Empty, out items));
            }
        }
    }
}
