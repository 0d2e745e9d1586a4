using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The Filter Graph Manager (CLSID_FilterGraph); new creates it through CoCreateInstance.
	/// </summary>
	[ComImport, Guid("e436ebb3-524f-11ce-9f53-0020af0ba770")]
	public class FilterGraph
	{
	}
}
