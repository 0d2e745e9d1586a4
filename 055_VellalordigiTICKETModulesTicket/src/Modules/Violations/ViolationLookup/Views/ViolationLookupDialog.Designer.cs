namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup.Views
{
    using Vellalor.digiTICKET.Controls;
    using Vellalor.digiTICKET.Controls.Extensible.Adapters;
    using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
    using Vellalor.digiTICKET.Controls.Layout;
    using Vellalor.digiTICKET.Controls.Mvc.Views;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Adapters;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Events;
    using Vellalor.digiTICKET.Utilities.Providers;
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Input;

    partial class ViolationLookupDialog
    {
        public event EventHandler<ValueChangedEventArgs<string>> SearchTextChanged;
        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged;

        public ICommand AddCommand { get { this.EnsureNotDisposed(); return _AddCommandingAdapter.Command; } set { this.EnsureNotDisposed(); _AddCommandingAdapter.Command = value; } }
        public ICommand CancelCommand { get { this.EnsureNotDisposed(); return _CancelCommandingAdapter.Command; } set { this.EnsureNotDisposed(); _CancelCommandingAdapter.Command = value; } }
        public System.Collections.Generic.IEnumerable<IListViewColumn> Columns { get { this.EnsureNotDisposed(); return _ColumnsAdapter.Columns; } set { this.EnsureNotDisposed(); _ColumnsAdapter.Columns = value; } }
        public System.Collections.IEnumerable ItemsSource { get { this.EnsureNotDisposed(); return _ItemsSourceAdapter.ItemsSource; } set { this.EnsureNotDisposed(); _ItemsSourceAdapter.ItemsSource = value; } }
        protected override bool LayoutControlOnResize { get { return true; } }
        public IAssociatedItemProvider<ListViewItem> ListViewItemProvider { get { this.EnsureNotDisposed(); return (IAssociatedItemProvider<ListViewItem>)_ItemProviderAdapter.ItemProvider; } set { this.EnsureNotDisposed(); _ItemProviderAdapter.ItemProvider = (IAssociatedItemProvider)value; } }

        private Size MeasureButtonSize { get { this.EnsureMeasureButtonSize(); return _MeasureButtonSize; } }
        private int MeasureSearchTextBoxHeight { get { this.EnsureMeasureSearchTextBoxHeight(); return _MeasureSearchTextBoxHeight; } }
        private int MeasureViolationPropertiesHeight { get { this.EnsureMeasureViolationPropertiesHeight(); return _MeasureViolationPropertiesHeight; } }
        private System.Collections.Generic.IReadOnlyList<Rectangle> MeasureViolationPropertyLayouts { get { this.EnsureMeasureViolationPropertyLayouts(); return _MeasureViolationPropertyLayouts; } }

        public string SearchText
        {
            get
            {
                this.EnsureNotDisposed();
                return (this.InvokeRequired) ? (string)this.Invoke((Func<string>)delegate
                {
                    return _SearchTextBox.Text;
                }) : _SearchTextBox.Text;
            }
            set
            {
                this.EnsureNotDisposed();
                if (this.InvokeRequired) this.Invoke((Action)delegate
                {
                    this.SearchText = value;
                });
                else
                {
                    _SearchTextBox.Text = value;
                }
            }
        }
        public object SelectedItem { get { this.EnsureNotDisposed(); return _SelectedItemAdapter.SelectedItem; } set { this.EnsureNotDisposed(); _SelectedItemAdapter.SelectedItem = value; } }
        public System.Collections.Generic.IEnumerable<IViolationProperty> ViolationProperties
        {
            get
            {
                this.EnsureNotDisposed();
                return _ViolationProperties;
            }
            set
            {
                this.EnsureNotDisposed();
                if (!object.ReferenceEquals(_ViolationProperties, value))
                {
                    var oldValue = _ViolationProperties;
                    _ViolationProperties = value;
                    this.OnViolationPropertiesChanged(oldValue, value);
                }
            }
        }
        public ILayoutProvider<IViolationProperty> ViolationPropertyLayoutProvider { get { this.EnsureNotDisposed(); return _ViolationPropertyLayoutProvider; } set { this.EnsureNotDisposed(); if (!object.ReferenceEquals(_ViolationPropertyLayoutProvider, value)) { _ViolationPropertyLayoutProvider = value; this.OnViolationPropertyLayoutProviderChanged(); } } }

        private const string ADD_BUTTON_TEXT = "Add", CLOSE_BUTTON_TEXT = "Close";
        private const float TARGET_FORM_SIZE_FACTOR = 0.9f;
        private Button _AddButton;
        private ICommandingAdapter _AddCommandingAdapter;
        private Button _CancelButton;
        private ICommandingAdapter _CancelCommandingAdapter;
        private Size _InnerMargin = new Size(5, 5);
        private IListViewColumnsAdapter _ColumnsAdapter;
        private IItemProviderAdapter _ItemProviderAdapter;
        private IItemsSourceAdapter _ItemsSourceAdapter;
        private int _LastCheckedViolationPropertiesWidth;
        private Size _MeasureButtonSize;
        private int _MeasureSearchTextBoxHeight;
        private int _MeasureViolationPropertiesHeight;
        private System.Collections.Generic.IReadOnlyList<Rectangle> _MeasureViolationPropertyLayouts;
        private ListView _SearchResults;
        private TextBox _SearchTextBox;
        private ISelectedItemAdapter _SelectedItemAdapter;
        private System.Collections.Generic.IEnumerable<IViolationProperty> _ViolationProperties;
        private Panel _ViolationPropertiesPanel;
        private ILayoutProvider<IViolationProperty> _ViolationPropertyLayoutProvider;

        public ViolationLookupDialog([NotNull] Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext context) : base(context) { }

        private void ClearViolationPropertyLayouts()
        {
            _MeasureViolationPropertyLayouts = null;
            _MeasureViolationPropertiesHeight = 0;
            _LastCheckedViolationPropertiesWidth = 0;
        }
        private void EnsureMeasureButtonSize()
        {
            if (_MeasureButtonSize == Size.Empty && _AddButton != null && _CancelButton != null)
            {
                Size addSize = _AddButton.GetPreferredSize(Size.Empty), cancelSize = _CancelButton.GetPreferredSize(Size.Empty);
                _MeasureButtonSize = new Size(Math.Max(addSize.Width, cancelSize.Width), Math.Max(addSize.Height, cancelSize.Height));
            }
        }
        private void EnsureMeasureSearchTextBoxHeight()
        {
            if (_MeasureSearchTextBoxHeight == 0 && _SearchTextBox != null)
            {
                _MeasureSearchTextBoxHeight = _SearchTextBox.GetPreferredSize(Size.Empty).Height;
            }
        }
        private void EnsureMeasureViolationPropertiesHeight()
        {
            var layouts = this.MeasureViolationPropertyLayouts;
            if (layouts != null && layouts.Count > 0)
            {
                _MeasureViolationPropertiesHeight = layouts.Max(x => x.Bottom);
            }
        }
        private void EnsureMeasureViolationPropertyLayouts()
        {
            int clientWidth = this.ClientSize.Width;
            if (_ViolationProperties != null && this.ViolationPropertyLayoutProvider != null)
            {
                if (_LastCheckedViolationPropertiesWidth != clientWidth)
                {
                    var properties = _ViolationProperties.ToArray();

                    System.Collections.Generic.IReadOnlyList<System.Drawing.Rectangle> layouts;
                    if (properties.Length > 0 && this.ViolationPropertyLayoutProvider.TryGetLayout(properties, new System.Drawing.Rectangle(0, 0, clientWidth, int.MaxValue), out layouts))
                    {
                        _MeasureViolationPropertyLayouts = layouts;
                        _LastCheckedViolationPropertiesWidth = clientWidth;
                    }
                    else
                    {
                        _MeasureViolationPropertyLayouts = Enumerable.Empty<Rectangle>().AsReadOnlyList();
                    }
                }
            }
            else
            {
                _MeasureViolationPropertyLayouts = Enumerable.Empty<Rectangle>().AsReadOnlyList();
                _LastCheckedViolationPropertiesWidth = 0;
            }
        }

        protected override void OnCreateControls(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext context)
        {
            _SearchTextBox = Vellalor.digiTICKET.Controls.ComponentProvider.Default.CreateComponent<TextBox>();
            _SearchTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _SearchTextBox.TabIndex = 1;
            _SearchTextBox.CharacterCasing = CharacterCasing.Upper;
            this.Controls.Add(_SearchTextBox);
            _SearchTextBox.TextChanged += this.OnSearchTextBoxTextChanged;
            _SearchTextBox.GotFocus += this.OnSearchTextBoxGotFocus;
            TextBoxInvokeOnInitialShowBehavior.AddInvokeOnInitialShowBehavior(_SearchTextBox, delegate()
            {
                _SearchTextBox.Focus();
            });

            _SearchResults = Vellalor.digiTICKET.Controls.ComponentProvider.Default.CreateComponent<ListView>();
            _SearchResults.FullRowSelect = true;
            _SearchResults.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            _SearchResults.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            _SearchResults.TabIndex = 2;
            _SearchResults.View = View.Details;
            _SearchResults.MultiSelect = false;
            _SearchResults.CausesValidation = false;
            _SearchResults.HideSelection = false;
            _SearchResults.LabelWrap = false;
            _SearchResults.ShowGroups = false;
            _SearchResults.UseCompatibleStateImageBehavior = false;
            _ItemProviderAdapter = ListViewItemProviderAdapter.AddItemProviderAdapter(_SearchResults);
            _ItemsSourceAdapter = ListViewItemsSourceAdapter.AddItemsSourceAdapter(_SearchResults);
            _SelectedItemAdapter = ListViewSelectedItemAdapter.AddSelectedItemAdapter(_SearchResults);
            _SelectedItemAdapter.SelectedItemChanged += OnSelectedItemChanged;
            _ColumnsAdapter = ListViewColumnsAdapter.AddColumnsAdapter(_SearchResults);
            ListViewAutoSizeColumnsBehavior.AddAutoSizeColumnsBehavior(_SearchResults);
            this.Controls.Add(_SearchResults);

            _ViolationPropertiesPanel = new Panel();
            _ViolationPropertiesPanel.AutoSize = false;
            _ViolationPropertiesPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            this.Controls.Add(_ViolationPropertiesPanel);

            _AddButton = Vellalor.digiTICKET.Controls.ComponentProvider.Default.CreateComponent<Button>();
            _AddButton.Text = ADD_BUTTON_TEXT;
            _AddButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _AddCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(_AddButton);
            this.Controls.Add(_AddButton);

            _CancelButton = Vellalor.digiTICKET.Controls.ComponentProvider.Default.CreateComponent<Button>();
            _CancelButton.Text = CLOSE_BUTTON_TEXT;
            _CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _CancelCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(_CancelButton);
            this.Controls.Add(_CancelButton);

            var parentBounds = this.GetParentBounds(context);
            this.Size = new Size((int)(parentBounds.Width * TARGET_FORM_SIZE_FACTOR), (int)(parentBounds.Height * TARGET_FORM_SIZE_FACTOR));
            this.MinimumSize = new Size(this.MeasureButtonSize.Width * 5, this.MeasureButtonSize.Width * 7);
        }
        protected override void OnDestroyControls()
        {
            using (var view = Interlocked.Exchange(ref _SearchTextBox, null))
            {
                if (view != null)
                {
                    view.TextChanged -= this.OnSearchTextBoxTextChanged;
                    view.GotFocus -= this.OnSearchTextBoxGotFocus;
                }
            }

            using (var view = Interlocked.Exchange(ref _SearchResults, null))
            {
                if (view != null)
                {
                    ListViewSelectedItemAdapter.RemoveSelectedItemAdapter(view);
                    ListViewItemProviderAdapter.RemoveItemProviderAdapter(view);
                    ListViewItemsSourceAdapter.RemoveItemsSourceAdapter(view);
                    ListViewColumnsAdapter.RemoveColumnsAdapter(view);
                    ListViewAutoSizeColumnsBehavior.RemoveAutoSizeColumnsBehavior(view);
                }
            }
            using (Interlocked.Exchange(ref _ItemProviderAdapter, null)) { }
            using (Interlocked.Exchange(ref _ItemsSourceAdapter, null)) { }
            using (Interlocked.Exchange(ref _SelectedItemAdapter, null)) { }
            _ColumnsAdapter = null;

            _ViolationProperties = null;
            using (var panel = Interlocked.Exchange(ref _ViolationPropertiesPanel, null))
            {
                if (panel != null)
                {
                    foreach (Control viewObject in panel.Controls.Cast<Control>())
                    {
                        viewObject.Dispose();
                    }
                }
            }

            using (var view = Interlocked.Exchange(ref _AddButton, null))
            {
                if (view != null)
                {
                    ControlCommandingAdapter.RemoveCommandingAdapter(view);
                }
            }
            using (Interlocked.Exchange(ref _AddCommandingAdapter, null)) { }

            using (var view = Interlocked.Exchange(ref _CancelButton, null))
            {
                if (view != null)
                {
                    ControlCommandingAdapter.RemoveCommandingAdapter(view);
                }
            }
            using (Interlocked.Exchange(ref _CancelCommandingAdapter, null)) { }
        }
        protected override void OnLayoutControls(Rectangle targetBounds)
        {
            Rectangle search = new Rectangle(targetBounds.X, targetBounds.Y, targetBounds.Width, this.MeasureSearchTextBoxHeight);
            int violationPropertiesHeight = this.MeasureViolationPropertiesHeight;
            bool hasViolationProperties = violationPropertiesHeight > 0;
            Size buttonSize = this.MeasureButtonSize;
            Rectangle searchResults = new Rectangle(targetBounds.X, search.Bottom + _InnerMargin.Height, targetBounds.Width, targetBounds.Height - (search.Height + _InnerMargin.Height + _InnerMargin.Height + (hasViolationProperties ? (violationPropertiesHeight + _InnerMargin.Height) : 0) + buttonSize.Height));
            Rectangle violationProperties = new Rectangle(targetBounds.X, searchResults.Bottom + (hasViolationProperties ? _InnerMargin.Height : 0), targetBounds.Width, violationPropertiesHeight);
            Rectangle add = new Rectangle(targetBounds.Right - ((buttonSize.Width * 2 + _InnerMargin.Width)), violationProperties.Bottom + _InnerMargin.Height, buttonSize.Width, buttonSize.Height);
            Rectangle cancel = new Rectangle(add.Right + _InnerMargin.Width, add.Y, buttonSize.Width, buttonSize.Height);

            if (_SearchTextBox.Bounds != search) _SearchTextBox.Bounds = search;
            if (_SearchResults.Bounds != searchResults) _SearchResults.Bounds = searchResults;
            if (_ViolationPropertiesPanel.Bounds != violationProperties) _ViolationPropertiesPanel.Bounds = violationProperties;
            if (_ViolationPropertiesPanel.Visible != hasViolationProperties) _ViolationPropertiesPanel.Visible = hasViolationProperties;

            var properties = this.MeasureViolationPropertyLayouts;
            if (properties != null && properties.Count > 0 && _ViolationProperties != null)
            {
                var violationPropertiesArray = _ViolationProperties.ToArray();

                for (int i = 0; i < violationPropertiesArray.Length; i++)
                {
                    var viewObject = violationPropertiesArray[i];
                    if (viewObject.Bounds != properties[i]) viewObject.Bounds = properties[i];
                }

                int width = properties.Max(x => x.Width);
                Size windowSize = this.GetWindowSizeFromClientSize(new Size(width, 0));
                Size minimumSize = this.MinimumSize;
                if (minimumSize.Width < windowSize.Width) this.MinimumSize = new Size(windowSize.Width, minimumSize.Height);
            }

            if (_AddButton.Bounds != add) _AddButton.Bounds = add;
            if (_CancelButton.Bounds != cancel) _CancelButton.Bounds = cancel;
        }

        private void OnSearchTextBoxGotFocus(object sender, EventArgs e)
        {
            var textBox = (TextBox)sender;
            textBox.Focus();
        }
        private void OnSearchTextBoxTextChanged(object sender, EventArgs e)
        {
            this.OnSearchTextChanged(new ValueChangedEventArgs<string>(_SearchTextBox.Text));
        }
        protected virtual void OnSearchTextChanged(ValueChangedEventArgs<string> e)
        {
            var handler = this.SearchTextChanged;
            if (handler != null) handler(this, e);
        }

        private void OnSelectedItemChanged(object sender, ValueChangedEventArgs e)
        {
            this.OnSelectedItemChanged(e);
        }
        protected virtual void OnSelectedItemChanged(ValueChangedEventArgs e)
        {
            var handler = this.SelectedItemChanged;
            if (handler != null) handler(this, e);
        }

        private void OnViolationPropertiesChanged(System.Collections.Generic.IEnumerable<IViolationProperty> oldValue, System.Collections.Generic.IEnumerable<IViolationProperty> newValue)
        {
            // Clear the old views.
            if (oldValue != null)
            {
                _ViolationPropertiesPanel.Controls.Clear();
                oldValue.ForEach(x => x.Dispose());
            }
            this.ClearViolationPropertyLayouts();

            if (newValue != null)
            {
                // Add the new views.  Layouts will be auto-calculated.
                foreach (var property in newValue)
                {
                    property.Container.BackColor = this.BackColor;
                    _ViolationPropertiesPanel.Controls.Add(property.Container);
                }

                // Request the initial layout.
                this.LayoutControls();
            }
        }
        private void OnViolationPropertyLayoutProviderChanged()
        {
            this.ClearViolationPropertyLayouts();
        }
    }
}
