/*
 * Shows one page's input elements in a control with AutoScroll turned on. Assigning Page replaces
 * all child controls. For each element, in the order the page enumerates them, it adds the
 * element's header (if it has one) and then the view the element gets or creates with the context
 * kept from construction. The create, destroy and layout hooks are empty and resize layout is off,
 * so this class never positions a child.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    /// <summary>
    /// The view of one page: each input element's view and header, placed at the element's bounds.
    /// </summary>
    public class PageView : ControlViewBase
    {
        private readonly ViewContext _Context;
        private Page _Page;

        public PageView(ViewContext context)
            : base(context)
        {
            _Context = context;
        }

        public Page Page
        {
            get { return _Page; }
            set
            {
                _Page = value;
                // Clearing first makes a new assignment replace the old page's controls instead of
                // adding to them; null leaves the view empty.
                Controls.Clear();
                if (value == null)
                    return;
                AutoScroll = true;
                foreach (var element in value)
                {
                    Control view;
                    // An element that yields no view stops the assignment part-way, and the
                    // controls added so far stay in place.
                    if (!element.TryGetOrCreateView(_Context, out view))
                        throw new InvalidOperationException();
                    if (element.Header != null) Controls.Add(element.Header);
                    Controls.Add(view);
                }
            }
        }

        protected override bool LayoutControlOnResize
        {
            get { return false; }
        }

        protected override void OnCreateControls(ViewContext context)
        {
        }

        protected override void OnDestroyControls()
        {
        }

        protected override void OnLayoutControls(Rectangle targetBounds)
        {
        }
    }
}
