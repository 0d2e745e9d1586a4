/*
 * A private ENUMLOGFONTEX followed by a DESIGNVECTOR; no member exposes either field.
 */
namespace System.Native
{
	public struct ENUMLOGFONTEXDV
	{
		private ENUMLOGFONTEX elfEnumLogfontEx;
		private DESIGNVECTOR elfDesignVector;
	}   
}
