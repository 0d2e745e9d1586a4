using System;



namespace System
{
namespace ComponentModel
{
/// <summary>
/// Provides data for the System.ComponentModel.INotifyDataErrorInfo.ErrorsChanged event.
/// </summary>
///
public sealed class DataErrorsChangedEventArgs : EventArgs
{

	/// <summary>
	/// Gets the name of the property that has an error.
	/// </summary>
	///
	/// <returns>
	/// A <see cref="String"/> that indicates the name of the property that has an
	/// error, or <see cref="String.Empty"/> (vbNullString in Visual Basic) if the
	/// error is object-level.
	/// </returns>
	///
	public string PropertyName { get; private set; }




	/// <summary>
	/// Initializes a new instance of the System.ComponentModel.DataErrorsChangedEventArgs
	/// class.
	/// </summary>
	///
	/// <param name="propertyName">
	/// The name of the property that has an error.
	/// </param>
	///
	public DataErrorsChangedEventArgs(string propertyName)
	{
		// Stored as given. Per the property's remarks, an empty name marks an object-level error.
		PropertyName = propertyName;
	}

}
}
}
