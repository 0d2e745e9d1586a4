/*
 * Turns view-controller clicks into runs of the item's command, and attaches the click handler
 * only while the item has a command. With the first view controller it also listens to the item's
 * CommandChanged and CommandParameterChanged events, and it drops them with the last. Two int
 * flags, changed through Interlocked, block overlapping command runs and record whether the click
 * handler is attached.
 */
using System;
using System.Threading;

using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
	internal abstract class CommandingBinding<TVisualToolItem, TViewController>
		: VisualToolItemBinding<TVisualToolItem, TViewController>
		where TVisualToolItem : class, ICommandingVisualToolItem
		where TViewController : class, ICommandingViewController
	{
		#region Constructors

		protected CommandingBinding([NotNull] TVisualToolItem item)
			: base(item)
		{
		}

		#endregion

		#region Fields

		/// <summary>
		/// Holds 1 while TryExecute runs and 0 otherwise, so clicks that arrive meanwhile,
		/// including clicks raised from inside the command, are ignored.
		/// </summary>
		private int _IsInvokingCommand;
		/// <summary>
		/// Holds 1 after OnClick was added to a view controller and 0 after it was removed; one
		/// flag is shared by all controllers of this binding.
		/// </summary>
		private int _SubscribeClickState;

		#endregion

		#region Constants

		private const string COMMAND_CHANGED = "CommandChanged";
		private const string COMMAND_PARAMETER_CHANGED = "CommandParameterChanged";

		#endregion

		#region Event handlers

		private void OnClick(object sender, EventArgs e)
		{
			TVisualToolItem item;
			// The exchange succeeds only when the flag was 0, so re-entrant or concurrent clicks
			// return at once, as do clicks after the item is collected.
			if (TryGetItem(out item) && Interlocked.CompareExchange(ref _IsInvokingCommand, 1, 0) == 0)
			{
				try
				{
					item.TryExecute();
				}
				finally
				{
					// This runs in finally so an exception from the command does not block later
					// clicks.
					Interlocked.Exchange(ref _IsInvokingCommand, 0);
				}
			}
		}

		protected virtual void OnCommandChanged(object sender, EventArgs e)
		{
			UpdateViewControllers(UpdateClickSubscription);
		}

		protected virtual void OnCommandParameterChanged(object sender, EventArgs e)
		{

		}

		#endregion

		#region Private methods

		private void CheckSubscribeClick(TVisualToolItem item, TViewController viewController)
		{
			// Nothing is attached when the item has no command, and only the caller that moves the
			// flag from 0 to 1 attaches the handler.
			bool subscribe = item.Command != null && Interlocked.CompareExchange(ref _SubscribeClickState, 1, 0) == 0;
			if (subscribe)
			{
				viewController.AddClickEventHandler(OnClick);
			}
		}

		private void CheckUnsubscribeClick(TViewController viewController)
		{
			// The handler is removed only when the flag moves from 1 to 0, so unsubscribing
			// without a prior subscribe does nothing.
			bool unsubscribe = !(Interlocked.CompareExchange(ref _SubscribeClickState, 0, 1) == 1);
			if (!unsubscribe)
			{
				viewController.RemoveClickEventHandler(OnClick);
			}
		}

		private void UpdateClickSubscription(TVisualToolItem item, TViewController viewController)
		{
			// Unsubscribing first resets the flag, so the check below can attach again or leave
			// the controller detached when the new command is null.
			CheckUnsubscribeClick(viewController);
			CheckSubscribeClick(item, viewController);
		}

		#endregion

		#region Overriden protected members

		protected override void OnFirstViewControllerAdded(TVisualToolItem item)
		{
			base.OnFirstViewControllerAdded(item);

			AddWeakEventHandler<EventHandler>(item, COMMAND_CHANGED, OnCommandChanged);
			AddWeakEventHandler<EventHandler>(item, COMMAND_PARAMETER_CHANGED, OnCommandParameterChanged);
		}

		protected override void OnLastViewControllerRemoved(TVisualToolItem item)
		{
			RemoveWeakEventHandler<EventHandler>(item, COMMAND_CHANGED, OnCommandChanged);
			RemoveWeakEventHandler<EventHandler>(item, COMMAND_PARAMETER_CHANGED, OnCommandParameterChanged);

			base.OnLastViewControllerRemoved(item);
		}

		protected override void OnViewControllerAdded(TVisualToolItem item, TViewController viewController)
		{
			base.OnViewControllerAdded(item, viewController);

			CheckSubscribeClick(item, viewController);
		}

		protected override void OnViewControllerRemoved(TVisualToolItem item, TViewController viewController)
		{
			CheckUnsubscribeClick(viewController);

			base.OnViewControllerRemoved(item, viewController);
		}

		#endregion
	}
}
