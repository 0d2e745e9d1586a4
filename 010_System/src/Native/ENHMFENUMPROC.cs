/*
 * Callback that receives a device context, handle table, record by ref and handle count, and
 * returns an int.
 */
namespace System.Native
{
	public delegate int ENHMFENUMPROC(nint hdc, HANDLETABLE lpht, ref ENHMETARECORD lpmr, int nHandles, nint data);
}
