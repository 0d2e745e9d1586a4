using System.Threading;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// The IAsyncResult of InterfaceStream's Begin/End pairs: BeginOperation runs the operation on
    /// the thread pool and EndOperation waits for it and returns its result or rethrows its error.
    /// </summary>
    internal sealed class AsyncResult<T> : IAsyncResult
    {
        private readonly ManualResetEvent _Done = new ManualResetEvent(false);
        private T _Result;
        private Exception _Error;

        private AsyncResult(object state) { AsyncState = state; }

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return _Done; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get; private set; }

        public static IAsyncResult BeginOperation(Func<T> operation, AsyncCallback callback, object state)
        {
            var result = new AsyncResult<T>(state);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try { result._Result = operation(); }
                catch (Exception ex) { result._Error = ex; }
                result.IsCompleted = true;
                result._Done.Set();
                callback?.Invoke(result);
            });
            return result;
        }

        public T EndOperation()
        {
            _Done.WaitOne();
            _Done.Close();
            if (_Error != null)
                throw _Error;
            return _Result;
        }
    }
}
