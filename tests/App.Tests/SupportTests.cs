/*
 * Exercises the support window and the summary list's View Returns command. The first test pairs
 * the RW420 printer and builds the support view from the shared app's extensions. It then inspects
 * the single Devices tab: every control must fit inside the stores panel, and each store's list
 * box names the paired device types. The second test signs in on a separate app and runs View
 * Returns. It waits for the data provider controller, then checks that its view builds without
 * reported errors and holds a PropertyGrid.
 */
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
using Stubs.Rw420Printer;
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
            // Set for each test instance so views built here do not make the test thread a forms
            // UI thread.
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        private static IEnumerable<Control> All(Control control)
        {
            // Yields the control itself and then, depth first, every descendant, so group boxes
            // nested at any level are found.
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        [Fact]
        public void SupportShowsEachStoreOnTheDevicesPage()
        {
            PairedPrinterProvider.Paired = PairedPrinterProvider.Rw420;
            FormViewBase view;
            Assert.True(_Fixture.App.Extensions.Find<SupportController>().TryGetOrCreateView(ViewContext.Empty, out view));
            var page = view.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Single();
            Assert.Equal("Devices", page.Text);
            Assert.Contains("PrinterStore", All(page).OfType<GroupBox>().Select(x => x.Text));
            // the support window has a fixed size: every store fits on the page, the paired devices listed by type name
            var stores = page.Controls[0];
            // Each child's Bottom must lie between 1 and the panel's client height. For example, a
            // panel 300 high accepts a bottom edge at 300 but not at 301, so nothing extends past
            // the fixed-size page.
            Assert.All(stores.Controls.Cast<Control>(), x => Assert.InRange(x.Bottom, 1, stores.ClientSize.Height));
            // Maps each group box caption to the items of the single list box inside it;
            // ToDictionary throws if two boxes share a caption.
            var lists = All(page).OfType<GroupBox>().ToDictionary(x => x.Text, x => x.Controls.OfType<ListBox>().Single().Items.Cast<object>());
            Assert.Equal(new object[] { "PairedRw420" }, lists["PrinterStore"]);
            Assert.Equal(new object[] { "Rw420Scanner" }, lists["ScannerStore"]);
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
                // View Returns finishes asynchronously, so this polls every 50 ms, up to 100 times
                // (about five seconds), until the selected controller's type name is
                // ModuleDataProvider.
                for (var i = 0; i < 100 && session.SelectedController.GetType().Name != "ModuleDataProvider"; i++) Thread.Sleep(50);
                Control view;
                Assert.True(((IVisualController)session.SelectedController).TryGetOrCreateView(ViewContext.Empty, out view));
                // Forces creation of the control handles so that errors raised while building the
                // controls reach errs before it is checked.
                view.CreateControl();
                Assert.Empty(errs.Select(x => x.ToString()));
                Assert.Single(All(view).OfType<PropertyGrid>());
            }
        }
    }
}
