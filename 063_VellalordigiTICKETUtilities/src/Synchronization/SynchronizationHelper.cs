using System;
using System.Diagnostics;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Caching;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
	public abstract partial class SynchronizationHelper
	{
		/// <summary>
		/// The ids of the monitors to be synchronized
		/// </summary>
		private readonly IValueCache<string, int> monitorIndex;

		/// <summary>
		/// The monitors to be synchronized
		/// </summary>
		private readonly IValueCache<int, ISynchronizationMonitor> monitors;

		/// <summary>
		/// The synchronizations that are awaiting the lifting of a SynchronizationAccessLock
		/// for initialization
		/// </summary>
		private readonly IValueCache<string, ISynchronization> waitingSynchronizations;

		/// <summary>
		/// Provides automatic synchronization of suspiciously parentless MonitorSynchronizations
		/// that are waiting for permission to initialize
		/// </summary>
		private readonly IAutoResetEvent waitingSynchronizationsResetEvent;

		/// <summary>
		/// The last index used in the monitors list
		/// </summary>
		private int lastMonitorIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="SynchronizationHelper"/> class.
		/// </summary>
		internal SynchronizationHelper()
		{
			// Waiting synchronizations and their reset event are created before the monitor
			// caches, so both exist before InitializeStatic runs.
			this.waitingSynchronizations = Factory.CreateDefaultValueCache<string, ISynchronization>();
			this.waitingSynchronizationsResetEvent = Factory.CreateDefaultAutoResetEvent();
			// Starts at the invalid index, so the first AddMonitor stores at InvalidMonitorIndex +
			// 1.
			this.lastMonitorIndex = Synchronization.InvalidMonitorIndex;
			this.monitors = Factory.CreateUsingOrCreateDefaultValueCache<int, ISynchronizationMonitor>();
			this.monitorIndex = Factory.CreateUsingOrCreateDefaultValueCache<string, int>();

			// Must run last, because it registers a handler on waitingSynchronizations and blocks
			// it on the reset event set up above.
			this.InitializeStatic();
		}

		/// <summary>
		/// Gets a monitor using the specified id, or null if none is found.
		/// </summary>
		/// <param name="id">The id.</param>
		public ISynchronizationMonitor GetMonitor([CanBeNull] string id)
		{
			// A null or empty id is replaced with a freshly created id, which is normally absent
			// from the index, so the lookup then yields the default index.
			SynchronizationHelper.InitializeMonitor(ref id);

			int index;
			// On a miss, index is left at default(int), and the range check in GetMonitor(int)
			// decides whether that is treated as missing.
			this.monitorIndex.TryGetValue(id, out index);
			return this.GetMonitor(index);
		}

		/// <summary>
		/// Gets the monitor at the specified index, or null if none is found.
		/// </summary>
		/// <param name="index">The index into the list.</param>
		public ISynchronizationMonitor GetMonitor(int index)
		{
			// Indexes outside the valid range return null without touching the cache.
			if (Range.Invalid(index))
				return null;

			ISynchronizationMonitor monitor;
			this.monitors.TryGetValue(index, out monitor);
			return monitor;
		}

		/// <summary>
		/// Determines whether the synchronization has a monitor that is being synchronized.
		/// </summary>
		/// <param name="id">The id.</param>
		public bool IsMonitored([CanBeNull] string id)
		{
			// The id is passed as given, with no null-or-empty replacement as in
			// GetMonitor(string).
			return this.monitorIndex.ContainsKey(id);
		}

		/// <summary>
		/// Determines whether the monitor at the specified index is monitored by a synchronization.
		/// </summary>
		/// <param name="index">The index into the list.</param>
		public bool IsMonitored(int index)
		{
			return this.monitors.ContainsKey(index);
		}

		/// <summary>
		/// Ensures the automatic synchronization of any MonitorSynchronizations initializations waiting
		/// because they're suspiciously parentless when their monitor is being synchronized by the synchronization.
		/// </summary>
		protected void ResumeWaitingSynchronizations()
		{
			// Releases one waiter on the auto-reset event; each Set lets through a single blocked
			// waiting synchronization.
			this.waitingSynchronizationsResetEvent.Set();
		}

		/// <summary>
		/// Adds the specified monitor and returns the index it was stored at.
		/// </summary>
		protected int AddMonitor([NotNull] ISynchronizationMonitor monitor)
		{
			// Indexes grow by one per add and are never reused after removal; for example, after
			// adds at 1 and 2 and removing 1, the next add still uses 3.
			int index = this.lastMonitorIndex + 1;

			// GetOrAdd keeps any value already stored under a key, so a second monitor with an
			// existing Id leaves the id mapped to the earlier index.
			this.monitors.GetOrAdd(index, monitor);
			this.monitorIndex.GetOrAdd(monitor.Id, index);
			this.lastMonitorIndex = index;
			return index;
		}

		/// <summary>
		/// Removes the original monitor.
		/// </summary>
		/// <param name="original">The original.</param>
		protected void RemoveMonitor(int original)
		{
			ISynchronizationMonitor monitor;
			// The id entry is removed only when an entry at this index existed, which keeps the
			// two caches in step.
			if (this.monitors.TryRemove(original, out monitor))
				this.monitorIndex.Remove(monitor.Id);
		}

		/// <summary>
		/// Adds a synchronization that is suspicous changes being made because of a lack of parent.
		/// </summary>
		/// <param name="synchronization"></param>
		[DebuggerStepThrough]
		protected void AddWaitingSynchronization([NotNull] ISynchronization synchronization)
		{
			// Keyed by Id, so a second synchronization with the same Id follows the cache's Add
			// rule for duplicates.
			this.waitingSynchronizations.Add(synchronization.Id, synchronization);
		}

		/// <summary>
		/// Removes a synchronization for being suspicious.
		/// </summary>
		/// <param name="synchronization">The synchronization.</param>
		[DebuggerStepThrough]
		protected void RemoveWaitingSynchronization([NotNull] ISynchronization synchronization)
		{
			// due to deserialzation, the id is not reserializable, which forces us to copy relevant information elsewhere
			synchronization.InternalId = synchronization.Id;
			// InternalId is copied before removal so ResumeItemwiseChanges can restore Id later if
			// it comes back null.
			this.waitingSynchronizations.Remove(synchronization.Id);
		}

		/// <summary>
		/// Resumes the itemwise changes for the specified synchronization's monitor on the specified CollectionSynchronization.
		/// </summary>
		/// <param name="collectionSynchronization">The collection synchronization.</param>
		/// <param name="synchronization">The synchronization.</param>
		protected void ResumeItemwiseChanges([NotNull] ICollectionSynchronization collectionSynchronization, [NotNull] ISynchronization synchronization)
		{
			// due to deserialzation, the id is not reserializable, which forces us to copy relevant information elsewhere
			if (synchronization.Id == null)
				synchronization.Id = synchronization.InternalId;

			// Relies on Id being restored just above; the processing mode is switched on the data
			// this returns.
			ICollectionSynchronizationData data = collectionSynchronization.DataOfMonitor(synchronization.Id);
			data.ProcessingMode = ProcessingMode.Itemwise;
		}

		/// <summary>
		/// Initializes the monitor.
		/// </summary>
		/// <param name="id">The id.</param>
		internal static void InitializeMonitor(ref string id)
		{
			// Only replaces null or empty ids; any other id is kept as given.
			if (String.IsNullOrEmpty(id))
				id = Synchronization.CreateMonitorId();
		}

		/// <summary>
		/// Gets the index of the monitor with the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		internal int GetMonitorIndex([CanBeNull] string id)
		{
			// Returns default(int) when the id is not registered, so callers must check the range
			// themselves.
			int index;
			this.monitorIndex.TryGetValue(id, out index);
			return index;
		}
	}
}
