/*
 * Drives the form controller base through TryInvoke: the controller builds its view, the view is
 * shown, and the string result comes back through the out parameter, whether the controller closes
 * with it or the view sets its own Result. It also checks that a SelectableController keeps a
 * controller assigned before its first read, and that the toolbar helper puts common buttons in
 * place of their placeholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Xunit;

public class MvcTests
{
    /// <summary>
    /// A view with one docked text box and no layout work: resizing doesn't relayout and
    /// OnLayoutControls does nothing.
    /// </summary>
    class NameView : FormViewBase
    {
        public readonly MetroTextBox Name = new MetroTextBox { Dock = DockStyle.Top };
        public Color ShownBackColor;
        public NameView(ViewContext context) : base(context) { }
        protected override bool LayoutControlOnResize => false;
        protected override void OnCreateControls(ViewContext context) => Controls.Add(Name);
        protected override void OnLayoutControls(Rectangle targetBounds) { }
    }

    // Closes itself with the name typed once its view is on screen, as a controller does on OK.
    class NameController : FormControllerBase<NameView>
    {
        public Color ShownBackColor;
        protected override bool TryCreateView(ViewContext context, out NameView result)
        {
            var view = result = new NameView(context);
            // BeginInvoke posts the work to the view's message queue, so it runs after the Shown
            // handler returns, with the view on screen; the back colour is read there, then Close
            // hands the text and OK back to TryInvoke.
            view.Shown += (s, e) => view.BeginInvoke((Action)(() =>
            {
                ShownBackColor = view.BackColor;
                view.Name.Text = "Smith";
                Close(view.Name.Text, DialogResult.OK);
            }));
            return true;
        }
        /// <summary>
        /// Returning false from these three hooks gives the view no header, status strip items or
        /// toolbar items.
        /// </summary>
        protected override bool TryCreateHeader(ViewContext context, out Control result) { result = null; return false; }
        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result) { result = null; return false; }
        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result) { result = null; return false; }
    }

    [Fact]
    public void FormControllerShowsThemedViewAndReturnsItsResult()
    {
        var controller = new NameController();
        Exception error;
        string result;
        Assert.True(controller.TryInvoke(new ViewContext(), new object[0], out error, out result), error?.ToString());
        Assert.Equal("Smith", result);
        // ShownBackColor was captured while the view was shown, so this checks the colour the
        // themed view had on screen.
        Assert.Equal(Color.White.ToArgb(), controller.ShownBackColor.ToArgb());
    }

    // Sets its own result once on screen, as a view's OK button does, without the controller's Close.
    class SelfClosingController : FormControllerBase<NameView>
    {
        protected override bool TryCreateView(ViewContext context, out NameView result)
        {
            var view = result = new NameView(context);
            // Only Result is set; the controller's Close is never called, yet TryInvoke must still
            // end and return Jones.
            view.Shown += (s, e) => view.BeginInvoke((Action)(() => view.Result = "Jones"));
            return true;
        }
        protected override bool TryCreateHeader(ViewContext context, out Control result) { result = null; return false; }
        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result) { result = null; return false; }
        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result) { result = null; return false; }
    }

    [Fact]
    public void FormViewClosedWithItsOwnResultReturnsIt()
    {
        var controller = new SelfClosingController();
        Exception error;
        string result;
        Assert.True(controller.TryInvoke(new ViewContext(), new object[0], out error, out result), error?.ToString());
        Assert.Equal("Jones", result);
    }

    class Child : NestedController { }

    class Holder : SelectableController
    {
        /// <summary>
        /// The initial controller is a new Child, distinct from the one the test assigns, so
        /// reading back tells whether the assignment survived.
        /// </summary>
        protected override INestedController GetInitiallySelectedController() => new Child();
    }

    [Fact]
    public void SelectedControllerAssignedBeforeFirstReadIsKept()
    {
        using (var holder = new Holder())
        {
            var assigned = new Child();
            holder.SelectedController = assigned;
            Assert.Same(assigned, holder.SelectedController);
        }
    }

    /// <summary>
    /// A minimal nested controller with no owner and a default state, offering a single Print
    /// button as its common toolbar item.
    /// </summary>
    class CommonToolBarOwner : INestedController, ICommonToolBarController
    {
        public IController Owner => null;
        public ControllerStates ControllerState => default(ControllerStates);
        void IChildOf<IController>.SetParent(IController parent) { }
        public void Dispose() { }
        public bool TryGetOrCreateCommonToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            result = new IVisualToolItem[] { new ButtonVisualToolItem { Text = "Print", ToolTipText = "Print" } };
            return true;
        }
    }

    [Fact]
    public void CommonButtonIsNotMergedIntoAnUnrelatedButton()
    {
        var context = new ViewContext();
        var items = new List<IVisualToolItem>
        {
            new ButtonVisualToolItem { Text = "Save", ToolTipText = "Save" },
            ToolBarControllerHelper.CreateCommonPlaceholderVisualToolItem(context)
        };
        // After inclusion the placeholder's spot holds the Print button, so the list reads Save,
        // Print, with Save still its own item.
        ToolBarControllerHelper.IncludeCommonToolBarItems(context, new CommonToolBarOwner(), items);
        Assert.Equal(new[] { "Save", "Print" }, items.Select(x => x.Text));
    }
}
