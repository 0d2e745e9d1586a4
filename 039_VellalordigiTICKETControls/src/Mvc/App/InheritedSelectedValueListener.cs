/*
 * Tracks the TValue selected at the end of a chain of nested selectable controllers starting at a
 * root, and reports changes through SelectedValueChanged. On the first read of SelectedValue it
 * walks down from the root, subscribing to each selectable controller it passes, until one selects
 * a TValue or the chain ends. When any subscribed controller reports a new selection, the links
 * below it are unsubscribed and dropped, the walk is redone from that controller, and the result
 * is stored through the private setter, which raises the event only when the reference changes.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Mvc.App
{
	class InheritedSelectedValueListener<TValue> : Disposable
		where TValue :
			class
	{
		#region SelectedValueChanged

		public event EventHandler<ValueChangedFromEventArgs<TValue>> SelectedValueChanged;

		#endregion

		#region Constructors

		public InheritedSelectedValueListener(ISelectableController rootController)
		{
			_RootController = rootController;
		}

		#endregion

		#region Properties

		public TValue SelectedValue
		{
			get
			{
				EnsureGotController();

				return _SelectedValue;
			}
			private set
			{
				// Reference comparison, since TValue is constrained to classes; assigning the same
				// instance raises nothing.
				if (_SelectedValue != value)
				{
					var old = _SelectedValue;
					
					_SelectedValue = value;
					
					OnSelectedControllerChanged(old, value);
				}
			}
		}

		#endregion

		#region Methods

		#region AddSelectableController

		private void AddSelectableController(ISelectableController selectableController)
		{
			// Every controller in the list is subscribed; RemoveSelectableController and Dispose
			// rely on the list to undo that.
			selectableController.SelectedControllerChanged += OnSelectedControllerChanged;
			_SelectableControllerChain.Add(selectableController);
		}

		#endregion
		#region EnsureGotController

		private void EnsureGotController()
		{
			// Runs once; until then nothing is subscribed, so no change events can arrive before
			// the first read.
			if (!_GotSelectedController)
			{
				_SelectableControllerChain = new List<ISelectableController>();
				
				AddSelectableController(_RootController);
				
				var targetController = FindTargetSelectableController(_RootController);
				// Written to the field, not the setter, so the initial load raises no
				// SelectedValueChanged; null when the walk ends at a controller whose selection is
				// neither a TValue nor selectable.
				_SelectedValue = targetController.SelectedController as TValue;

				_GotSelectedController = true;
			}
		}

		#endregion
		#region FindTargetSelectableController

		/// <summary>
		/// The starting controller is not added here; each caller has already put it in the chain.
		/// </summary>
		private ISelectableController FindTargetSelectableController(ISelectableController value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			var result = value;

			var targetController = value;
			// Stops when the current controller selects a TValue, or when its selection is not
			// selectable, null included; e.g. root selects selectable A, which selects a TValue: A
			// is added and returned.
			while (!(targetController.SelectedController is TValue)
					&& (targetController = targetController.SelectedController as ISelectableController) != null)
			{
				AddSelectableController(targetController);
				result = targetController;
			}

			return result;
		}

		#endregion
		#region OnSelectedControllerChanged

		private void OnSelectedControllerChanged(Object sender,
			ValueChangedEventArgs<INestedController> e)
		{
			var selectableController = (ISelectableController)sender;

			// Only controllers in the chain are subscribed, so a sender missing from it means the
			// list and the subscriptions are out of step.
			var index = _SelectableControllerChain.IndexOf(selectableController);
			if (index < 0)
			{
				throw new InvalidOperationException();
			}

			// Walks backwards from the tail so removals do not shift entries still to visit, and
			// the sender itself stays; e.g. with [root, A, B] and A changing, B is removed and the
			// walk restarts at A.
			for (var i = _SelectableControllerChain.Count - 1; i > index; i--)
			{
				RemoveSelectableController(_SelectableControllerChain[i]);
			}
			
			var targetController = FindTargetSelectableController(selectableController) as ISelectableController;

			// Goes through the setter so SelectedValueChanged fires only when the result differs.
			SelectedValue = targetController.SelectedController as TValue;
		}

		private void OnSelectedControllerChanged(TValue oldValue,
			TValue newValue)
		{
			var ev = SelectedValueChanged;
			if (ev != null)
			{
				ev(this, new ValueChangedFromEventArgs<TValue>(newValue, oldValue));
			}
		}

		#endregion
		#region RemoveSelectableController

		private void RemoveSelectableController(ISelectableController selectableController)
		{
			selectableController.SelectedControllerChanged -= OnSelectedControllerChanged;
			_SelectableControllerChain.Remove(selectableController);
		}

		#endregion

		#region Dispose

		protected override void Dispose(Boolean disposing)
		{
			// Null when SelectedValue was never read, since the chain is built lazily.
			if (_SelectableControllerChain != null)
			{
				foreach (var selectableController in _SelectableControllerChain)
				{
					selectableController.SelectedControllerChanged -= OnSelectedControllerChanged;
				}
				_SelectableControllerChain = null;
			}

			// Clears outside subscribers so the listener keeps no references to them after
			// disposal.
			SelectedValueChanged = null;

			_RootController = null;

			base.Dispose(disposing);
		}

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// Not reset by Dispose, so a read after disposal does not rebuild the chain.
		/// </summary>
		private Boolean _GotSelectedController;
		private ISelectableController _RootController;
		private IList<ISelectableController> _SelectableControllerChain;
		private TValue _SelectedValue;

		#endregion
	}
}
