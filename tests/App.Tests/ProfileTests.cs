/*
 * Opens the officer's profile page in the shared session, draws one stroke on its signature pad,
 * and checks that the signature reached the local store. It then uses the page's single tool bar
 * item to leave the page. The profile controller is cloned from the session's extensions and made
 * the selected controller before its view is built. The stroke goes through the pad's non-public
 * mouse handlers by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Profiles.Controllers;
using Vellalor.digiTICKET.Modules.Profiles.Views;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Xunit;

namespace App.Tests
{
    [Collection("session")]
    public class ProfileTests
    {
        private readonly SessionFixture _Fixture;

        public ProfileTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void ProfileShowsTheOfficerAndSavesTheSignatureDrawn()
        {
            var session = _Fixture.Session;
            var profile = (Profile)session.Extensions.Clone<IModulesSession, IProfile>();
            session.SelectedController = profile;
            // Turned off so that building the view does not install a forms synchronization
            // context on the test thread, which runs no message loop.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            ProfileView view;
            Assert.True(profile.TryGetOrCreateView(ViewContext.Empty, out view));
            Assert.Equal(session.CurrentUser.FullName, view.CurrentUserName);

            // a stroke on the signature pad, as the officer's pen makes it
            var pad = view.Controls.Cast<Control>().SelectMany(x => x.Controls.Cast<Control>()).OfType<SignatureCaptureControl>().Single();
            // Down at x=2, then move and up at x=20, all at y=5, with the left button: a
            // horizontal stroke 18 pixels long.
            foreach (var name in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                typeof(SignatureCaptureControl).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, name == "OnMouseDown" ? 2 : 20, 5, 0) });

            // The signature is read back by OfficerId from the local store; this test makes no
            // save call of its own.
            var saved = LocalDataAccess.Select(new[] { new Officer { OfficerId = session.CurrentUser.OfficerId } }).Single();
            Assert.NotEmpty(saved.Signature.Value);
            view.Dispose();

            // the page's one tool, Back, returns the session to a summary list
            IEnumerable<IVisualToolItem> items;
            Assert.True(profile.TryGetOrCreateToolBarItems(ViewContext.Empty, out items));
            ((CommandingVisualToolItem)items.Single()).Command.Execute(null);
            Assert.IsAssignableFrom<ISummaryItems>(session.SelectedController);
        }
    }
}
