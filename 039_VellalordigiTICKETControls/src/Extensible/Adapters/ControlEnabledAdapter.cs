/*
 * Extension methods that attach, look up and detach two adapters on an extensible control: one for
 * its enabled state and one for its back color. Each method only forwards to ExtensionHelper,
 * naming the concrete adapter type closed over the same TComponent. So Add, Contains and Remove
 * for one adapter all refer to a single type. The constraint requires a Control that is
 * synchronizable and is its own extensible owner.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ControlEnabledAdapter
    {
        #region Methods

        /// <summary>
        /// The result comes back as IEnabledAdapter, the only handle callers get to the
        /// EnabledAdapter instance.
        /// </summary>
        public static IEnabledAdapter AddEnabledAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Add<EnabledAdapter<TComponent>>(source);
        }

        public static bool ContainsEnabledAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Contains<EnabledAdapter<TComponent>>(source);
        }

        public static bool RemoveEnabledAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Remove<EnabledAdapter<TComponent>>(source);
        }

        #endregion
    }

    public static class ControlBackColorAdapter
    {
        #region Methods

        /// <summary>
        /// Same pattern as the enabled adapter, with the result exposed as IColorAdapter.
        /// </summary>
        public static IColorAdapter AddBackColorAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Add<BackColorAdapter<TComponent>>(source);
        }

        public static bool ContainsBackColorAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Contains<BackColorAdapter<TComponent>>(source);
        }

        public static bool RemoveBackColorAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Remove<BackColorAdapter<TComponent>>(source);
        }

        #endregion
    }
}
