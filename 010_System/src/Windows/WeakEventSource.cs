/*
 * WeakEventSource subscribes to an event found by reflection using a delegate bound to its own
 * InvokeEvent, so each raise of the event is routed to the subclass's OnEvent. The event source is
 * held only through a WeakReference, and a null source, as for a static event, makes IsAlive
 * always true. Subclasses call StartListening and StopListening with the source to add and remove
 * that same delegate.
 */
namespace System.Windows
{
	using System;
	using System.Reflection;

	internal abstract class WeakEventSource
	{
		protected abstract void OnEvent(object sender, EventArgs e);

		private Delegate _EventHandler;
		private WeakReference _WeakSource;

		public string EventName
		{
			get{return EventInfo.Name;}
		}

		public Type SourceType
		{
			get{return EventInfo.DeclaringType;}
		}

		protected EventInfo EventInfo{get;private set;}

		public bool IsAlive
		{
			get {return this._WeakSource == null || this._WeakSource.IsAlive;}
		}


		protected WeakEventSource(
			object source, EventInfo eventInfo)
		{
			if(source != null)
				this._WeakSource = new WeakReference(source);

			this.EventInfo = eventInfo;
			// The delegate is created once so that StopListening removes the exact instance
			// StartListening added; CreateDelegate throws if the event's handler type cannot bind
			// to InvokeEvent(object, EventArgs).
			this._EventHandler = Delegate.CreateDelegate(
				eventInfo.EventHandlerType, this, _InvokeEventMethod);
		}


		public void InvokeEvent(object sender, EventArgs e)
		{
			this.OnEvent(sender, e);
		}

		protected void StartListening(object source)
		{
			this.EventInfo.AddEventHandler(source, this._EventHandler);
		}

		protected void StopListening(object source)
		{
			this.EventInfo.RemoveEventHandler(source, this._EventHandler);
		}

		/// <summary>
		/// Returns true with a null result when no source was given, and false once the weakly held
		/// source has been collected.
		/// </summary>
		public bool TryGetSource(out object result)
		{
			bool retVal;
			if(this._WeakSource == null)
			{
				retVal = true;
				result = null;
			}
			else if((result = this._WeakSource.Target) != null)
			{
				retVal = true;
			}
			else
			{
				retVal = false;
				result = null;
			}

			return retVal;
		}

		private static MethodInfo _InvokeEventMethod = typeof(WeakEventSource).GetMethod("InvokeEvent", BindingFlags.Instance | BindingFlags.Public);
	}
}
