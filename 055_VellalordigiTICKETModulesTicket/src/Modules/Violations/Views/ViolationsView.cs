using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using ControlExtends = Vellalor.digiTICKET.Controls.ControlExtends;


namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Views
{
	/// <summary>
	/// Represents the view for the <see cref="ViolationsController"/> class
	/// for data input and verification.
	/// </summary>
	/// <remarks>
	/// <note type="inheritinfo"><para>
	/// The <para>controller</para> of this view should call the following
	/// members:</para>
	///   <para>
	///     <para>
	///       <see cref="IsEditable"/> property (for setting whether the
	///       controls are editable)
	///     </para>
	///     <para>
	///       <see cref="ItemDecorator"/> property (for adding customized
	///       icon and styles to each item)
	///     </para>
	///   </para>
	/// </note>
	/// </remarks>
	public class ViolationsView : ControlViewBase, IComplexControl
	{
		private const string ADD_BUTTON_CAPTION = "Add";
		private const string PRINT_BUTTON_CAPTION = "Print";
		private const string REMOVE_BUTTON_CAPTION = "Delete";

		/// <summary>
		/// Contains the inner margin on the far outside of this control.
		/// </summary>
		private static readonly Padding _InnerMargin = new Padding(5);
		/// <summary>
		/// Indicates the inner margin of the list view to be used.
		/// </summary>
		private static readonly Padding _ListViewInnerMargin = new Padding(2);

		private Button _AddButton;
		private ICommandingAdapter _AddCommandingAdapter;
		private IListViewColumnsAdapter _ColumnsAdapter;
		private IItemDecoratorAdapter<ListViewItem> _ItemDecoratorAdapter;
		private IItemProviderAdapter _ItemProviderAdapter;
		private IItemsSourceAdapter _ItemsSourceAdapter;
		private Size _MeasureButtonSize;
		private Button _PrintButton;
		private ICommandingAdapter _PrintCommandingAdapter;
		private Button _RemoveButton;
		private ICommandingAdapter _RemoveCommandingAdapter;
		private ISelectedItemAdapter _SelectedItemAdapter;
		private ListView _ViolationListView;
		private Panel _ViolationPanel;

		/// <summary>
		/// Notifies when the selection of <see cref="SelectedItem"/> changes.
		/// </summary>
		public event EventHandler<ValueChangedEventArgs> SelectedItemChanged
		{
			// Subscribing before the controls are created, or after they are destroyed, is
			// silently dropped because the adapter is null then; handlers are not kept for a later
			// adapter.
			add
			{
				if (_SelectedItemAdapter != null)
					_SelectedItemAdapter.SelectedItemChanged += value;
			}
			remove
			{
				if (_SelectedItemAdapter != null)
					_SelectedItemAdapter.SelectedItemChanged -= value;
			}
		}

		/// <summary>
		/// Command to invoke when an entry is added to violation list.
		/// </summary>
		public ICommand AddCommand
		{
			// Returns null whenever the controls do not exist, even if a command was set earlier,
			// because the command lives only in the adapter.
			get
			{
				return _AddCommandingAdapter != null ? _AddCommandingAdapter.Command : null;
			}
			set
			{
				if (_AddCommandingAdapter != null)
				{
					_AddCommandingAdapter.Command = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the "Add" <see cref="Button"/> is visible.
		/// </summary>
		public bool AddVisible
		{
			get
			{
				// Called from another thread, the getter re-enters itself on the UI thread through
				// a blocking Invoke, so the UI thread must be free to pump messages or the caller
				// waits forever.
				return _AddButton != null && (InvokeRequired ? (Boolean)Invoke(new Func<Boolean>(() => AddVisible)) :
					_AddButton.Visible);
			}
			set
			{
				if (_AddButton != null)
				{
					// The setter marshals to the UI thread the same way; before the button exists
					// the value is dropped rather than stored.
					if (InvokeRequired) Invoke(new Action(() => AddVisible = value));
					else
					{
						_AddButton.Visible = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the displayed columns of this control.
		/// </summary>
		public IEnumerable<IListViewColumn> Columns
		{
			get { return _ColumnsAdapter != null ? _ColumnsAdapter.Columns : null; }
			set
			{
				if (_ColumnsAdapter != null)
				{
					_ColumnsAdapter.Columns = value;
				}
			}
		}

		/// <summary>
		/// Gets the item decorator of the list.
		/// </summary>
		public IItemDecorator<ListViewItem> ItemDecorator
		{
			get { return _ItemDecoratorAdapter != null ? _ItemDecoratorAdapter.ItemDecorator : null; }
			set
			{
				if (_ItemDecoratorAdapter != null)
				{
					_ItemDecoratorAdapter.ItemDecorator = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ItemProvider"/> for retrieving all available
		/// <see cref="ListViewItem"/>s within the list.
		/// </summary>
		public IAssociatedItemProvider<ListViewItem> ItemProvider
		{
			get
			{
				// The provider is cast to the non-generic interface on the way in and back to the
				// generic one on the way out, so a provider set elsewhere on the adapter must
				// implement both or the getter throws.
				return _ItemProviderAdapter != null ? (IAssociatedItemProvider<ListViewItem>)_ItemProviderAdapter.ItemProvider : null;
			}
			set
			{
				if (_ItemProviderAdapter != null)
				{
					_ItemProviderAdapter.ItemProvider = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets an <see cref="IEnumerable"/> object that
		/// contains the items to be displayed in the list.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get { return _ItemsSourceAdapter != null ? _ItemsSourceAdapter.ItemsSource : null; }
			set
			{
				if (_ItemsSourceAdapter != null)
				{
					_ItemsSourceAdapter.ItemsSource = value;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this control (e.g. violation list and buttons)
		/// layouts if the control itself changes size.
		/// </summary>
		protected override bool LayoutControlOnResize
		{
			// Makes the base class call OnLayoutControls on every resize, so the list shrinks and
			// the buttons stay on the bottom row.
			get { return true; }
		}

		/// <summary>
		/// Gets the size of all buttons.
		/// </summary>
		private Size MeasureButtonSize
		{
			// The size is computed once and cached; later changes to button visibility or text do
			// not change it unless _MeasureButtonSize is reset to Size.Empty.
			get { EnsureMeasureButtonSize(); return _MeasureButtonSize; }
		}

		/// <summary>
		/// Command to invoke when an entry is printing.
		/// </summary>
		public ICommand PrintCommand
		{
			get
			{
				return _PrintCommandingAdapter != null ? _PrintCommandingAdapter.Command : null;
			}
			set
			{
				if (_PrintCommandingAdapter != null)
				{
					_PrintCommandingAdapter.Command = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the "Print" <see cref="Button"/> is visible.
		/// </summary>
		public bool PrintVisible
		{
			get
			{
				return _PrintButton != null && (InvokeRequired ? (Boolean)Invoke(new Func<Boolean>(() => PrintVisible)) :
					_PrintButton.Visible);
			}
			set
			{
				if (_PrintButton != null)
				{
					if (InvokeRequired) Invoke(new Action(() => PrintVisible = value));
					else
					{
						_PrintButton.Visible = value;
					}
				}
			}
		}


		/// <summary>
		/// Command to invoke when an entry is removed.
		/// </summary>
		public ICommand RemoveCommand
		{
			get
			{
				return _RemoveCommandingAdapter != null ? _RemoveCommandingAdapter.Command : null;
			}
			set
			{
				if (_RemoveCommandingAdapter != null)
				{
					_RemoveCommandingAdapter.Command = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the "Remove" <see cref="Button"/> is visible.
		/// </summary>
		public bool RemoveVisible
		{
			get
			{
				return _RemoveButton != null && (InvokeRequired ? (Boolean)Invoke(new Func<Boolean>(() => RemoveVisible)) :
					_RemoveButton.Visible);
			}
			set
			{
				if (_RemoveButton != null)
				{
					if (InvokeRequired) Invoke(new Action(() => RemoveVisible = value));
					else
					{
						_RemoveButton.Visible = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the selection of <see cref="ItemProvider"/>.
		/// </summary>
		public Object SelectedItem
		{
			get { return _SelectedItemAdapter != null ? (Object)_SelectedItemAdapter.SelectedItem : null; }
			set
			{
				if (_SelectedItemAdapter != null)
				{
					_SelectedItemAdapter.SelectedItem = value;
				}
			}
		}

		/// <summary>
		/// Initialize a new instance of <see cref="ViolationsView"/> class.
		/// </summary>
		/// <param name="context">
		/// The context that contains the initial parameters.
		/// </param>
		public ViolationsView(ViewContext context):base(context){}

		/// <summary>
		/// Gets or sets whether the view's controls are editable.
		/// </summary>
		public bool IsEditable
		{
			get
			{
				return _ViolationListView != null && (InvokeRequired ? (Boolean)Invoke(new Func<Boolean>(() => IsEditable)) :
					_ViolationListView.Enabled);
			}
			set
			{
				if (_ViolationListView != null)
				{
					if (InvokeRequired) Invoke(new Action(() => IsEditable = value));
					else
					{
						_ViolationListView.Enabled = value;
					}
				}
			}
		}
		
		/// <summary>
		/// Computes the common size of all buttons as the largest preferred width and height among
		/// the visible ones, e.g. 60x23 and 75x25 give 75x25 for every button. It does nothing
		/// until all three buttons exist, and it keeps the first non-empty result.
		/// </summary>
		private void EnsureMeasureButtonSize()
		{
			// The single-pass do/while lets the guard leave through break instead of nested ifs.
			do
			{
				if (_MeasureButtonSize != Size.Empty || _AddButton == null ||
					_RemoveButton == null || _PrintButton == null)
					break;
				// Starting at 1x1 keeps the result non-empty when no button is visible, so that
				// case is still cached instead of measured again each time.
				var measureSize = new Size(1, 1);
				Size buttonSize;
				if (_AddButton.Visible)
				{
					buttonSize = _AddButton.GetPreferredSize(Size.Empty);
					if (measureSize.Width < buttonSize.Width)
						measureSize.Width = buttonSize.Width;
					if (measureSize.Height < buttonSize.Height)
						measureSize.Height = buttonSize.Height;
				}
				if (_PrintButton.Visible)
				{
					buttonSize = _PrintButton.GetPreferredSize(Size.Empty);
					if (measureSize.Width < buttonSize.Width)
						measureSize.Width = buttonSize.Width;
					if (measureSize.Height < buttonSize.Height)
						measureSize.Height = buttonSize.Height;
				}
				if (_RemoveButton.Visible)
				{
					buttonSize = _RemoveButton.GetPreferredSize(Size.Empty);
					if (measureSize.Width < buttonSize.Width)
						measureSize.Width = buttonSize.Width;
					if (measureSize.Height < buttonSize.Height)
						measureSize.Height = buttonSize.Height;
				}
				_MeasureButtonSize = measureSize;
			}
			while (false);
		}

		/// <summary>
		/// Occurs when the <see cref="ControlViewBase.Controls"/> is being created.
		/// </summary>
		protected override void OnCreateControls(ViewContext context)
		{
			// Scaling is off, so the fixed pixel sizes and margins below are used exactly as
			// given.
			AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			
			_ViolationListView = ComponentProvider.Default.CreateComponent<ListView>();
			_ViolationListView.FullRowSelect = true;
			_ViolationListView.HeaderStyle = ColumnHeaderStyle.None;
			_ViolationListView.TabIndex = 16;
			_ViolationListView.View = System.Windows.Forms.View.Details;
			_ViolationListView.HideSelection = false;
			_ViolationListView.LabelWrap = false;
			_ViolationListView.Margin = new Padding(0);
			_ViolationListView.MultiSelect = false;
			_ViolationListView.UseCompatibleStateImageBehavior = false;
			// Each adapter is attached to the list view itself and must be removed from it again
			// in OnDestroyControls.
			_ItemDecoratorAdapter = ListViewItemDecoratorAdapter.AddItemDecoratorAdapter(_ViolationListView);
			_ItemProviderAdapter = ListViewItemProviderAdapter.AddItemProviderAdapter(_ViolationListView);
			_ItemsSourceAdapter = ListViewItemsSourceAdapter.AddItemsSourceAdapter(_ViolationListView);
			_SelectedItemAdapter = ListViewSelectedItemAdapter.AddSelectedItemAdapter(_ViolationListView);
			_ColumnsAdapter = ListViewColumnsAdapter.AddColumnsAdapter(_ViolationListView);
			// Behaviors:
			ListViewAutoSizeColumnsBehavior.AddAutoSizeColumnsBehavior(_ViolationListView);

			_ViolationPanel = ComponentProvider.Default.CreateComponent<Panel>();
			_ViolationPanel.TabStop = false;
			// Borders:
			ControlExtends.SetBorderThickness(_ViolationPanel, 1);
			_ViolationPanel.Controls.Add(_ViolationListView);
			Controls.Add(_ViolationPanel);

			_AddButton = ComponentProvider.Default.CreateComponent<Button>();
			// The caption constant goes into Tag, not Text, so the button shows only its image
			// unless other code reads the tag.
			_AddButton.Tag = ADD_BUTTON_CAPTION;
			ControlExtends.SetImage(_AddButton, Images.Add);
			_AddButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_AddButton.TabIndex = 16;
			// All buttons start hidden; the controller shows them through AddVisible,
			// RemoveVisible and PrintVisible.
			_AddButton.Visible = false;
			// Commands and interactions:
			_AddCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(_AddButton);
			Controls.Add(_AddButton);

			_RemoveButton = ComponentProvider.Default.CreateComponent<Button>();
			_RemoveButton.Tag = REMOVE_BUTTON_CAPTION;
			ControlExtends.SetImage(_RemoveButton, Images.Delete);
			_RemoveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_RemoveButton.TabIndex = 17;
			_RemoveButton.Visible = false;
			// Commands and interactions:
			_RemoveCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(_RemoveButton);
			Controls.Add(_RemoveButton);

			_PrintButton = ComponentProvider.Default.CreateComponent<Button>();
			_PrintButton.Tag = PRINT_BUTTON_CAPTION;
			ControlExtends.SetImage(_PrintButton, Images.Print);
			_PrintButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_PrintButton.TabIndex = 18;
			_PrintButton.Visible = false;
			// Commands and interactions:
			_PrintCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(_PrintButton);
			Controls.Add(_PrintButton);

			// Default design size; the real layout comes from OnLayoutControls.
			Size = new Size(454, 350);
		}
		/// <summary>
		/// Occurs when the <see cref="ControlViewBase.Controls"/> is being destroyed.
		/// </summary>
		protected override void OnDestroyControls()
		{
			// Each field is swapped to null before disposal so a second call finds null and does
			// nothing, and the property accessors, which test for null, stop using the control.
			using (var violationListView = Interlocked.Exchange(ref _ViolationListView, null))
			{
				if (violationListView != null)
				{
					// Adapters and the behavior are detached while the list view still exists; the
					// using block disposes the list view only afterwards.
					ListViewItemProviderAdapter.RemoveItemProviderAdapter(violationListView);
					ListViewItemDecoratorAdapter.RemoveItemDecoratorAdapter(violationListView);
					ListViewItemsSourceAdapter.RemoveItemsSourceAdapter(violationListView);
					ListViewSelectedItemAdapter.RemoveSelectedItemAdapter(violationListView);
					ListViewColumnsAdapter.RemoveColumnsAdapter(violationListView);
					ListViewAutoSizeColumnsBehavior.RemoveAutoSizeColumnsBehavior(violationListView);
				}
			}
			using (Interlocked.Exchange(ref _ItemDecoratorAdapter, null)) { }
			using (Interlocked.Exchange(ref _ItemProviderAdapter, null)) { }
			using (Interlocked.Exchange(ref _ItemsSourceAdapter, null)) { }
			using (Interlocked.Exchange(ref _SelectedItemAdapter, null)) { }
			// The columns adapter is only dropped here, not disposed like the others.
			_ColumnsAdapter = null;
			using (Interlocked.Exchange(ref _ViolationPanel, null)) { }

			// The commanding adapter is removed from the button before the button is disposed; the
			// adapter object is disposed next.
			using (var x = Interlocked.Exchange(ref _AddButton, null))
			{
				if (x != null)
					ControlCommandingAdapter.RemoveCommandingAdapter(x);
			}
			using (Interlocked.Exchange(ref _AddCommandingAdapter, null)) { }
			using (var x = Interlocked.Exchange(ref _PrintButton, null))
			{
				if (x != null)
					ControlCommandingAdapter.RemoveCommandingAdapter(x);
			}
			using (Interlocked.Exchange(ref _PrintCommandingAdapter, null)) { }
			using (var x = Interlocked.Exchange(ref _RemoveButton, null))
			{
				if (x != null)
					ControlCommandingAdapter.RemoveCommandingAdapter(x);
			}
			using (Interlocked.Exchange(ref _RemoveCommandingAdapter, null)) { }
		}
		/// <summary>
		/// Occurs when the <see cref="ControlViewBase.Controls"/> is being laid out.
		/// </summary>
		/// <param name="targetBounds">
		/// The remaining bounds of this control.
		/// </param>
		protected override void OnLayoutControls(Rectangle targetBounds)
		{
			// Lays out the list panel above a single row of equal-sized buttons placed left to
			// right in the order Add, Remove, Print, skipping hidden ones.
			Rectangle removeButton;
			Rectangle printButton;
			Rectangle addButton;

			Boolean visibleAdd = _AddButton.Visible;
			Boolean visibleRemove = _RemoveButton.Visible;
			Boolean visiblePrint = _PrintButton.Visible;

			do
			{
				Size buttonSize;
				Int32 buttonHeight;
				if (visibleAdd || visibleRemove || visiblePrint)
				{
					buttonSize = MeasureButtonSize;
					// Example: a 25-pixel-high button with a bottom margin of 5 takes 30 pixels
					// from the panel height, and the row starts 5 pixels below the list.
					buttonHeight = buttonSize.Height + _InnerMargin.Bottom;
				}
				else
				{
					buttonSize = Size.Empty;
					buttonHeight = 0;
				}
				var _ViolationControlBounds = new Rectangle(
					targetBounds.X, targetBounds.Y, targetBounds.Width, targetBounds.Height - buttonHeight);
				// The list view sits inside the bordered panel, inset by 2 pixels on each side.
				var violationListBounds = _ViolationControlBounds.Subtract(_ListViewInnerMargin);
				Int32 left = targetBounds.X;
				if (visibleAdd)
				{
					addButton = new Rectangle(left, violationListBounds.Bottom + _InnerMargin.Bottom,
						buttonSize.Width, buttonSize.Height);
					// Each visible button moves the next one right by its width plus the 5-pixel
					// margin, so a hidden button leaves no gap.
					left = addButton.Right + _InnerMargin.Right;
				}
				else
				{
					addButton = Rectangle.Empty;
				}
				if (visibleRemove)
				{
					removeButton = new Rectangle(left, violationListBounds.Bottom + _InnerMargin.Bottom,
						buttonSize.Width, buttonSize.Height);
					left = removeButton.Right + _InnerMargin.Right;
				}
				else
				{
					removeButton = Rectangle.Empty;
				}
				if (visiblePrint)
				{
					printButton = new Rectangle(left, violationListBounds.Bottom + _InnerMargin.Bottom,
						buttonSize.Width, buttonSize.Height);
				}
				else
				{
					printButton = Rectangle.Empty;
				}
				// The list view bounds are updated only when the panel bounds change, which avoids
				// layout loops; the two must always be set together.
				if (_ViolationPanel.Bounds != _ViolationControlBounds)
				{
					_ViolationPanel.Bounds = _ViolationControlBounds;
					_ViolationListView.Bounds = violationListBounds;
				}
				// Hidden buttons keep their old bounds; they are placed again on the next layout
				// after they become visible.
				if (visibleAdd && addButton != _AddButton.Bounds)
				{
					_AddButton.Bounds = addButton;
				}
				if (visibleRemove && _RemoveButton.Bounds != removeButton)
				{
					_RemoveButton.Bounds = removeButton;
				}
				if (visiblePrint && printButton != _PrintButton.Bounds)
				{
					_PrintButton.Bounds = printButton;
				}
			}
			while (false);
		}

		/// <summary>
		/// Occurs when <see cref="RemoveVisible"/> changes.
		/// </summary>
		/// <param name="value">
		/// Indicates whether the button is visible or not.
		/// </param>
		protected virtual void OnRemoveVisibleChanged(Boolean value)
		{
			// Unlike RemoveVisible, this method has no null check, so it must not run before
			// OnCreateControls or after OnDestroyControls.
			if (InvokeRequired) Invoke(new Action(() => _RemoveButton.Visible = value));
			else
			{
				_RemoveButton.Visible = value;
			}
		}

		public void SignalChanged()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() => SignalChanged()));
			}
			else
			{
				// A new random text on every call guarantees the Text property changes, so
				// anything listening for text changes is notified even when no data changed.
				Text = Guid.NewGuid().ToString();
			}
		}
	}
}
