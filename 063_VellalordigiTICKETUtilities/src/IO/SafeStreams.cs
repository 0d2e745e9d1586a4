using System.IO;
using System.Text;

namespace Vellalor.digiTICKET.Utilities.IO
{
	/// <summary>
	/// A StreamWriter that, when asked to, leaves the stream open when it is disposed.
	/// </summary>
	public class SafeStreamWriter : StreamWriter
	{
		public SafeStreamWriter(Stream stream, Encoding encoding, bool leaveOpen) : base(stream, encoding, 1024, leaveOpen)
		{
		}
	}

	/// <summary>
	/// A StreamReader that, when asked to, leaves the stream open when it is disposed.
	/// </summary>
	public class SafeStreamReader : StreamReader
	{
		public SafeStreamReader(Stream stream, Encoding encoding, bool leaveOpen) : base(stream, encoding, true, 1024, leaveOpen)
		{
		}
	}
}
