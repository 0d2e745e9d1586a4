/*
 * Shows a titled group box holding a non-selectable list box of devices, whose contents come
 * through two list box adapters. OnCreateControls builds the controls and adapters, and
 * OnDestroyControls detaches and disposes them. While the controls are absent, ItemProvider,
 * ItemsSource and Title read as null or empty and ignore writes. Title is marshalled to the
 * control's thread with Invoke when called from another thread.
 */
namespace Vellalor.digiTICKET.Modules.Support.Views
{
    #region Imports

    using System;
    using System.Collections;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls;
    using Vellalor.digiTICKET.Controls.Extensible.Adapters;
    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.Views;
    using Vellalor.digiTICKET.Utilities.Adapters;
    using Vellalor.digiTICKET.Utilities.Providers;

    #endregion

    public class HardwareStoreView : ControlViewBase
    {
        private ListBox _DeviceListBox;
        /// <summary>
        /// The adapters exist only between OnCreateControls and OnDestroyControls, and the public
        /// properties forward to them.
        /// </summary>
        private IItemProviderAdapter _ItemProviderAdapter;
        private IItemsSourceAdapter _ItemsSourceAdapter;
        private GroupBox _StoreGroupBox;

        public HardwareStoreView(ViewContext context)
            : base(context)
        {
        }

        public IAssociatedItemProvider ItemProvider
        {
            get { return _ItemProviderAdapter == null ? null : _ItemProviderAdapter.ItemProvider; }
            set
            {
                // Before creation or after destruction the value is dropped rather than stored, so
                // it must be set again once the controls exist.
                if (_ItemProviderAdapter == null)
                {
                    return;
                }
                _ItemProviderAdapter.ItemProvider = value;
            }
        }

        public IEnumerable ItemsSource
        {
            get { return _ItemsSourceAdapter == null ? null : _ItemsSourceAdapter.ItemsSource; }
            set
            {
                if (_ItemsSourceAdapter == null)
                {
                    return;
                }
                _ItemsSourceAdapter.ItemsSource = value;
            }
        }

        /// <summary>
        /// Resize layout is off because both controls dock to fill, which is also why
        /// OnLayoutControls does nothing.
        /// </summary>
        protected override bool LayoutControlOnResize
        {
            get { return false; }
        }

        public string Title
        {
            get
            {
                // Off the UI thread the getter re-runs itself through Invoke, so the group box
                // text is read on its owning thread.
                return _StoreGroupBox == null
                           ? string.Empty
                           : InvokeRequired
                                 ? (string)Invoke(new Func<string>(() => Title))
                                 : _StoreGroupBox.Text;
            }
            set
            {
                if (_StoreGroupBox == null)
                {
                    return;
                }
                if (InvokeRequired)
                {
                    Invoke(new Action(() => _StoreGroupBox.Text = value));
                }
                else
                {
                    _StoreGroupBox.Text = value;
                }
            }
        }

        protected override void OnCreateControls(ViewContext context)
        {
            Name = "HardwareStoreControl";

            _StoreGroupBox = ComponentProvider.Default.CreateComponent<GroupBox>();
            _StoreGroupBox.Anchor = AnchorStyles.None;
            _StoreGroupBox.BackColor = Color.Transparent;
            _StoreGroupBox.TabIndex = 0;
            _StoreGroupBox.TabStop = false;
            // Placeholder caption, shown until Title is set.
            _StoreGroupBox.Text = "Store Name";
            _StoreGroupBox.Padding = new Padding(5);
            _StoreGroupBox.Dock = DockStyle.Fill;

            _DeviceListBox = ComponentProvider.Default.CreateComponent<ListBox>();
            _DeviceListBox.Anchor = AnchorStyles.None;
            _DeviceListBox.BorderStyle = BorderStyle.FixedSingle;
            // Windows gives a list box the window colour; Mono would take the group box's
            // transparent one, under which it paints none of its items.
            _DeviceListBox.BackColor = SystemColors.Window;
            _DeviceListBox.FormattingEnabled = true;
            _DeviceListBox.IntegralHeight = false;
            // SelectionMode.None makes the list display-only.
            _DeviceListBox.SelectionMode = SelectionMode.None;
            _DeviceListBox.TabIndex = 0;
            _DeviceListBox.Dock = DockStyle.Fill;

            // The returned adapters are kept so the public properties can forward to them and
            // OnDestroyControls can detach and dispose them.
            _ItemsSourceAdapter = ListBoxItemsSourceAdapter.AddItemsSourceAdapter(_DeviceListBox);
            _ItemProviderAdapter = ListBoxItemProviderAdapter.AddItemProviderAdapter(_DeviceListBox);

            _StoreGroupBox.Controls.Add(_DeviceListBox);
            Controls.Add(_StoreGroupBox);
        }

        protected override void OnDestroyControls()
        {
            // Exchange clears each field before teardown, so the properties see null and become
            // no-ops; the list box is detached from both adapters and then disposed when the using
            // block ends.
            using (var deviceListBox = Interlocked.Exchange(ref _DeviceListBox, null))
            {
                if (deviceListBox != null)
                {
                    ListBoxItemsSourceAdapter.RemoveItemsSourceAdapter(deviceListBox);
                    ListBoxItemProviderAdapter.RemoveItemProviderAdapter(deviceListBox);
                }
            }
            // The adapters are disposed only after the list box has been detached from them.
            var itemsSourceAdapter = Interlocked.Exchange(ref _ItemsSourceAdapter, null);
            if (itemsSourceAdapter != null)
            {
                itemsSourceAdapter.Dispose();
            }
            var itemProviderAdapter = Interlocked.Exchange(ref _ItemProviderAdapter, null);
            if (itemProviderAdapter != null)
            {
                itemProviderAdapter.Dispose();
            }
            // The empty using block only disposes the group box, and using skips the call when the
            // exchanged value is null.
            using (Interlocked.Exchange(ref _StoreGroupBox, null))
            {
            }
        }

        protected override void OnLayoutControls(Rectangle targetBounds)
        {
        }
    }
}
