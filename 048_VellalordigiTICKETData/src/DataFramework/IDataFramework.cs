using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Base entity contract: change tracking, property-change notification and selection filter.
	/// </summary>
	public interface IDataFramework : IDataFrameworkBase, IDatabaseSelectable, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IChangeTracking, Vellalor.digiTICKET.Utilities.Xml.IXmlConvertiblePrint {
		Nullable<Int32> ModifiedBy {
			get;
			set;
		}

		/// <summary>
		/// Read-only here. SetModifiedDate is the only way this contract offers to change it.
		/// </summary>
		DateTime ModifiedDate {
			get;
		}
		Nullable<Boolean> Active {
			get;
			set;
		}

		/// <summary>
		/// Gets whether or not the base object or any child objects have any changes
		/// </summary>
		Boolean IsAnyChildChanged {
			get;
		}

		/// <summary>
		/// Gets a collection of all changed properties for access to old values
		/// </summary>
		IEnumerable<KeyValuePair<Type, String>> ChangedProperties {
			get;
		}

		/// <summary>
		/// Raises PropertyChanged for the named property.
		/// </summary>
		void NotifyOfPropertyChange( String propertyName );
		void SetModifiedDate( DateTime value );
	}
}
