namespace Vellalor.digiTICKET.Modules.ModuleSessions 
{
	/// <summary>
	/// Describes the result of an attempt to synchronize data objects.
	/// </summary>
	public enum SyncDataObjectResultType 
	{
		/// <summary>
		/// Success is the first member, so it is the value of an unset SyncDataObjectResultType
		/// field.
		/// </summary>
		Success,
		Failed,
		/// <summary>
		/// Incomplete is a separate outcome from both Success and Failed, so callers cannot treat
		/// the result as a simple pass or fail.
		/// </summary>
		Incomplete
	}
}
