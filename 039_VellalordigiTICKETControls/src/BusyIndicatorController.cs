/*
 * Holds the settings of a busy indicator in fields: whether it can be cancelled and with what
 * command, caption, title, two status texts, and whether it has a progress bar with its style,
 * range and value. Each change is pushed to the view only when the base class reports an existing
 * one; otherwise the value waits in its field. When the base class asks for a view, TryCreateView
 * builds one from the stored fields and subscribes to its Shown event, which the controller
 * re-raises as its own Shown. DestroyView removes that subscription before handing the view back
 * to the base class. The header, toolbar and status strip hooks decline to supply anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Input;

using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls
{
	public class BusyIndicatorController :
		FormControllerBase<BusyIndicatorView>
	{
		/// <summary>
		/// Defaults are cancellable, with a marquee progress bar from 0 to 100 and empty strings for
		/// every text.
		/// </summary>
		bool _CanCancel = true;
		ICommand _CancelCommand;
		string _Caption = string.Empty;
		bool _HasProgressBar = true;
		int _ProgressMaximum = 100;
		int _ProgressMinimum;
		ProgressBarStyle _ProgressStyle = ProgressBarStyle.Marquee;
		int _ProgressValue;
		string _Status1 = string.Empty;
		string _Status2 = string.Empty;
		string _Title = string.Empty;

		/// <summary>
		/// Raised with the controller as sender each time a view it created raises Shown.
		/// </summary>
		public event EventHandler Shown;

		/// <summary>
		/// Every accessor of every property first calls EnsureNotDisposed, so reads and writes both
		/// fail once the controller is disposed.
		/// </summary>
		public bool CanCancel
		{
			get
			{
				EnsureNotDisposed();
				return _CanCancel;
			}
			set
			{
				EnsureNotDisposed();

				// Assigning the current value again does nothing; only a real change reaches the
				// view.
				if (_CanCancel != value)
				{
					_CanCancel = value;
					OnCanCancelChanged(value);
				}
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				EnsureNotDisposed();
				return _CancelCommand;
			}
			set
			{
				EnsureNotDisposed();

				// ICommand is compared by reference, so only a different instance counts as a
				// change and reaches the view.
				if (_CancelCommand != value)
				{
					ICommand oldValue = _CancelCommand;
					_CancelCommand = value;
					OnCancelCommandChanged(oldValue, value);
				}
			}
		}

		public string Caption
		{
			get
			{
				EnsureNotDisposed();
				return _Caption;
			}
			set
			{
				EnsureNotDisposed();

				// Strings compare by value, so assigning an equal text is ignored, but switching
				// between null and empty counts as a change.
				if (_Caption != value)
				{
					_Caption = value;
					OnCaptionChanged(value);
				}
			}
		}

		public bool HasProgressBar
		{
			get
			{
				EnsureNotDisposed();
				return _HasProgressBar;
			}
			set
			{
				EnsureNotDisposed();

				if (_HasProgressBar != value)
				{
					_HasProgressBar = value;
					OnHasProgressBarChanged(value);
				}
			}
		}

		public int ProgressMaximum
		{
			get
			{
				EnsureNotDisposed();
				return _ProgressMaximum;
			}
			set
			{
				EnsureNotDisposed();

				// Neither the range nor the value is checked here; numbers go to the view exactly
				// as given.
				if (_ProgressMaximum != value)
				{
					_ProgressMaximum = value;
					OnProgressMaximumChanged(value);
				}
			}
		}

		public int ProgressMinimum
		{
			get
			{
				EnsureNotDisposed();
				return _ProgressMinimum;
			}
			set
			{
				EnsureNotDisposed();

				if (_ProgressMinimum != value)
				{
					_ProgressMinimum = value;
					OnProgressMinimumChanged(value);
				}
			}
		}

		public ProgressBarStyle ProgressStyle
		{
			get
			{
				EnsureNotDisposed();
				return _ProgressStyle;
			}
			set
			{
				EnsureNotDisposed();

				if (_ProgressStyle != value)
				{
					_ProgressStyle = value;
					OnProgressStyleChanged(value);
				}
			}
		}

		public int ProgressValue
		{
			get
			{
				EnsureNotDisposed();
				return _ProgressValue;
			}
			set
			{
				EnsureNotDisposed();

				if (_ProgressValue != value)
				{
					_ProgressValue = value;
					OnProgressValueChanged(value);
				}
			}
		}

		public string Status1
		{
			get
			{
				EnsureNotDisposed();
				return _Status1;
			}
			set
			{
				EnsureNotDisposed();

				if (_Status1 != value)
				{
					_Status1 = value;
					OnStatus1Changed(value);
				}
			}
		}

		public string Status2
		{
			get
			{
				EnsureNotDisposed();
				return _Status2;
			}
			set
			{
				EnsureNotDisposed();

				if (_Status2 != value)
				{
					_Status2 = value;
					OnStatus2Changed(value);
				}
			}
		}

		public string Title
		{
			get
			{
				EnsureNotDisposed();
				return _Title;
			}
			set
			{
				EnsureNotDisposed();

				if (_Title != value)
				{
					_Title = value;
					OnTitleChanged(value);
				}
			}
		}

		/// <summary>
		/// Unsubscribes OnViewShown so a destroyed view no longer triggers the controller's Shown
		/// event, then lets the base class finish. A null view throws.
		/// </summary>
		protected override void DestroyView([Utilities.Annotations.NotNull] BusyIndicatorView value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }

			value.Shown -= OnViewShown;
			base.DestroyView(value);
		}

		/// <summary>
		/// Each On…Changed helper follows this pattern: update the view if one exists, else do
		/// nothing, because TryCreateView copies the field later.
		/// </summary>
		private void OnCanCancelChanged(bool value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.CanCancel = value;
			}
		}

		/// <summary>
		/// Only the new command is passed to the view.
		/// </summary>
		private void OnCancelCommandChanged(ICommand oldValue, ICommand newValue)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.CancelCommand = newValue;
			}
		}

		private void OnCaptionChanged(string value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.Caption = value;
			}
		}

		private void OnHasProgressBarChanged(bool value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.HasProgressBar = value;
			}
		}

		private void OnProgressMaximumChanged(int value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.ProgressMaximum = value;
			}
		}

		private void OnProgressMinimumChanged(int value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.ProgressMinimum = value;
			}
		}

		private void OnProgressStyleChanged(ProgressBarStyle value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.ProgressStyle = value;
			}
		}

		private void OnProgressValueChanged(int value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.ProgressValue = value;
			}
		}

		private void OnStatus1Changed(string value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.Status1 = value;
			}
		}

		private void OnStatus2Changed(string value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.Status2 = value;
			}
		}

		private void OnTitleChanged(string value)
		{
			BusyIndicatorView view;
			if (TryGetExistingView(out view))
			{
				view.Title = value;
			}
		}

		private void OnViewShown(object sender, EventArgs e)
		{
			OnViewShown();
		}

		/// <summary>
		/// The handler list is copied to a local first so that a subscriber removed between the
		/// null check and the call cannot leave a null delegate to invoke.
		/// </summary>
		private void OnViewShown()
		{
			EventHandler temp = Shown;

			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returning false with a null result tells the base class this controller has no header;
		/// the two methods below do the same for status strip and toolbar items.
		/// </summary>
		protected override bool TryCreateHeader(ViewContext context, out Control result)
		{
			result = null;
			return false;
		}

		protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			result = null;
			return false;
		}

		protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			result = null;
			return false;
		}

		/// <summary>
		/// A null context produces no view and returns false. Otherwise the new view gets every
		/// stored setting.
		/// </summary>
		protected override bool TryCreateView(ViewContext context, out BusyIndicatorView result)
		{
			result = null;

			if (context != null)
			{
				result = new BusyIndicatorView(context);
				result.CanCancel = _CanCancel;
				result.CancelCommand = _CancelCommand;
				result.Caption = _Caption;
				result.HasProgressBar = _HasProgressBar;
				result.ProgressStyle = _ProgressStyle;
				result.ProgressMinimum = _ProgressMinimum;
				result.ProgressMaximum = _ProgressMaximum;
				result.ProgressValue = _ProgressValue;
				result.Status1 = _Status1;
				result.Status2 = _Status2;
				// Title and Caption both set the view's window text; an empty title keeps the caption.
				if (!string.IsNullOrEmpty(_Title))
					result.Title = _Title;
				// The view's Shown is subscribed only after all properties are copied; DestroyView
				// removes this same handler.
				result.Shown += OnViewShown;
			}

			return (result != null);
		}
	}
}
