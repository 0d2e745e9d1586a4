/*
 * Provides list view data bindings built from column configuration settings and keeps those
 * bindings in step with the settings. Assigning new settings stores them, rebuilds the bindings,
 * and then runs the change hook with the old and new settings.
 */
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Providers;

namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    public class ListViewConfigurationColumnItemProvider : ListViewDataBindingItemProvider
    {
        private IEnumerable<ConfigurationSettings.ColumnInfoSettings> _ColumnInfoSettings;
        
        /// <summary>
        /// Changes are detected by reference only, and null settings give null bindings.
        /// </summary>
        public IEnumerable<ConfigurationSettings.ColumnInfoSettings> ColumnInfoSettings { get { return this._ColumnInfoSettings; } set { if (this._ColumnInfoSettings != value) { IEnumerable<ConfigurationSettings.ColumnInfoSettings> oldValue = this._ColumnInfoSettings; this._ColumnInfoSettings = value; this.DataBindings = value == null ? null : value.AsDataBindings(); this.OnColumnInfoSettingsChanged(oldValue, value); } } }

        public ListViewConfigurationColumnItemProvider() : base() {}

        /// <summary>
        /// Copies the settings into an array once, so the bindings and the stored settings come
        /// from the same snapshot. The constructors do not run the change hook.
        /// </summary>
        public ListViewConfigurationColumnItemProvider(IEnumerable<ConfigurationSettings.ColumnInfoSettings> columnInfoSettings) : this(columnInfoSettings.ToArray()) {}

        private ListViewConfigurationColumnItemProvider(ConfigurationSettings.ColumnInfoSettings[] columnInfoSettings) : base(columnInfoSettings.AsDataBindings())
        {
            this._ColumnInfoSettings = columnInfoSettings;
        }

        /// <summary>
        /// Runs after setting ColumnInfoSettings has rebuilt the bindings from the new settings.
        /// </summary>
        protected virtual void OnColumnInfoSettingsChanged(IEnumerable<ConfigurationSettings.ColumnInfoSettings> oldValue, IEnumerable<ConfigurationSettings.ColumnInfoSettings> newValue) {}
    }
}
