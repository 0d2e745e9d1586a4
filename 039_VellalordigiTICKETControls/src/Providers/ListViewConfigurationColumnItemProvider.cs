namespace Vellalor.digiTICKET.Controls.Providers
{
	using System.Collections.Generic;
	using System.Linq;
	using Extensible.Adapters;

	/// <summary>
	/// Provides an implementation of a ListViewItemProvider that
	/// supports binding using column settings objects
	/// </summary>
	public class ListViewConfigurationColumnItemProvider : ListViewDataBindingItemProvider
	{
		#region Fields

		/// <summary>
		/// Null when built with the parameterless constructor.
		/// </summary>
		private IEnumerable<ConfigurationSettings.ColumnInfoSettings> _ColumnInfoSettings;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates a new instance of the ListViewConfigurationColumnItemProvider
		/// class
		/// </summary>
		public ListViewConfigurationColumnItemProvider() : base()
		{
		}

		/// <summary>
		/// Creates a new instance of the ListViewConfigurationColumnItemProvider
		/// class
		/// </summary>
		/// <param name="columnInfoSettings">The configuration column
		/// info settings collection from which to populate the ListView
		/// columns.</param>
		public ListViewConfigurationColumnItemProvider(
				IEnumerable<ConfigurationSettings.ColumnInfoSettings> columnInfoSettings) :
			base(columnInfoSettings.AsDataBindings())
		{
			_ColumnInfoSettings = columnInfoSettings;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the configuration column
		/// info settings collection from which to populate the ListView
		/// columns.
		/// </summary>
		public IEnumerable<ConfigurationSettings.ColumnInfoSettings> ColumnInfoSettings
		{
			get { return this._ColumnInfoSettings; }
			set
			{
				// Only a different reference triggers the change notification; the same instance
				// with new contents does not.
				if (object.ReferenceEquals(_ColumnInfoSettings, value))
					return;

				var oldValue = _ColumnInfoSettings;

				this._ColumnInfoSettings = value;

				// Setting the property rebuilds the bindings from the new settings.
				this.DataBindings = value == null ? null : value.AsDataBindings();
				OnColumnInfoSettingsChanged(oldValue, value);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Receives notification of the change to the
		/// ColumnInfoSettings property
		/// </summary>
		/// <param name="oldValue">The property's old value</param>
		/// <param name="newValue">The property's new value</param>
		protected virtual void OnColumnInfoSettingsChanged(
			IEnumerable<ConfigurationSettings.ColumnInfoSettings> oldValue,
			IEnumerable<ConfigurationSettings.ColumnInfoSettings> newValue)
		{
		}

		#endregion Methods
	}
}
