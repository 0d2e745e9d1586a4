/*
 * Wraps a GCHandle so that it can be released through IDisposable, for example in a using block.
 * Instances come only from the static Alloc and FromIntPtr methods or the cast from IntPtr. Each
 * one either allocates a new handle or rebuilds one from a native pointer. Only the public
 * Dispose() frees the handle; the finalizer takes the non-disposing path.
 */
namespace System.Runtime.InteropServices
{


    internal class DisposableGCHandle : IDisposable
    {
        /// <summary>
        /// A mutable struct kept as a field and called on in place, so Free clears IsAllocated on
        /// this instance itself.
        /// </summary>
        private GCHandle _Handle;

        public bool IsAllocated
        { get { return _Handle.IsAllocated; } }


        public object Target
        {
            get { return _Handle.Target; }

            set
            { _Handle.Target = value; }
        }

        #region ctor

        private DisposableGCHandle(object value)
        {
            _Handle = GCHandle.Alloc(value);
        } // End Sub ctor C#版


        private DisposableGCHandle(object value, GCHandleType type)
        {
            _Handle = GCHandle.Alloc(value, type);
        } // End Sub ctor C#版


        /// <summary>
        /// Rebuilds a handle from a pointer that ToIntPtr produced earlier; nothing is allocated,
        /// and disposing this wrapper frees that same underlying handle.
        /// </summary>
        private DisposableGCHandle(IntPtr value)
        {
            _Handle = GCHandle.FromIntPtr(value);
        } // End Sub ctor C#版

        #endregion


        #region IDisposable Member
        public void Dispose()
        {
            Dispose(true);
            // The handle has already been freed on this path, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region 方法
        public IntPtr AddrOfPinnedObject()
        {
            return _Handle.AddrOfPinnedObject();
        } // End Function AddrOfPinnedObject


        /// <summary>
        /// Two wrappers are equal when their GCHandle values are equal, for example one from Alloc
        /// and another from FromIntPtr(ToIntPtr(it)).
        /// </summary>
        public override bool Equals(object o)
        {
            DisposableGCHandle tmp = o as DisposableGCHandle;

            if (tmp == null)
                return false;

            return System.Object.Equals(this._Handle, tmp._Handle);
        } // End Function Equals


        public override int GetHashCode()
        {
            return _Handle.GetHashCode();
        } // End Function GetHashCode
        #endregion


        #region 析构函数
        ~DisposableGCHandle()
        {
            Dispose(false);
        } // End Sub finaliser
        #endregion


        // 带disposing参数用于防止非Dispose()调用触发
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            { // 释放掉GC的pin标志位
                // After Free, IsAllocated reports false, so a repeated Dispose skips Free.
                if (this._Handle.IsAllocated)
                    this._Handle.Free();
            } // End if(disposing)
        } // End Sub Dispose


        #region Operator
        /// <summary>
        /// Yields the pinned object's address, not the handle pointer from ToIntPtr; a null wrapper
        /// gives IntPtr.Zero.
        /// </summary>
        public static explicit operator IntPtr(DisposableGCHandle value)
        {
            return value != null ? value.AddrOfPinnedObject() : IntPtr.Zero;
        } // End Operator IntPtr 


        public static explicit operator DisposableGCHandle(IntPtr value)
        {
            return new DisposableGCHandle(value);
        } // End Operator DisposableGCHandle
        #endregion

        #region 静态方法
        public static new DisposableGCHandle Alloc(object value)
        {
            return new DisposableGCHandle(value);
        } // End Function Alloc c#版


        public static new DisposableGCHandle Alloc(object value, GCHandleType type)
        {
            return new DisposableGCHandle(value, type);
        } //  End Function Alloc c#版


        public static new DisposableGCHandle FromIntPtr(IntPtr value)
        {
            // A zero pointer is rejected here, before it reaches GCHandle.FromIntPtr.
            if (value == IntPtr.Zero)
                throw new ArgumentException("Handle not initialized", "value");

            return new DisposableGCHandle(value);
        } // End Function FromIntPtr c#版


        public static new IntPtr ToIntPtr(DisposableGCHandle value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return GCHandle.ToIntPtr(value._Handle);
        } // End Function ToIntPtr  c#版
        #endregion
    } // End Class DisposableGCHandle 

} // End Namespace System.Runtime.InteropServices
