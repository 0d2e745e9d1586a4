namespace Vellalor.digiTICKET.Controls.Extensible.Adapters {
    using System;
    using System.Windows.Forms;
    using System.Windows.Input;

    using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
    

    /// <summary>Provides methods that support source extensibility.</summary>
    public static class MenuItemCommandingAdapter
    {
        #region Public Methods

        /// <summary>Adds commanding adapter.</summary>
        /// <param name="source">The source <see cref="MenuItem"/> is extended.</param>
        /// <returns>An instance of <see cref="ICommandingAdapter"/> associated with the specified component.</returns>
        public static ICommandingAdapter AddCommandingAdapter(this MenuItem source)
        {
            // Creation of the adapter instance is left to ExtensibleProxyManager; the generic type
            // argument decides which adapter is attached.
            return ExtensibleProxyManager.Add<MenuItemCommandingAdapter<MenuItem>>(source);
        }

        /// <summary>Adds commanding adapter.</summary>
        /// <param name="source">The source <see cref="MenuItem"/> is extended.</param>
        /// <param name="command">The command to invoke.</param>
        /// <returns>An instance of <see cref="ICommandingAdapter"/> associated with the specified component.</returns>
        public static ICommandingAdapter AddCommandingAdapter(this MenuItem source, ICommand command)
        {
            return AddCommandingAdapter(source, command, null);
        }

        /// <summary>Adds commanding adapter.</summary>
        /// <param name="source">The source <see cref="MenuItem"/> is extended.</param>
        /// <param name="command">The command to invoke.</param>
        /// <param name="commandParameter">The parameter to pass to the command.</param>
        /// <returns>An instance of <see cref="ICommandingAdapter"/> associated with the specified component.</returns>
        public static ICommandingAdapter AddCommandingAdapter(this MenuItem source, ICommand command, object commandParameter)
        {
            // Command and parameter are set after the adapter is attached, so the adapter exists
            // with no command until these two assignments run.
            var bridge = AddCommandingAdapter(source);
            bridge.Command = command;
            // A null parameter is passed on to the command as is; the one-argument overload always
            // uses null.
            bridge.CommandParameter = commandParameter;
            return bridge;
        }

        /// <summary>Determines whether this control contains commanding adapter.</summary>
        /// <param name="source">The source <see cref="MenuItem"/> is extended.</param>
        /// <returns>true if commanding adapter is added to the source, else false.</returns>
        public static bool ContainsCommandingAdapter(this MenuItem source)
        {
            return ExtensibleProxyManager.Contains<MenuItemCommandingAdapter<MenuItem>>(source);
        }

        /// <summary>Removes commanding adapter.</summary>
        /// <param name="source">The source <see cref="MenuItem"/> is extended.</param>
        /// <returns>true if the component is extended, else false.</returns>
        public static bool RemoveCommandingAdapter(this MenuItem source)
        {
            return ExtensibleProxyManager.Remove<MenuItemCommandingAdapter<MenuItem>>(source);
        }

        #endregion
    }

    /// <summary>
    /// Clicks on the menu item are the only source of command invocations for this adapter.
    /// </summary>
    class MenuItemCommandingAdapter<TComponent> : CommandingAdapterBase<TComponent> where TComponent : MenuItem
    {
        #region Protected Methods

        protected override void CommandHandlerAdd(TComponent component, EventHandler handler)
        {
            component.Click += handler;
        }

        protected override void CommandHandlerRemove(TComponent component, EventHandler handler)
        {
            component.Click -= handler;
        }

        /// <summary>
        /// MenuItem has no enabled-changed event, so changes made directly to Enabled are not
        /// reported back to the adapter.
        /// </summary>
        protected override void EnabledChangedHandlerAdd(TComponent component, EventHandler handler)
        {
            // Not supported by common control.
        }

        protected override void EnabledChangedHandlerRemove(TComponent component, EventHandler handler)
        {
            // Not supported by common control.
        }

        protected override bool EnabledGet(TComponent component)
        {
            return component.Enabled;
        }

        /// <summary>
        /// The enabled state is pushed onto the menu item only through this setter.
        /// </summary>
        protected override void EnabledSet(TComponent component, bool value)
        {
            component.Enabled = value;
        }

        protected override string GetText(TComponent component)
        {
            return component.Text;
        }

        #endregion
    }
}
