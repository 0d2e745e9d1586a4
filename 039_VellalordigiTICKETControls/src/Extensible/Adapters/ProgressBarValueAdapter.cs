/*
 * Extension methods that add, find and remove an integer value adapter on an ExtensibleProgressBar
 * through ExtensionHelper. The adapter classes only supply names. ValueAdapter tells its
 * GetSetPropertyValueAdapterBase to use the property "Value" and the event "ValueChanged", and the
 * progress-bar variant replaces the event name with null. The static class and the generic class
 * share one name and differ only by type-parameter count.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ProgressBarValueAdapter
    {
        #region Methods
        public static IValueAdapter<int> AddValueAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
        {
            return ExtensionHelper<ExtensibleProgressBar>.Add<ProgressBarValueAdapter<ExtensibleProgressBar>>(source);
        }

        public static bool ContainsValueAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
        {
            return ExtensionHelper<ExtensibleProgressBar>.Contains<ProgressBarValueAdapter<ExtensibleProgressBar>>(source);
        }

        public static bool RemoveValueAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
        {
            return ExtensionHelper<ExtensibleProgressBar>.Remove<ProgressBarValueAdapter<ExtensibleProgressBar>>(source);
        }
        #endregion
    }
    internal class ValueAdapter<TComponent, TValue> : GetSetPropertyValueAdapterBase<TComponent, TValue>, IValueAdapter<TValue>
        where TComponent : class, System.ComponentModel.IComponent, Utilities.Synchronization.ISynchronizable, System.ServiceModel.IExtensibleObject<TComponent>
    {
        #region Properties
        protected override string ChangedEventName => "ValueChanged";
        protected override string PropertyName => "Value";
        #endregion
    }
    /// <summary>
    /// Fixes TValue to int, matching the IValueAdapter&lt;int&gt; that the extension methods
    /// return.
    /// </summary>
    internal class ProgressBarValueAdapter<TComponent> : ValueAdapter<TComponent, int>
        where TComponent : ProgressBarCF, Utilities.Synchronization.ISynchronizable, System.ServiceModel.IExtensibleObject<TComponent>
    {
        #region Properties
        /// <summary>
        /// Null in place of "ValueChanged", so no change event is named for ProgressBarCF.
        /// </summary>
        protected override string ChangedEventName => null;
        #endregion
    }
}
