/*
 * Gives the delayed writer a typed face: Value and the Write and OnDelayedWrite overloads cast
 * between object and T. Sealing the object overloads sends every write and flush through the T
 * versions.
 */
namespace Vellalor.digiTICKET.Utilities.IO
{
    using System;

	public abstract class DelayedWriterBase<T> : DelayedWriterBase
	{
		public new T Value
		{
			get { return (T)base.Value; }
		}

		protected DelayedWriterBase(TimeSpan writeDelay)
			: base(writeDelay)
		{
		}

		protected DelayedWriterBase(TimeSpan writeDelay, object syncRoot)
			: base(writeDelay, syncRoot)
		{
		}

		protected DelayedWriterBase()
			: base()
		{
		}

		protected sealed override void OnDelayedWrite(object value)
		{
			OnDelayedWrite((T)value);
		}

		protected abstract void OnDelayedWrite(T value);

		public void Write(T value)
		{
			// Calls the base directly, because Write(object) would route back here.
			base.Write(value);
		}

		public sealed override void Write(object value)
		{
			Write((T)value);
		}
	}
}
