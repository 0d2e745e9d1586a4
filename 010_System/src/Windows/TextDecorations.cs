/*
 * Minimal text decoration types: Underline returns one shared static collection holding a single
 * TextDecoration, and Clone returns a new instance.
 */
namespace System.Windows
{
	public sealed class TextDecoration
	{
		public TextDecoration Clone()
		{ return new TextDecoration(); }
	}
	public static class TextDecorations
	{
		public static TextDecorationCollection Underline
		{
			get { return _Underline; }
		}
		private static TextDecorationCollection _Underline = new TextDecorationCollection(new TextDecoration[] { new TextDecoration() });
	}
}
