/*
 * Subscribes to one reflected event on a source object held weakly, and passes each raised event
 * on to a list of weakly held handlers. WeakEventSource builds one delegate of the event's handler
 * type, bound to the derived OnEvent, and adds or removes it on the source; a null source means a
 * static event. WeakEventHandlerCollection attaches that delegate when its first handler is added
 * and detaches it once the list becomes empty. It removes dead handlers during Remove and during
 * event dispatch. A single lock object guards the list, while handlers are invoked outside the
 * lock.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace System.Windows
{
	internal abstract class WeakEventSource
	{
		private System.WeakReference _WeakSource;

		protected abstract void OnEvent(object sender, System.EventArgs e);

		public string EventName { get { return EventInfo.Name; } }

		public Type SourceType { get { return EventInfo.DeclaringType; } }

		protected System.Reflection.EventInfo EventInfo { get; private set; }

		/// <summary>
		/// With no source (a static event), the instance never counts as dead.
		/// </summary>
		public bool IsAlive { get { return (_WeakSource == null) || _WeakSource.IsAlive; } }

		protected WeakEventSource(object source, System.Reflection.EventInfo eventInfo)
		{
			if (source != null)
				_WeakSource = new System.WeakReference(source);
			EventInfo = eventInfo;
			// GetType() finds OnEvent on the runtime subclass, so that subclass's override becomes
			// the delegate target; the same delegate is reused for every add and remove, so
			// removal matches the earlier add.
			_EventHandler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, GetType().GetMethod("OnEvent", System.Reflection.BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private Delegate _EventHandler;

		protected void StartListening(object source)
		{
			EventInfo.AddEventHandler(source, _EventHandler);
		}

		protected void StopListening(object source)
		{
			EventInfo.RemoveEventHandler(source, _EventHandler);
		}

		public bool TryGetSource(out object result)
		{
			if (_WeakSource == null)
			{
				// A true result with a null source means a static event, which AddEventHandler and
				// RemoveEventHandler accept with a null target.
				result = null;
				return true;
			}
			else if (_WeakSource.IsAlive)
			{
				result = _WeakSource.Target;
				return true;
			}

			result = null;
			return false;
		}
	}

	internal class WeakEventHandlerCollection : WeakEventSource, IEnumerable<WeakEventHandler>
	{
		private List<WeakEventHandler> _InternalCollection;

		public WeakEventHandlerCollection(object eventSource, EventInfo eventInfo)
			: base(eventSource, eventInfo)
		{
			_InternalCollection = new System.Collections.Generic.List<WeakEventHandler>();
		}

		public IEnumerator<WeakEventHandler> GetEnumerator()
		{
			return _InternalCollection.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private object _SyncObject = new object();

		private bool TryGetWeakEventHandlerLocked(Delegate handler, out WeakEventHandler result)
		{
			result = null;

			List<WeakEventHandler> evictions = new List<WeakEventHandler>();

			foreach (var weakEventHandler in _InternalCollection)
			{
				if (weakEventHandler.IsAlive)
				{
					// If several live entries match, the last one found is returned.
					if (weakEventHandler.IsMatch(handler))
						result = weakEventHandler;
				}
				else
				{
					// Prevent "Collection Changed" during enumeration, that will break the subscription.
					evictions.Add(weakEventHandler);
				}
			}

			if (evictions.Count > 0)
				EvictLocked(evictions);

			// Evictions may have emptied the list, so the collection unsubscribes from the source
			// when nothing matched.
			if (result == null)
				StopListeningIfEmptyLocked();

			return result != null;
		}

		public void Add(Delegate handler)
		{
			if (handler == null)
				throw new ArgumentNullException("handler");

			lock (_SyncObject)
			{
				_InternalCollection.Add(new WeakEventHandler(handler));
				// Only the change from zero to one handler subscribes; if the source has been
				// collected, the new entry stays in the list and the call throws.
				if (_InternalCollection.Count == 1)
				{
					object source;
					if (TryGetSource(out source))
					{
						StartListening(source);
					}
					else
					{
						throw new System.InvalidOperationException("Unable to add hander to source");
					}
				}
			}
		}

		public bool Remove(Delegate handler)
		{
			if (handler == null)
				throw new ArgumentNullException("handler");

			var success = false;
			lock (_SyncObject)
			{
				WeakEventHandler result;
				if (TryGetWeakEventHandlerLocked(handler, out result))
				{
					Debug.WriteLine(string.Format("{0} Removing \"{1}\"", GetType().Name, result));

					_InternalCollection.Remove(result);
					StopListeningIfEmptyLocked();
					success = true;
				}
			}

			return success;
		}

		private void EvictLocked(IEnumerable<WeakEventHandler> handlers)
		{
			foreach (var handler in handlers)
			{
				Debug.WriteLine(string.Format("{0} Evicting \"{1}\"", GetType().Name, handler));

				_InternalCollection.Remove(handler);
			}
		}

		private void StopListeningIfEmptyLocked()
		{
			if (_InternalCollection.Count == 0)
			{
				object source;
				if (TryGetSource(out source))
				{
					StopListening(source);
				}
				else
				{
					// Throws when the list is empty but the source is gone, so both Remove and
					// OnEvent can raise this exception.
					throw new System.InvalidOperationException("Unable to add hander to source");
				}
			}
		}

		#region WeakEventSource Members

		protected override void OnEvent(object sender, System.EventArgs e)
		{
			var isHandled = false;

			WeakEventHandler[] eventHandlers;
			lock (_SyncObject)
			{
				// Snapshot under the lock so handlers run without holding it, and the list can
				// change during dispatch.
				eventHandlers = _InternalCollection.ToArray();
			}

			// Create a new list to hold dead listeners to stay out of lock while invoking handlers.
			var evictions = new List<WeakEventHandler>();
			// Invoke the handler. (Must not be in the lock, as deadlock can occur.)
			foreach (var eventHandler in eventHandlers)
			{
				// A false result marks the handler for eviction after the loop.
				if (eventHandler.TryInvoke(sender, e))
				{
					isHandled = true;
				}
				else // Prevent "Collection Changed" during enumeration, that will break the enumeration.
				{
					evictions.Add(eventHandler);
				}
			}

			// Evict and handlers whose backing object has gone.
			if (evictions.Count > 0)
			{
				lock (_SyncObject)
				{
					EvictLocked(evictions);
				}
			}

			// Stop listening if no one is listening anymore.
			if (!isHandled)
			{
				// Skipped whenever any handler succeeded, so detaching after the last handler dies
				// waits for an event in which none ran.
				lock (_SyncObject)
				{
					StopListeningIfEmptyLocked();
				}
			}
		}

		#endregion WeakEventSource Members

	}
}
