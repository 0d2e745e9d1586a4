/*
 * Typed ClipboardEventArgs: Value casts the base value to T and stores it back.
 */
namespace Vellalor.digiTICKET.Utilities.Events
{
	public class ClipboardEventArgs<T> : ClipboardEventArgs
	{
		public new T Value
		{
			get { return (T)base.Value; }
			set { base.Value = value; }
		}

		public ClipboardEventArgs(ClipboardAction action, T value) : base(action, value) { }
	}
}
