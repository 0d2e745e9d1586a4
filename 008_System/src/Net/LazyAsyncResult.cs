using System.Runtime.CompilerServices;
using System.Threading;
using System.Security;

namespace System.Net
{
    /// <devdoc>
    ///    <para>
    ///       A lazily-initialized, async result used within the context of System.Net.
    ///       This is NOT a public class, and not intended for use outside of the
    ///       System.Net namespace.
    ///    </para>
    /// </devdoc>
    internal class LazyAsyncResult : IAsyncResult
    {
        protected AsyncCallback AsyncCallback; // callback to be called on I/O completion.
        private bool _AsyncComplete; // false if the I/O operation completed synchronously.
        private int _CleanedUp; // set to "1" atomically in InternalCleanup the first time it runs.
        private object _Event; // ManualResetEvent that becomes signaled when the I/O completes.
        private int _IntCompleted; // set to "1" atomically upon completion.
        object m_AsyncObject; // Caller's async object.
        object m_AsyncState; // Caller's state.

        internal bool EndCalled { get; set; } // End has already been called on this object.

        public object Result { get; set; } // Result object for the async operation


        /// <devdoc>
        ///    <para>Initializes a new instance of the <see cref='System.Net.LazyAsyncResult'/>
        ///       class.</para>
        /// </devdoc>
        public LazyAsyncResult(object myObject, object myState, AsyncCallback myCallBack)
        {
            m_AsyncObject = myObject;
            m_AsyncState = myState;
            AsyncCallback = myCallBack;
            // Starts true, so CompletedSynchronously reports false until a Complete call passes
            // false.
            _AsyncComplete = true;
            _CleanedUp = 0;
            _IntCompleted = 0;
        }


        protected internal object AsyncObject
        {
            get { return m_AsyncObject; }
            protected set { m_AsyncObject = value; }
        }

        /// <devdoc>
        ///    <para>
        ///       Gets a
        ///       user-defined object that contains information about an asynchronous operation.
        ///    </para>
        /// </devdoc>
        public object AsyncState
        {
            get { return m_AsyncState; }
            protected set { m_AsyncState = value; }
        }

        /// <devdoc>
        /// <para>
        ///    Gets a <see cref='System.Threading.WaitHandle'/> that can be used to wait for an asynchronous operation
        ///    to complete.
        /// </para>
        /// </devdoc>
        public WaitHandle AsyncWaitHandle

        {
            get
            {
                // lazily allocate the event needed by WaitForComplete
                if (_Event == null)
                {
                    ManualResetEvent temp = new ManualResetEvent(false);

                    // If another thread published its event first, this thread's spare event is
                    // closed and the winner's is used, so _Event is assigned only once.
                    if (Interlocked.CompareExchange(ref _Event, temp, null) != null)
                    {
                        temp.Close();
                    }
                }

                // A CompareExchange whose comparand equals the new value is an atomic read.
                // Setting the event here covers a completion that happened before the event
                // existed, when Complete found _Event null.
                if (Interlocked.CompareExchange(ref _IntCompleted, 1, 1) == 1)
                {
                    ((ManualResetEvent)_Event).Set();
                }

                return (ManualResetEvent)_Event;
            }
        }



        /// <devdoc>
        /// <para>
        ///    Gets a value indicating whether the asynchronous operation completed on the
        ///    thread that initiated it.
        /// </para>
        /// </devdoc>
        public bool CompletedSynchronously
        {
            get
            {
                return !_AsyncComplete;
            }
        }


        /// <devdoc>
        /// <para>
        ///    Gets a value indicating whether the asynchronous operation has been completed.
        /// </para>
        /// </devdoc>

        public bool IsCompleted
        {
            get
            {
                return _IntCompleted == 1;
            }
        }

        internal virtual void Cleanup()
        {
        }

        /// <devdoc>
        /// <para>
        ///    Cleans up internally allocted resources for the asynchrounous operation.
        /// </para>
        /// </devdoc>
        public void Close()
        {
            InternalCleanup();
        }

        /// <devdoc>
        /// <para>
        ///    Marks this operation as complete.
        /// </para>
        /// </devdoc>
        /// <summary>
        /// <para>
        ///    Completes a user's I/O operation.
        /// </para>
        /// </summary>
        internal void Complete(bool asyncCompletion)
        {
            _AsyncComplete = asyncCompletion;
            // The flag is raised before _Event is checked. A thread that creates the event after
            // this point therefore sees completion in AsyncWaitHandle and sets the event itself.
            Interlocked.Exchange(ref _IntCompleted, 1);

            if (_Event != null)
            {
                ((ManualResetEvent)_Event).Set();
            }

            InternalCleanup();
        }
        internal void Complete(bool asyncCompletion, object result)
        {
            _AsyncComplete = asyncCompletion;
            // The result is stored before the flag is raised, so a waiter that sees the operation
            // completed also sees its result.
            Result = result;
            Interlocked.Exchange(ref _IntCompleted, 1);

            if (_Event != null)
            {
                ((ManualResetEvent)_Event).Set();
            }

            InternalCleanup();
        }

        /// <devdoc>
        ///    <para>
        ///       Allows an object to try to free resources and perform other cleanup
        ///       operations before it is reclaimed by garbage collection
        ///       (during finalization).
        ///    </para>
        /// </devdoc>
        ~LazyAsyncResult()
        {
            InternalCleanup();
        }

        private void InternalCleanup()
        {
            // Exchange returns the previous value, so Cleanup runs at most once across Close,
            // Complete and the finalizer. Once it has run, finalization is suppressed.
            if (Interlocked.Exchange(ref _CleanedUp, 1) == 0)
            {
                this.Cleanup();
                GC.SuppressFinalize(this);
            }
        }



        /// <devdoc>
        /// <para>
        /// Waits for pending I/O to complete and returns the final result.
        /// </para>
        /// </devdoc>
        public object InternalWaitForCompletion()
        {

            //if we've completed, we're done.
            if (!IsCompleted)
            {
                //wait.
                AsyncWaitHandle.WaitOne();
            }
            // Null when the operation completed through the overload that takes no result.
            return Result;
        }

        /// <devdoc>
        /// <para>
        ///    Calls the client back if they've asked for notifications
        /// </para>
        /// </devdoc>
        public void InvokeCallback()
        {

            // Calls back without marking the operation complete, so IsCompleted keeps its current
            // value.
            if (this.AsyncCallback != null)
            {
                this.AsyncCallback(this);
            }
        }

        /// <devdoc>
        ///    <para>
        ///       Completes the asynchronous operation and invokes the user callback,
        ///       if one was supplied.
        ///    </para>
        /// </devdoc>
        public void InvokeCallback(bool asyncCompletion)
        {

            // Completion and cleanup happen before the callback, so the callback sees IsCompleted
            // as true.
            Complete(asyncCompletion);

            if (this.AsyncCallback != null)
            {
                this.AsyncCallback(this);
            }
        }

        public void InvokeCallback(bool asyncCompletion, object result)
        {

            Complete(asyncCompletion, result);

            if (this.AsyncCallback != null)
            {
                this.AsyncCallback(this);
            }
        }
    }
}
