/*
 * Shows each object in HardwareStores as a HardwareStoreView titled with the object's type name
 * and listing its items, one view per store. Setting HardwareStores after the controls have first
 * been created throws the old views away and builds new ones from the saved ViewContext. Before
 * that, the value simply waits for OnCreateControls. On layout the views split the page's height
 * equally, from top to bottom.
 */
namespace Vellalor.digiTICKET.Modules.Support.Views
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.Views;

    /// <summary>
    /// The "Devices" support page: one <see cref="HardwareStoreView"/> per hardware store, listing
    /// the store's devices, stacked top to bottom.
    /// </summary>
    public class HardwareStoreSupportPageView : ControlViewBase
    {
        private readonly List<HardwareStoreView> _StoreViews = new List<HardwareStoreView>();
        private IEnumerable _HardwareStores;
        /// <summary>
        /// Null until OnCreateControls runs; the HardwareStores setter uses it to tell whether
        /// views already exist.
        /// </summary>
        private ViewContext _Context;

        public HardwareStoreSupportPageView(ViewContext context)
            : base(context)
        {
        }

        public IEnumerable HardwareStores
        {
            get { return _HardwareStores; }
            set
            {
                _HardwareStores = value;
                // Views are rebuilt only once controls have been created; earlier, the first
                // OnCreateControls picks up the value.
                if (_Context != null)
                {
                    OnDestroyControls();
                    OnCreateControls(_Context);
                }
            }
        }

        protected override bool LayoutControlOnResize
        {
            get { return true; }
        }

        protected override void OnCreateControls(ViewContext context)
        {
            _Context = context;
            if (_HardwareStores == null)
                return;
            foreach (var store in _HardwareStores)
            {
                // The item source is the store cast to IEnumerable, which is null for a store that
                // is not enumerable.
                var view = new HardwareStoreView(context)
                {
                    Title = store.GetType().Name,
                    ItemProvider = new HardwareDeviceItemProvider(),
                    ItemsSource = store as IEnumerable
                };
                _StoreViews.Add(view);
                Controls.Add(view);
            }
        }

        protected override void OnDestroyControls()
        {
            // Each view is removed from Controls and disposed, so a rebuild leaves no stale views
            // behind.
            foreach (var view in _StoreViews)
            {
                Controls.Remove(view);
                view.Dispose();
            }
            _StoreViews.Clear();
        }

        protected override void OnLayoutControls(Rectangle targetBounds)
        {
            var top = targetBounds.Top;
            // With no stores the loop body never runs, so the division by the count is never
            // reached.
            foreach (var view in _StoreViews)
            {
                // the support window has a fixed size: the stores share the page's height
                view.Bounds = new Rectangle(targetBounds.Left, top, targetBounds.Width, targetBounds.Height / _StoreViews.Count);
                // Advances by the height just set. For example, 301 pixels over 3 stores gives
                // each view 100, with 1 pixel left over at the bottom.
                top += view.Height;
            }
        }
    }
}
