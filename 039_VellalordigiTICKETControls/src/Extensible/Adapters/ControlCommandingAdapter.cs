namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

	/// <summary>
	/// Provides <see cref="Control">Control</see> extension methods for synchronizing the <see cref="Control.Enabled">Enabled</see> property.
	/// </summary>
	public static class ControlCommandingAdapter
	{
		/// <summary>
		/// Adds a synchronization algorithm that synchronizes the <see cref="Control.Enabled">Enabled</see> property of a source <see cref="Control">Control</see> based on whether the associated target's <see cref="System.Windows.Input.ICommand.CanExecute">CanExecute</see> is <see langword="true" />.
		/// </summary>
		/// <param name="source">
		/// The source <see cref="Control">Control</see>.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="source" /> is <see langword="null" />.
		/// </exception>
		public static ICommandingAdapter AddCommandingAdapter([NotNull] this Control source)
		{
			// Checked here so a null control throws before the proxy manager is reached.
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			return ExtensibleProxyManager.Add<ControlCommandingAdapter<Control>>(source);
		}

		/// <summary>
		/// Adds a synchronization algorithm that synchronizes the <see cref="Control.Enabled">Enabled</see> property of a source <see cref="Control">Control</see> based on whether the associated target's <see cref="System.Windows.Input.ICommand.CanExecute">CanExecute</see> is <see langword="true" />.
		/// </summary>
		/// <param name="source">
		/// The source <see cref="Control">Control</see>.
		/// </param>
		/// <param name="command">
		/// The <see cref="System.Windows.Input.ICommand" />.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="source" /> is <see langword="null" />.
		/// </exception>
		public static ICommandingAdapter AddCommandingAdapter([NotNull] this Control source, System.Windows.Input.ICommand command, Object commandParameter)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// The adapter is attached before Command and CommandParameter are set, so both take
			// effect on an adapter already bound to the control.
			var commandingAdapter = AddCommandingAdapter(source);
			commandingAdapter.Command			= command;
			commandingAdapter.CommandParameter	= commandParameter;

			return commandingAdapter;
		}

		/// <summary>
		/// Adds a synchronization algorithm that synchronizes the <see cref="Control.Enabled">Enabled</see> property of a source <see cref="Control">Control</see> based on whether the associated target's <see cref="System.Windows.Input.ICommand.CanExecute">CanExecute</see> is <see langword="true" />.
		/// </summary>
		/// <param name="source">
		/// The source <see cref="Control">Control</see>.
		/// </param>
		/// <param name="command">
		/// The <see cref="System.Windows.Input.ICommand" />.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="source" /> is <see langword="null" />.
		/// </exception>
		public static ICommandingAdapter AddCommandingAdapter([NotNull] this Control source, System.Windows.Input.ICommand command)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// Same as the three-argument overload with a null command parameter.
			return source.AddCommandingAdapter(command, null);
		}

		/// <summary>
		/// Determines whether a source <see cref="Control">Control</see> has associated <see cref="ICommandingAdapter">ICommandingAdapter</see>.
		/// </summary>
		/// <param name="source">
		/// The source <see cref="Control">Control</see>.
		/// </param>
		public static Boolean ContainsCommandingAdapterControl(this Control source)
		{
			// Finds only adapters added through these methods, which key them as
			// ControlCommandingAdapter<Control>.
			return ExtensibleProxyManager.Contains<ControlCommandingAdapter<Control>>(source);
		}

		/// <summary>
		/// Removes a previously added <see cref="ICommandingAdapter">ICommandingAdapter</see> from a source <see cref="Control">Control</see>.
		/// </summary>
		/// <param name="source">
		/// The source <see cref="Control">Control</see>.
		/// </param>
		public static Boolean RemoveCommandingAdapter(this Control source)
		{
			// Returns false when no adapter of this key was attached.
			return ExtensibleProxyManager.Remove<ControlCommandingAdapter<Control>>(source);
		}
	}
}
