namespace System.Native.DirectShow
{
	/// <summary>
	/// A graph that plays a source file: FileName names it, Open renders it.
	/// </summary>
	public interface ISourceFileSupport
	{
		string FileName { get; set; }

		HRESULT Open(string sFileName);
	}
}
