/*
 * Shows a dialog with a description label, a checked list of reissue items and Ok/Cancel buttons,
 * and positions these controls by hand instead of with docking. The first element of the view's
 * args supplies the description and the items, and the caller reads back the checked entries
 * through SelectedItems. Controls are built in OnCreateControls and released in OnDestroyControls.
 * OnLayoutControls uses cached measurements to put the label at the top, the buttons at the bottom
 * right and the list in the space between. Description and SelectedItems use Invoke to run on the
 * UI thread when called from another thread.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Views
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls;
	using ControlExtends = Vellalor.digiTICKET.Controls.ControlExtends;
	using Vellalor.digiTICKET.Controls.Extensible.Adapters;
	using Vellalor.digiTICKET.Controls.Mvc.Controllers;
	using Vellalor.digiTICKET.Controls.Mvc.Views;
	using Vellalor.digiTICKET.Utilities.Annotations;

	public class ReissueView : FormViewBase
	{
		private const String CANCEL_BUTTON_TEXT = "Cancel";
		private const String LISTBOX_DISPLAY_MEMBER = "Text";
		private const String OK_BUTTON_TEXT = "Ok";
		private const String REISSUE_LABEL_TEXT = "Please select items you want to Reissue.";

		private static readonly Size _InnerMargin = new Size(5, 5);

		private Button _CancelButton;
		private Label _DescriptionLabel;
		private Int32 _LastCheckWidth;
		private Size _MeasureCancelButtonSize;
		private Int32 _MeasureDescriptionLabelHeight;
		private Button _OkButton;
		private ICommandingAdapter _OkCommandingAdapter;
		private CheckedListBox _ReissueSectionList;

		public String Description
		{
			get
			{
				ControlExtends.EnsureNotDisposed(this);

				// Off the UI thread, the getter calls itself again through Invoke so the label is
				// read on its own thread.
				return InvokeRequired ? (String)Invoke(new Func<String>(() => Description)) : _DescriptionLabel.Text;
			}
			set
			{
				ControlExtends.EnsureNotDisposed(this);

				if (InvokeRequired)
				{
					Invoke(new Action(() => Description = value));
				}
				else
				{
					_DescriptionLabel.Text = value;
				}
			}
		}

		protected override Boolean LayoutControlOnResize
		{
			get
			{
				return true;
			}
		}

		private Size MeasureCancelButtonSize
		{
			get
			{
				EnsureMeasureCancelButtonSize();
				return _MeasureCancelButtonSize;
			}
		}

		private Int32 MeasureDescriptionLabelHeight
		{
			get
			{
				EnsureMeasureDescriptionLabelHeight();
				return _MeasureDescriptionLabelHeight;
			}
		}

		public System.Windows.Input.ICommand OkCommand
		{
			get
			{
				ControlExtends.EnsureNotDisposed(this);

				return _OkCommandingAdapter.Command;
			}
			set
			{
				ControlExtends.EnsureNotDisposed(this);

				_OkCommandingAdapter.Command = value;
			}
		}

		public IEnumerable<IReissueItem> SelectedItems
		{
			get
			{
				ControlExtends.EnsureNotDisposed(this);

				return GetSelectedItems(_ReissueSectionList);
			}
		}

		public ReissueView([NotNull]ViewContext context)
			: base(context)
		{
		}

		private static IEnumerable<IReissueItem> GetSelectedItems(CheckedListBox control)
		{
			// Off the control's thread, the method calls itself through Invoke on that thread;
			// otherwise it casts CheckedItems to IReissueItem.
			return control.InvokeRequired ? (IEnumerable<IReissueItem>)control.Invoke(new Func<CheckedListBox, IEnumerable<IReissueItem>>(GetSelectedItems), control) : control.CheckedItems.Cast<IReissueItem>();
		}

		private void EnsureMeasureCancelButtonSize()
		{
			// The size is measured only while the cache is still Size.Empty and the button exists,
			// so it is measured once and later text changes do not update it.
			if (_MeasureCancelButtonSize == Size.Empty && _CancelButton != null)
			{
				_MeasureCancelButtonSize = _CancelButton.GetPreferredSize(Size.Empty);
			}
		}

		private void EnsureMeasureDescriptionLabelHeight()
		{
			var checkWidth = ClientSize.Width;
			// The label height is measured again only when the client width has changed. An
			// unbounded height lets the label wrap at that width and report its full height.
			// Because _LastCheckWidth starts at 0, a zero-width client is never measured and the
			// height stays 0.
			if (_LastCheckWidth != checkWidth && _DescriptionLabel != null)
			{
				_MeasureDescriptionLabelHeight = _DescriptionLabel.GetPreferredSize(new Size(checkWidth, Int32.MaxValue)).Height;
				_LastCheckWidth = checkWidth;
			}
		}

		protected override void OnArgsChanged(Object[] value)
		{
			// A null or empty args array is ignored completely, including the base call.
			if (value != null && value.Length > 0)
			{
				// The cast throws if the first argument is not an IReissueDescriptor.
				var arg = (IReissueDescriptor)value[0];
				Description = arg.Description;
				// Items are appended to any items already in the list.
				SetListValues(_ReissueSectionList, arg.Items);
				base.OnArgsChanged(value);
			}

		}

		protected override void OnCreateControls(ViewContext context)
		{
			_DescriptionLabel = LabelProvider.Default.CreateStrongLabel();
			_DescriptionLabel.Text = REISSUE_LABEL_TEXT;
			_DescriptionLabel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

			_ReissueSectionList = ComponentProvider.Default.CreateComponent<CheckedListBox>();
			_ReissueSectionList.TabIndex = 1;
			_ReissueSectionList.CheckOnClick = true;
			_ReissueSectionList.DisplayMember = LISTBOX_DISPLAY_MEMBER;

			_OkButton = ComponentProvider.Default.CreateComponent<Button>();
			_OkButton.Text = OK_BUTTON_TEXT;
			_OkButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			_OkButton.TabIndex = 2;
			// OkCommand reads and writes its command through this adapter, which ties the command
			// to the Ok button.
			_OkCommandingAdapter = _OkButton.AddCommandingAdapter();

			_CancelButton = ComponentProvider.Default.CreateComponent<Button>();
			_CancelButton.Text = CANCEL_BUTTON_TEXT;
			_CancelButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			_CancelButton.TabIndex = 3;

			Controls.Add(_DescriptionLabel);
			Controls.Add(_ReissueSectionList);
			Controls.Add(_OkButton);
			Controls.Add(_CancelButton);
			// Assigning the form's CancelButton makes the Escape key click the Cancel button.
			CancelButton = _CancelButton;
			Size = new Size(350, 298);
		}

		protected override void OnDestroyControls()
		{
			// Interlocked.Exchange sets each field to null and hands the old control to using,
			// which disposes it. A null field is skipped, so calling this again does nothing.
			using (Interlocked.Exchange(ref _DescriptionLabel, null)) { }
			using (Interlocked.Exchange(ref _ReissueSectionList, null)) { }

			// The commanding adapter is removed before the Ok button is disposed. The finally
			// block still disposes the button if the removal throws.
			var temp = Interlocked.Exchange(ref _OkButton, null);
			try
			{
				if (temp != null)
				{
					temp.RemoveCommandingAdapter();
				}
			}
			finally
			{
				if (temp != null) temp.Dispose();
			}

			using (Interlocked.Exchange(ref _OkCommandingAdapter, null)) { }
			using (Interlocked.Exchange(ref _CancelButton, null)) { }

			base.OnDestroyControls();
		}

		protected override void OnLayoutControls(Rectangle targetBounds)
		{
			// With target (0,0,340,288), label height 20 and button size 75x23: the label is
			// (0,0,340,20) and the list runs from y=25 to 288-23-5=260. Ok is at
			// x=340-(75+5+75)=185, y=265, and Cancel is at x=185+75+5=265, so Cancel ends flush at
			// the right edge 340.
			var descriptionLabelHeight = MeasureDescriptionLabelHeight;
			var descriptionLabelBounds = new Rectangle(targetBounds.X, targetBounds.Y, targetBounds.Width, descriptionLabelHeight);

			// The Cancel button's preferred size is used for both buttons, so they are always the
			// same size.
			var buttonSize = MeasureCancelButtonSize;

			var reissueSectionListBounds = Rectangle.FromLTRB(targetBounds.X, descriptionLabelBounds.Bottom + _InnerMargin.Height
				, targetBounds.Right, targetBounds.Bottom - buttonSize.Height - _InnerMargin.Height);

			var okButtonBounds = new Rectangle(targetBounds.Right - (buttonSize.Width + _InnerMargin.Width + buttonSize.Width), reissueSectionListBounds.Bottom + _InnerMargin.Height,
				buttonSize.Width, buttonSize.Height);

			var cancelButtonBounds = new Rectangle(okButtonBounds.Right + _InnerMargin.Width, okButtonBounds.Y,
				buttonSize.Width, buttonSize.Height);

			// Bounds are assigned only when they differ, so a child is not moved or resized for
			// nothing.
			if (_DescriptionLabel.Bounds != descriptionLabelBounds)
			{
				_DescriptionLabel.Bounds = descriptionLabelBounds;
			}

			if (_ReissueSectionList.Bounds != reissueSectionListBounds)
			{
				_ReissueSectionList.Bounds = reissueSectionListBounds;
			}

			if (_OkButton.Bounds != okButtonBounds)
			{
				_OkButton.Bounds = okButtonBounds;
			}

			if (_CancelButton.Bounds != cancelButtonBounds)
			{
				_CancelButton.Bounds = cancelButtonBounds;
			}
		}

		private static void SetListValues(CheckedListBox control, IEnumerable<IReissueItem> items)
		{
			var itemsArray = items.ToArray();
			var itemsDisplay = itemsArray.Cast<Object>().ToArray();
			control.Items.AddRange(itemsDisplay);

			for (var itemIndex = 0; itemIndex < itemsArray.Length; itemIndex++)
			{
				var item = itemsArray[itemIndex];
				// Items are checked by position, so itemIndex matches the index AddRange gave the
				// item only when the list started empty.
				if (item.DefaultSelected)
				{
					control.SetItemChecked(itemIndex, true);
				}
			}
		}
	}
}
