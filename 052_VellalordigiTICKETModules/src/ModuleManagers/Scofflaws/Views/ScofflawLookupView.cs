/*
 * Shows a form with a single-selection, details-mode ListView above an OK button whose
 * DialogResult is OK. OnCreateControls builds both controls and attaches adapters to the list
 * view. Columns, ItemDecorator, ItemProvider, ItemsSource and SelectedItem forward to those
 * adapters, so they work only between control creation and OnDestroyControls, which detaches and
 * releases the adapters. The initial size is 70% of the parent bounds, with a minimum derived from
 * the OK button's preferred width. OnLayoutControls fills the space above the button with the list
 * and pins the button to the bottom-right corner.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Providers;
using ValueChangedEventArgs = Vellalor.digiTICKET.Utilities.Events.ValueChangedEventArgs;

#endregion Using Directives

#pragma warning disable 1591

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Views
{
    public class ScofflawLookupView : FormViewBase
    {
        /// <summary>
        /// Only Height is used: it is the vertical gap between the bottom of the list and the
        /// button row.
        /// </summary>
        static readonly Size _InnerMargin = new Size(5, 5);
        /// <summary>
        /// Scales the parent bounds to give the initial form size, so a 1000x800 parent gives a
        /// 700x560 form.
        /// </summary>
        const float TARGET_FORM_SIZE_FACTOR = 0.7f;
        IListViewColumnsAdapter _ColumnsAdapter;
        IItemDecoratorAdapter<ListViewItem> _ItemDecoratorAdapter;
        IItemProviderAdapter _ItemProviderAdapter;

        IItemsSourceAdapter _ItemsSourceAdapter;
        /// <summary>
        /// Size.Empty means not yet measured, and EnsureMeasureButtonSize fills the value lazily
        /// from the OK button.
        /// </summary>
        Size _MeasureButtonSize = Size.Empty;
        Button _OkButton;
        ListView _ScofflawListView;
        ISelectedItemAdapter _SelectedItemAdapter;

        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged
        {
            add
            {
                // While the adapter is null (before controls exist or after they are destroyed),
                // handlers are silently dropped and never attached later.
                if (null != _SelectedItemAdapter) _SelectedItemAdapter.SelectedItemChanged += value;
            }
            remove
            {
                if (null != _SelectedItemAdapter) _SelectedItemAdapter.SelectedItemChanged -= value;
            }
        }

        public IEnumerable<IListViewColumn> Columns
        {
            get
            {
                // Needs OnCreateControls to have run, because _ColumnsAdapter is null before that
                // and after OnDestroyControls.
                this.EnsureNotDisposed();
                return _ColumnsAdapter.Columns;
            }
            set
            {
                this.EnsureNotDisposed();
                _ColumnsAdapter.Columns = value;
            }
        }

        public IItemDecorator<ListViewItem> ItemDecorator
        {
            get
            {
                this.EnsureNotDisposed();
                return _ItemDecoratorAdapter.ItemDecorator;
            }
            set
            {
                this.EnsureNotDisposed();
                _ItemDecoratorAdapter.ItemDecorator = value;
            }
        }

        public IAssociatedItemProvider<ListViewItem> ItemProvider
        {
            get
            {
                this.EnsureNotDisposed();
                // This cast holds for providers assigned through this setter, which accepts only
                // IAssociatedItemProvider<ListViewItem>.
                return (IAssociatedItemProvider<ListViewItem>)_ItemProviderAdapter.ItemProvider;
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

        protected override bool LayoutControlOnResize
        {
            get { return true; }
        }

        private Size MeasureButtonSize
        {
            get
            {
                EnsureMeasureButtonSize();
                return _MeasureButtonSize;
            }
        }

        public object SelectedItem
        {
            // Unlike the other forwarding members, this skips EnsureNotDisposed: it returns null
            // and ignores assignments while no adapter exists.
            get { return (null != _SelectedItemAdapter) ? _SelectedItemAdapter.SelectedItem : null; }
            set { if (null != _SelectedItemAdapter) _SelectedItemAdapter.SelectedItem = value; }
        }

        protected ISelectedItemAdapter SelectedItemAdapter
        {
            get
            {
                this.EnsureNotDisposed();
                return _SelectedItemAdapter;
            }
        }

        public ScofflawLookupView([NotNull] ViewContext context)
            : base(context)
        {
        }

        private void EnsureMeasureButtonSize()
        {
            // Measures once, and only after _OkButton exists. Before that the size stays 0x0, and
            // a later call tries again.
            if (Size.Empty == _MeasureButtonSize && null != _OkButton) _MeasureButtonSize = _OkButton.GetPreferredSize(Size.Empty);
        }

        protected override void OnCreateControls(ViewContext context)
        {
            _ScofflawListView = ComponentProvider.Default.CreateComponent<ListView>();
            _ScofflawListView.FullRowSelect = true;
            _ScofflawListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            _ScofflawListView.GridLines = true;
            _ScofflawListView.Scrollable = true;
            _ScofflawListView.TabIndex = 0;
            _ScofflawListView.TabStop = false;
            _ScofflawListView.View = View.Details;
            _ScofflawListView.MultiSelect = false;

            // These adapters and the auto-size behavior are attached here and removed as a
            // matching set in OnDestroyControls.
            _ColumnsAdapter = ListViewColumnsAdapter.AddColumnsAdapter(_ScofflawListView);
            _ItemDecoratorAdapter = ListViewItemDecoratorAdapter.AddItemDecoratorAdapter(_ScofflawListView);
            _ItemProviderAdapter = ListViewItemProviderAdapter.AddItemProviderAdapter(_ScofflawListView);
            _ItemsSourceAdapter = ListViewItemsSourceAdapter.AddItemsSourceAdapter(_ScofflawListView);
            _SelectedItemAdapter = ListViewSelectedItemAdapter.AddSelectedItemAdapter(_ScofflawListView);
            ListViewAutoSizeColumnsBehavior.AddAutoSizeColumnsBehavior(_ScofflawListView);

            _OkButton = ComponentProvider.Default.CreateComponent<Button>();
            _OkButton.Anchor = AnchorStyles.None;
            _OkButton.DialogResult = DialogResult.OK;
            _OkButton.TabIndex = 2;
            _OkButton.Text = "OK";

            Controls.Add(_ScofflawListView);
            Controls.Add(_OkButton);

            var parentBounds = GetParentBounds(context);
            Size = new Size((Int32)(parentBounds.Width * TARGET_FORM_SIZE_FACTOR), (Int32)(parentBounds.Height * TARGET_FORM_SIZE_FACTOR));
            // Uses the button's width for both dimensions, so a preferred width of 75 gives a
            // minimum of 375x525. It comes after the button is created so the measurement
            // succeeds.
            MinimumSize = new Size(MeasureButtonSize.Width * 5, MeasureButtonSize.Width * 7);
        }

        protected override void OnDestroyControls()
        {
            // Interlocked.Exchange takes the field and nulls it in one step, so a repeated call
            // finds null and skips. The using block disposes the list view after its adapters are
            // detached.
            using (var scofflawListView = Interlocked.Exchange(ref _ScofflawListView, null)) if (null != scofflawListView)
            {
                ListViewColumnsAdapter.RemoveColumnsAdapter(scofflawListView);
                ListViewItemDecoratorAdapter.RemoveItemDecoratorAdapter(scofflawListView);
                ListViewItemProviderAdapter.RemoveItemProviderAdapter(scofflawListView);
                ListViewItemsSourceAdapter.RemoveItemsSourceAdapter(scofflawListView);
                ListViewAutoSizeColumnsBehavior.RemoveAutoSizeColumnsBehavior(scofflawListView);
                ListViewSelectedItemAdapter.RemoveSelectedItemAdapter(scofflawListView);
            }
            // A using block on a null value is a no-op, so each adapter is disposed only if it was
            // set.
            using (Interlocked.Exchange(ref _ItemProviderAdapter, null)) { }
            using (Interlocked.Exchange(ref _ItemDecoratorAdapter, null)) { }
            using (Interlocked.Exchange(ref _ItemsSourceAdapter, null)) { }
            using (Interlocked.Exchange(ref _SelectedItemAdapter, null)) { }

            // The columns adapter is only cleared here, not disposed.
            _ColumnsAdapter = null;

            using (Interlocked.Exchange(ref _OkButton, null)) { }

            base.OnDestroyControls();
        }

        protected override void OnLayoutControls(Rectangle targetBounds)
        {
            var measuredOkButtonSize = MeasureButtonSize; //this call is needed to ensure the size is measured!
            // The list takes the full width and loses the button height plus the 5-pixel margin.
            // For a 400-high target and a 23-high button, the list is 377 high and the button
            // starts at Bottom - 23.
            var scofflawListViewBounds = new Rectangle(targetBounds.X, targetBounds.Y, targetBounds.Width, targetBounds.Height - (measuredOkButtonSize.Height + _InnerMargin.Height));
            var okButtonBounds = new Rectangle(targetBounds.Right - measuredOkButtonSize.Width, targetBounds.Bottom - measuredOkButtonSize.Height, measuredOkButtonSize.Width, measuredOkButtonSize.Height);
            // Bounds are assigned only when they differ, which avoids redundant resizing on every
            // layout pass.
            if (_ScofflawListView.Bounds != scofflawListViewBounds) _ScofflawListView.Bounds = scofflawListViewBounds;
            if (_OkButton.Bounds != okButtonBounds) _OkButton.Bounds = okButtonBounds;
        }
    }
}
