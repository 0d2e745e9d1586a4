using Vellalor.digiTICKET.Utilities.Annotations;

using System.Windows.Forms;

using ICommand = System.Windows.Input.ICommand;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Provides <see cref="ToolStripStatusLabel"/> objects with the ability to use commands.
    /// </summary>

    public static class ToolStripStatusLabelCommandingAdapter
    {
        #region AddCommandingAdapter Methods

        /// <summary>
        /// Adds a commanding adapter to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The commanding adapter.</returns>

        [NotNull]
        public static ICommandingAdapter AddCommandingAdapter([NotNull] this ToolStripStatusLabel source)
        {
            return source.AddCommandingAdapter(false);
        }

        /// <summary>
        /// Adds a commanding adapter to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="doubleClick">When overridden in a derived class, gets or sets a value indicating whether this adapter should invoke on a double-click.</param>
        /// <returns>The commanding adapter.</returns>

        [NotNull]
        public static ICommandingAdapter AddCommandingAdapter([NotNull] this ToolStripStatusLabel source, bool doubleClick)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // Keyed on ToolStripItemCommandingAdapter<ToolStripStatusLabel>; Contains and Remove
            // below must use the identical type argument to find this adapter.
            var adapter = Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add<ToolStripItemCommandingAdapter<ToolStripStatusLabel>>(source);

            // Set immediately after attaching, before any command is assigned, so the click mode
            // is fixed before the command can be invoked.
            adapter.InvokeOnDoubleClick = doubleClick;

            return adapter;
        }

        /// <summary>
        /// Adds a commanding adapter to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="doubleClick">When overridden in a derived class, gets or sets a value indicating whether this adapter should invoke on a double-click.</param>
        /// <param name="command">The command.</param>
        /// <returns>The commanding adapter.</returns>

        [NotNull]
        public static ICommandingAdapter AddCommandingAdapter([NotNull] this ToolStripStatusLabel source, bool doubleClick, ICommand command)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // A null command parameter is passed on explicitly, so this overload leaves
            // CommandParameter null.
            return source.AddCommandingAdapter(doubleClick, command, null);
        }

        /// <summary>
        /// Adds a commanding adapter to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="command">The command.</param>
        /// <returns>The commanding adapter.</returns>

        [NotNull]
        public static ICommandingAdapter AddCommandingAdapter([NotNull] this ToolStripStatusLabel source, ICommand command)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // Defaults to single click and a null command parameter.
            return source.AddCommandingAdapter(false, command, null);
        }

        /// <summary>
        /// Adds a commanding adapter to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="doubleClick">When overridden in a derived class, gets or sets a value indicating whether this adapter should invoke on a double-click.</param>
        /// <param name="command">The command.</param>
        /// <param name="commandParameter">The command parameter.</param>
        /// <returns>The commanding adapter.</returns>

        [NotNull]
        public static ICommandingAdapter AddCommandingAdapter([NotNull] this ToolStripStatusLabel source, bool doubleClick, ICommand command, object commandParameter)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // Goes through the two-argument overload so that attaching and the double-click flag
            // are handled in one place.
            var adapter = source.AddCommandingAdapter(doubleClick);

            // Command is set before CommandParameter, so for a moment the command is attached with
            // no parameter.
            adapter.Command = command;
            adapter.CommandParameter = commandParameter;

            return adapter;
        }

        /// <summary>
        /// Adds a commanding adapter to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="command">The command.</param>
        /// <param name="commandParameter">The command parameter.</param>
        /// <returns>The commanding adapter.</returns>

        [NotNull]
        public static ICommandingAdapter AddCommandingAdapter([NotNull] this ToolStripStatusLabel source, ICommand command, object commandParameter)
        {
            // Unlike the other overloads this one has no null check of its own; a null source is
            // caught by the overload it calls.
            return source.AddCommandingAdapter(false, command, commandParameter);
        }

        #endregion

        /// <summary>
        /// Queries whether there is a commanding adapter attached to the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>Whether this instance contains the commanding adapter</returns>

        public static bool ContainsCommandingAdapter([NotNull] this ToolStripStatusLabel source)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<ToolStripItemCommandingAdapter<ToolStripStatusLabel>>(source);
        }

        /// <summary>
        /// Removes the commanding adapter from the specified source.
        /// </summary>
        /// <param name="source">The commanding adapter source.</param>
        /// <returns>Whether this instance contained the commanding adapter</returns>

        public static bool RemoveCommandingAdapter([NotNull] this ToolStripStatusLabel source)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<ToolStripItemCommandingAdapter<ToolStripStatusLabel>>(source);
        }
    }
}
