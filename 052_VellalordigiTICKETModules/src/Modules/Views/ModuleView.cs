/*
 * A module view that fills itself with a WinForms TabControl inside a docked panel. It exposes the
 * tab control's item provider, items source and selected item through adapters attached to that
 * control. OnCreateControls builds the tab control, attaches the three adapters and sizes the
 * view. OnDestroyControls detaches and disposes them and clears the fields. The public members
 * read those fields after EnsureNotDisposed, so they depend on OnCreateControls having run.
 */
#pragma warning disable 1591
namespace Vellalor.digiTICKET.Modules.Modules.Views {
    using Controls;
    using Controls.Extensible.Adapters;
    using Controls.Mvc.App.Views;
    using Controls.Mvc.Controllers;
    using Controls.Mvc.Views;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Utilities;
    using Utilities.Adapters;
    using Utilities.Events;
    using Utilities.Providers;

    public class ModuleView : ControlViewBase {
        private IItemProviderAdapter<TabPage> _ItemProviderAdapter;
        private IItemsSourceAdapter _ItemsSourceAdapter;
        private ISelectedItemAdapter _SelectedItemAdapter;
        private Panel _TabContainer;
        private TabControl _TabControl;

        /// <summary>
        /// Adding a handler needs a live adapter, but removal is tolerated after OnDestroyControls
        /// has cleared it, so a late unsubscribe does nothing.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged {
            add {
                this.EnsureNotDisposed();
                _SelectedItemAdapter.SelectedItemChanged += value;
            }
            remove {
                if (null != _SelectedItemAdapter) {
                    _SelectedItemAdapter.SelectedItemChanged -= value;
                }
            }
        }

        public IAssociatedItemProvider<TabPage> ItemProvider
        {
            get
            {
                this.EnsureNotDisposed();

                return _ItemProviderAdapter.ItemProvider;
            }
            set
            {
                this.EnsureNotDisposed();

                _ItemProviderAdapter.ItemProvider = value;
            }
        }

        public IEnumerable ItemsSource
        {
            get
            {
                this.EnsureNotDisposed();

                return _ItemsSourceAdapter.ItemsSource;
            }
            set
            {
                this.EnsureNotDisposed();

                _ItemsSourceAdapter.ItemsSource = value;
            }
        }

        /// <summary>
        /// Layout is not redone on resize: OnLayoutControls below is empty, and the docked panel
        /// and tab control follow the view's size.
        /// </summary>
        protected override bool LayoutControlOnResize => false;

        public object SelectedItem
        {
            get
            {
                this.EnsureNotDisposed();

                return _SelectedItemAdapter.SelectedItem;
            }
            set
            {
                this.EnsureNotDisposed();

                _SelectedItemAdapter.SelectedItem = value;
            }
        }

        public ModuleView(ViewContext context) : base(context) {
        }

        protected override void OnCreateControls(ViewContext context) {
            Margin = new Padding(0);
            AutoSize = false;

            // Docked to fill the panel, which in turn fills the view.
            _TabControl = ComponentProvider.Default.CreateComponent<TabControl>().SetDock(DockStyle.Fill);
            // Each adapter is registered on the tab control and is removed from it again in
            // OnDestroyControls.
            _ItemProviderAdapter = TabControlItemProviderAdapter.AddItemProviderAdapter(_TabControl);
            _ItemsSourceAdapter = TabControlItemsSourceAdapter.AddItemsSourceAdapter(_TabControl);
            _SelectedItemAdapter = TabControlSelectedItemAdapter.AddSelectedItemAdapter(_TabControl);

            _TabContainer = new Panel {
                TabIndex = 5,
                Dock = DockStyle.Fill
            };
            _TabContainer.Controls.Add(_TabControl);
            Controls.Add(_TabContainer);

            var view = context.Owner as AppView;
            if (null != view) {
                var size = view.SelectedViewSize;
                // Margin was just set to zero, so a selected view size of 800 by 600 gives a view
                // of exactly 800 by 600.
                Size = new Size(size.Width - Margin.Horizontal, size.Height - Margin.Vertical);
            } else {
                // Fixed size used when the owner is not an AppView.
                Size = new Size(642, 181);
            }
        }

        protected override void OnDestroyControls() {
            // Exchange clears the field before disposal, so a repeated destroy sees null and does
            // nothing. The using block disposes the tab control only after its adapters have been
            // removed.
            using (var tabControl = Interlocked.Exchange(ref _TabControl, null)) {
                if (null != tabControl) {
                    TabControlItemProviderAdapter.RemoveItemProviderAdapter(tabControl);
                    TabControlItemsSourceAdapter.RemoveItemsSourceAdapter(tabControl);
                    TabControlSelectedItemAdapter.RemoveSelectedItemAdapter(tabControl);
                }
            }

            // Disposes each adapter and the panel if it is still set, clearing the field in the
            // same step.
            using (Interlocked.Exchange(ref _ItemProviderAdapter, null)) {
            }

            using (Interlocked.Exchange(ref _ItemsSourceAdapter, null)) {
            }

            using (Interlocked.Exchange(ref _SelectedItemAdapter, null)) {
            }

            using (Interlocked.Exchange(ref _TabContainer, null)) {
            }
        }

        protected override void OnLayoutControls(Rectangle targetBounds) {
        }
    }
}
