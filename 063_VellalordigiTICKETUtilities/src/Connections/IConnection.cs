namespace Vellalor.digiTICKET.Utilities.Connections
{
	/// <summary>
	/// Defines an open and close lifecycle with a flag that reports whether the connection is
	/// currently open.
	/// </summary>
	public interface IConnection
	{
		bool IsOpen { get; }

		void Open();

		void Close();
	}
}
