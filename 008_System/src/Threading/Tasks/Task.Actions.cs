/*
 * Wraps every delegate shape a task can run behind one abstract invoker, so task code can call
 * Invoke(owner, state, context) without knowing the shape. Overloaded Create methods pick the
 * matching sealed subclass. Action invokers just run their delegate, while func invokers store the
 * return value in context's Result, so context must be a Task of the matching result type. Owner
 * is the task handed to continuation-style delegates, and state is the object handed to
 * state-taking ones. Three shared instances cover work that has no user delegate: Empty, Promise
 * and Delay.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace System.Threading.Tasks
{
    #region  TaskActionInvoker
    internal abstract class TaskActionInvoker
    {
        public static readonly TaskActionInvoker Empty=new EmptyTaskActionInvoker();
        /// <summary>
        /// Promise is a separate EmptyTaskActionInvoker instance from Empty, so the two can be told
        /// apart by reference even though both do nothing.
        /// </summary>
        public static readonly TaskActionInvoker Promise=new EmptyTaskActionInvoker();

        /// <summary>
        /// Delay wraps no delegate; the length of its wait comes from the state argument at invoke
        /// time.
        /// </summary>
        public static readonly TaskActionInvoker Delay=new DelayTaskInvoker();

        /// <summary>
        /// Exposes the wrapped delegate, or null for the invokers that have no delegate.
        /// </summary>
        public abstract Delegate Action
        {
            get;
        }

        /// <summary>
        /// Each subclass reads only the arguments its delegate needs, and it ignores the others,
        /// which may then be null.
        /// </summary>
        public abstract void Invoke(Task owner,Object state,Task context);

        public static TaskActionInvoker Create(Action action)
        {
            return new ActionInvoke(action);
        }

        public static TaskActionInvoker Create(Action<object> action)
        {
            return new ActionObjectInvoke(action);
        }

        public static TaskActionInvoker Create(Action<Task> action)
        {
            return new ActionTaskInvoke(action);
        }

        public static TaskActionInvoker Create(Action<Task,object> action)
        {
            return new ActionTaskObjectInvoke(action);
        }

        public static TaskActionInvoker Create<TResult>(Action<Task<TResult>> action)
        {
            return new ActionTaskInvoke<TResult>(action);
        }

        public static TaskActionInvoker Create<TResult>(Action<Task<TResult>,object> action)
        {
            return new ActionTaskObjectInvoke<TResult>(action);
        }

        public static TaskActionInvoker Create<TResult>(Func<TResult> action)
        {
            return new FuncInvoke<TResult>(action);
        }

        public static TaskActionInvoker Create<TResult>(Func<object,TResult> action)
        {
            return new FuncObjectInvoke<TResult>(action);
        }

        public static TaskActionInvoker Create<TResult>(Func<Task,TResult> action)
        {
            return new FuncTaskInvoke<TResult>(action);
        }

        public static TaskActionInvoker Create<TResult>(Func<Task,object,TResult> action)
        {
            return new FuncTaskObjectInvoke<TResult>(action);
        }

        public static TaskActionInvoker Create<TResult,TNewResult>(Func<Task<TResult>,TNewResult> action)
        {
            return new FuncTaskInvoke<TResult,TNewResult>(action);
        }

        public static TaskActionInvoker Create<TResult,TNewResult>(Func<Task<TResult>,object,TNewResult> action)
        {
            return new FuncTaskObjectInvoke<TResult,TNewResult>(action);
        }

        /// <summary>
        /// The task array is captured when the invoker is created and is passed unchanged to the
        /// delegate each time the invoker runs.
        /// </summary>
        public static TaskActionInvoker Create(Action<Task[]> action,Task[] tasks)
        {
            return new ActionTasksInvoke(action,tasks);
        }

        public static TaskActionInvoker Create<TResult>(Func<Task[],TResult> action,Task[] tasks)
        {
            return new FuncTasksInvoke<TResult>(action,tasks);
        }

        /// <summary>
        /// The Selected variants expect owner to be a Task&lt;Task&gt; whose Result is the task
        /// handed to the delegate.
        /// </summary>
        public static TaskActionInvoker CreateSelected(Action<Task> action)
        {
            return new ActionTaskSelected(action);
        }

        public static TaskActionInvoker CreateSelected<TResult>(Func<Task,TResult> action)
        {
            return new FuncTaskSelected<TResult>(action);
        }

        /// <summary>
        /// Backs both Empty and Promise: Invoke returns immediately and Action is null.
        /// </summary>
        private sealed class EmptyTaskActionInvoker: TaskActionInvoker
        {
            public override System.Delegate Action
            {
                get
                {
                    return null;
                }
            }

            public override void Invoke(Task owner,object state,Task context)
            {

            }
        }

        private sealed class ActionInvoke: TaskActionInvoker
        {
            private readonly Action _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionInvoke(Action action)
            {
                this._Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                _Action.Invoke();
            }
        }

        private sealed class ActionObjectInvoke: TaskActionInvoker
        {
            private readonly Action<object> _Action;

            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionObjectInvoke(Action<object> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                _Action.Invoke(state);
            }
        }

        private sealed class ActionTaskInvoke: TaskActionInvoker
        {
            private readonly Action<Task> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionTaskInvoke(Action<Task> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                _Action.Invoke(owner);
            }
        }

        private sealed class ActionTasksInvoke: TaskActionInvoker
        {
            private readonly Action<Task[]> _Action;
            private readonly Task[] _Tasks;

            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionTasksInvoke(Action<Task[]> action,Task[] tasks)
            {
                _Action=action;
                _Tasks=tasks;
            }

            /// <summary>
            /// TrySetExceptionObserved is called on owner before the delegate receives the captured
            /// array, so it has already run even if the delegate throws.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                owner.TrySetExceptionObserved();
                _Action.Invoke(_Tasks);
            }
        }

        private sealed class ActionTaskObjectInvoke: TaskActionInvoker
        {
            private readonly Action<Task,object> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionTaskObjectInvoke(Action<Task,object> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                _Action.Invoke(owner,state);
            }
        }

        private sealed class ActionTaskObjectInvoke<TResult>: TaskActionInvoker
        {
            private readonly Action<Task<TResult>,object> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionTaskObjectInvoke(Action<Task<TResult>,object> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                // owner must be a Task<TResult>; any other task makes the cast throw
                // InvalidCastException before the delegate runs.
                _Action.Invoke((Task<TResult>)owner,state);
            }
        }

        private sealed class ActionTaskInvoke<TResult>: TaskActionInvoker
        {
            private readonly Action<Task<TResult>> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionTaskInvoke(Action<Task<TResult>> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                _Action.Invoke((Task<TResult>)owner);
            }
        }

        private sealed class ActionTaskSelected: TaskActionInvoker
        {
            private readonly Action<Task> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public ActionTaskSelected(Action<Task> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                // Unwraps the selected task: the delegate gets owner's Result, the inner task, not
                // owner itself.
                _Action.Invoke(((Task<Task>)owner).Result);
            }
        }

        private sealed class FuncInvoke<TResult>: TaskActionInvoker
        {
            private readonly Func<TResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncInvoke(Func<TResult> action)
            {
                _Action=action;
            }

            /// <summary>
            /// The value is written to context, not owner. The context cast is evaluated before the
            /// delegate is called, so a mismatched context throws InvalidCastException without
            /// running it. If the delegate throws, Result is never assigned.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                ((Task<TResult>)context).Result=_Action();
            }
        }

        private sealed class FuncTaskInvoke<TResult>: TaskActionInvoker
        {
            private readonly Func<Task,TResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncTaskInvoke(Func<Task,TResult> action)
            {
                _Action=action;
            }

            /// <summary>
            /// owner is only read, as the delegate's argument, and context is only written, with
            /// the return value. The two arguments therefore play different roles even when the
            /// same task is passed for both.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                ((Task<TResult>)context).Result=_Action(owner);
            }
        }

        private sealed class FuncTasksInvoke<TResult>: TaskActionInvoker
        {
            private readonly Func<Task[],TResult> _Action;
            private readonly Task[] _Tasks;

            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncTasksInvoke(Func<Task[],TResult> action,Task[] tasks)
            {
                _Action=action;
                _Tasks=tasks;
            }

            /// <summary>
            /// Calls TrySetExceptionObserved on owner, then runs the delegate over the captured
            /// array and stores its value in context.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                owner.TrySetExceptionObserved();
                ((Task<TResult>)context).Result=_Action.Invoke(_Tasks);
            }
        }

        private sealed class FuncTaskSelected<TResult>: TaskActionInvoker
        {
            private readonly Func<Task,TResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncTaskSelected(Func<Task,TResult> action)
            {
                _Action=action;
            }

            public override void Invoke(Task owner,object state,Task context)
            {
                // owner's Result is read first. The delegate then gets that inner task, and its
                // return value completes context.
                var task=((Task<Task>)owner).Result;
                ((Task<TResult>)context).Result=_Action.Invoke(task);
            }
        }

        private sealed class FuncTaskInvoke<TResult,TNewResult>: TaskActionInvoker
        {
            private readonly Func<Task<TResult>,TNewResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncTaskInvoke(Func<Task<TResult>,TNewResult> action)
            {
                _Action=action;
            }

            /// <summary>
            /// owner is cast to Task&lt;TResult&gt; and context to Task&lt;TNewResult&gt;, so input
            /// and output types may differ; for example, a Task&lt;int&gt; antecedent can produce a
            /// string result.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                ((Task<TNewResult>)context).Result=_Action.Invoke((Task<TResult>)owner);
            }
        }

        private sealed class FuncObjectInvoke<TResult>: TaskActionInvoker
        {
            private readonly Func<object,TResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncObjectInvoke(Func<object,TResult> action)
            {
                _Action=action;
            }

            /// <summary>
            /// state is the delegate's only argument; owner is ignored.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                ((Task<TResult>)context).Result=_Action(state);
            }
        }

        private sealed class FuncTaskObjectInvoke<TResult>: TaskActionInvoker
        {
            private readonly Func<Task,object,TResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncTaskObjectInvoke(Func<Task,object,TResult> action)
            {
                _Action=action;
            }

            /// <summary>
            /// Passes owner untyped along with state, and stores the return value in context.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                ((Task<TResult>)context).Result=_Action.Invoke(owner,state);
            }
        }

        private sealed class FuncTaskObjectInvoke<TResult,TNewResult>: TaskActionInvoker
        {
            private readonly Func<Task<TResult>,object,TNewResult> _Action;
            public override System.Delegate Action
            {
                get
                {
                    return _Action;
                }
            }

            public FuncTaskObjectInvoke(Func<Task<TResult>,object,TNewResult> action)
            {
                _Action=action;
            }

            /// <summary>
            /// Combines the typed owner cast with the state argument. The context cast and the
            /// owner cast are both evaluated before the delegate runs, so either mismatch throws
            /// first.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                ((Task<TNewResult>)context).Result=_Action.Invoke((Task<TResult>)owner,state);
            }
        }

        private sealed class DelayTaskInvoker: TaskActionInvoker
        {
            public override System.Delegate Action
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// state must be a boxed Int32 number of milliseconds, with -1 meaning no timeout; any
            /// other boxed type fails to unbox. The event is never set, so Wait either returns at
            /// the timeout or throws OperationCanceledException once context's token is cancelled.
            /// For example, a state of 500 blocks the calling thread for about half a second.
            /// </summary>
            public override void Invoke(Task owner,object state,Task context)
            {
                var token=new ManualResetEventSlim();
                var dueTime=(Int32)state;
                token.Wait(dueTime,context.CancellationToken);
            }
        }
    }
    #endregion
}
