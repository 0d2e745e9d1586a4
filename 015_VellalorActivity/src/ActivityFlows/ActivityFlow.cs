/*
 * Runs a chain of activities from a flow definition, starting at its initial sequence entry and
 * moving to each entry's Next on success, or to its Failure (else the flow's DefaultFailure) on
 * error. Each started activity is tracked in a concurrent lookup with its sequence entry and
 * repository, and its Completed event drives the next step. A keep-alive completion leaves the
 * activity tracked and gives the next step a cloned repository. The flow itself completes only
 * when no step follows and no tracked activity remains.
 */
using System;
using System.Collections.Concurrent;
using Vellalor.Activity.ActivityStores;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Utils;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.Activity.ActivityFlows
{
    public abstract class ActivityFlow<TActivityDef> : Activity<TActivityDef>, IActivityFlow
        where TActivityDef : IActivityFlowDef
    {
        /// <summary>
        /// An entry exists from the moment an activity is started until it completes without
        /// KeepAlive; while any entry remains, the flow does not complete.
        /// </summary>
        private readonly ConcurrentDictionary<IActivity, ActivityDetail> _ActivityDetailLookup = new ConcurrentDictionary<IActivity, ActivityDetail>();

        protected class ActivityDetail
        {
            public IActivitySequenceDef ActivitySequenceDef { get; private set; }
            public IRepository Repository { get; private set; }

            public ActivityDetail(IActivitySequenceDef activitySequenceDef, IRepository repository)
            {
                ActivitySequenceDef = activitySequenceDef;
                Repository = repository;
            }
        }

        protected ActivityFlow(TActivityDef activityFlowDef) : base(activityFlowDef)
        {
        }

        protected override void OnInvoke()
        {
            // A null item makes GetNextSequenceDef return the definition's InitialActivity, and
            // the flow's own Repository goes to the first activity.
            OnInvoke(GetNextSequenceDef(null, null), Repository);
        }
        protected virtual void OnInvoke(IActivitySequenceDef sequenceDef, IRepository repository)
        {
            if (sequenceDef == null)
            {
                // Reaching the end of one branch does not finish the flow while other activities,
                // such as keep-alive ones, are still tracked.
                if (_ActivityDetailLookup.Count == 0)
                {
                    base.OnCompleted();
                }
            }
            else
            {
                var newActivity = CreateActivity(sequenceDef.ActivityDef);
                // The detail is recorded before subscribing and invoking, so a completion raised
                // during Invoke finds it; registering the same activity twice throws.
                AddActivityDetail(newActivity, new ActivityDetail(sequenceDef, repository));

                newActivity.Completed += OnCompleted;
                newActivity.Invoke(repository);
            }
        }
        protected virtual void OnCompleted(object sender, ActivityCompletedEventArgs e)
        {
            var activity = (IActivity)sender;

            IRepository clonedRepository;

            ActivityDetail activityDetail;

            // A keep-alive activity stays registered and subscribed so it can complete again, and
            // the next step gets a clone rather than sharing its repository.
            if (e.KeepAlive)
            {
                Log.Add($"ActivityFlow.Oncompleted is keepalive", LogMessageType.Information);
                activityDetail = _ActivityDetailLookup[activity];
                clonedRepository = activityDetail.Repository.Clone();
            }
            else
            {
                // Otherwise the activity is finished: its detail is removed, the handler detached
                // and the activity disposed, and the next step reuses its repository directly.
                activityDetail = RemoveActivityDetail(activity);
                clonedRepository = activityDetail.Repository;

                activity.Completed -= OnCompleted;
                activity.Dispose();
            }

            // Example: an item with a null Failure that completes with an error continues at
            // Def.DefaultFailure; without an error it continues at item.Next, and a null result
            // ends that branch.
            var sequenceDef = GetNextSequenceDef(activityDetail.ActivitySequenceDef, e.Error);

            if (sequenceDef != null && !string.IsNullOrEmpty(sequenceDef.Name))
            {
                Log.Add($"ActivityFlow.Oncompleted new sequencedef name {sequenceDef.Name}", LogMessageType.Information);
            }

            OnInvoke(sequenceDef, clonedRepository);
        }
        protected virtual IActivitySequenceDef GetNextSequenceDef(IActivitySequenceDef item, Exception error)
        {
            IActivitySequenceDef result;

            if (item == null)
            {
                result = Def.InitialActivity;
            }
            else if (error != null)
            {
                result = item.Failure ?? Def.DefaultFailure;
            }
            else
            {
                result = item.Next;
            }

            return result;
        }
        protected virtual IActivity CreateActivity(IActivityDef activityDef)
        {
            var result = ActivityStore.Default.CreateActivity(activityDef);

            // A null from the store means no activity matches the definition, which is raised here
            // instead of failing later.
            if (result == null)
                throw new InvalidOperationException($"No Activity found for defintion: {activityDef.Name}");

            return result;
        }
        protected void AddActivityDetail(IActivity activity, ActivityDetail activityDetail)
        {
            if (!_ActivityDetailLookup.TryAdd(activity, activityDetail))
            {
                throw new InvalidOperationException($"ActivityDetail already exists for \"{activity.GetType().Name}\"");
            }
        }
        protected ActivityDetail RemoveActivityDetail(IActivity activity)
        {
            ActivityDetail result;

            // Throws if the activity was never added or was already removed.
            if (!_ActivityDetailLookup.TryRemove(activity, out result))
            {
                throw new InvalidOperationException($"Unable to locate ActivityDetail for \"{activity.GetType().Name}\"");
            }

            return result;
        }

        #region Clone
        public static Repository CloneRepository(Repository repository)
        {
            return (Repository)Serialization.Clone(repository);
        }
        #endregion Clone
    }
}
