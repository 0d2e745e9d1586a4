/*
 * Event data for relaying an event, carrying the original sender and its args. The subclass hides
 * Source with a typed property and sets both, so the base property returns the same object.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
	public class RelayedEventArgs<TEventArgs> : EventArgs
	{
		public object Source { get; private set; }
		public TEventArgs SourceEventArgs { get; private set; }

		public RelayedEventArgs(object source, TEventArgs eventArgs)
		{
			Source = source;
			SourceEventArgs = eventArgs;
		}
	}

	public class RelayedEventArgs<TSource, TEventArgs> : RelayedEventArgs<TEventArgs>
	{
		public new TSource Source { get; private set; }

		public RelayedEventArgs(TSource source, TEventArgs eventArgs)
			: base(source, eventArgs)
		{
			Source = source;
		}
	}
}
