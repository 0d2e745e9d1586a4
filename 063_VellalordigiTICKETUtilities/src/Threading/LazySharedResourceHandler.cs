using System;

namespace Vellalor.digiTICKET.Utilities.Threading
{
    /// <summary>
    /// Shares one lazily created resource; after each release it reacquires the resource and asks
    /// the keep delegate whether to hold on to it or recreate it later.
    /// </summary>
    public class LazySharedResourceHandler<T> : SharedResourceHandler<T>
    {
        private readonly Func<T> _CreateResourceDelegate;
        private readonly Func<T, bool> _KeepResourceDelegate;

        private T _Value;
        private bool _HasValue;

        protected override T Value
        {
            get
            {
                // The first read after construction, or after the keep delegate returned false,
                // calls the create delegate.
                if (!_HasValue)
                {
                    DebugX.WriteLine("LazySharedResourceHandler<T>._CreateResource");

                    _Value = _CreateResourceDelegate();
                    _HasValue = true;
                }

                return _Value;
            }
        }

        public LazySharedResourceHandler(Func<T> createResourceDelegate, Func<T, bool> keepResourceDelegate)
        {
            _CreateResourceDelegate = createResourceDelegate;
            _KeepResourceDelegate = keepResourceDelegate;
        }

        protected override void OnRelease(ISharedResource<T> resource)
        {
            DebugX.WriteLine("LazySharedResourceHandler<T>.OnRelease");

            base.OnRelease(resource);

            ISharedResource<T> sr;

            // There may be multiple pending releases that can possibly create race conditions
            // that will result in expensive resource allocation that will take longer to release
            // than for the resource to be acquired again. For certain resources this may not seem
            // such a problem, but for performance these conditions should be mitigated. This is 
            // however where the concept of tolerable latency should be applied when negligible 
            // effect can be observed.
            if (TryAcquire(out sr))
            {
                // A false result clears the flag so the next read of Value builds a new resource;
                // the old instance is not disposed here.
                _HasValue = _KeepResourceDelegate(sr.Value);

                // Releases the handle acquired just above so the probe adds no net acquisition.
                base.OnRelease(sr);
            }
        }
    }
}
