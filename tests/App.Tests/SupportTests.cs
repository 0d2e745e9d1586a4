using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Support.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Xunit;

namespace App.Tests
{
    /// <summary>The support window the version button opens (Ctrl+Alt+click), and the summary list's View Returns.</summary>
    [Collection("session")]
    public class SupportTests
    {
        private readonly SessionFixture _Fixture;

        public SupportTests(SessionFixture fixture)
        {
            _Fixture = fixture;
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        private static IEnumerable<Control> All(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        [Fact]
        public void SupportShowsEachStoreOnTheDevicesPage()
        {
            FormViewBase view;
            Assert.True(_Fixture.App.Extensions.Find<SupportController>().TryGetOrCreateView(ViewContext.Empty, out view));
            var page = view.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Single();
            Assert.Equal("Devices", page.Text);
            Assert.Contains("PrinterStore", All(page).OfType<GroupBox>().Select(x => x.Text));
            view.Dispose();
        }

        [Fact]
        public void ViewReturnsOpensTheDataProviderWithItsPropertyGrid()
        {
            // a session of its own: the shared one's summary list may have moved on
            using (var app = new digiTICKETApp())
            {
                var session = SessionFixture.SignIn(app);
                var errs = new List<Exception>();
                ExceptionHandler.ErrorOccurred += (s, e) => errs.Add(e.Error);
                var item = session.Extensions.OfType<SummaryItems>().Single().Extensions.OfType<ViewResultsExtensionToolBarItem>().Single();
                item.ViewReturnsCommand.Execute(null);
                for (var i = 0; i < 100 && session.SelectedController.GetType().Name != "ModuleDataProvider"; i++) Thread.Sleep(50);
                Control view;
                Assert.True(((IVisualController)session.SelectedController).TryGetOrCreateView(ViewContext.Empty, out view));
                view.CreateControl();
                Assert.Empty(errs.Select(x => x.ToString()));
                Assert.Single(All(view).OfType<PropertyGrid>());
            }
        }
    }
}
