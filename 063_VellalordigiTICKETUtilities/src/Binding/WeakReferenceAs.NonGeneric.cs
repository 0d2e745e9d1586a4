using System;

namespace Vellalor.digiTICKET.Utilities.Binding
{
    /// <summary>
    /// Represents an object that references another, that being a weak reference (in .NET garbage collection the referenced object than may be collected
    /// if no strong references exist [e.g. via a direct variable reference or property reference]) exposing any, optionally custom, interface available from the
    /// referenced object.
    /// </summary>
    /// <remarks>
    /// This specific .NET type has been introduced to the MVVM family tied together with the referenced generic interface to
    /// serve as a more complete implementation of what is implemented via the <see cref="WeakReference"/> type.
    /// </remarks>
    internal class WeakReferenceAs : WeakReference
    {
        #region Private Fields

        private readonly Func<object, object> _Conversion;

        #endregion


        #region Construction

        public WeakReferenceAs(Func<object, object> conversion, object target, bool trackResurrection)
            :base(target, trackResurrection)
        {
            _Conversion = conversion;
        }

        public WeakReferenceAs(Func<object, object> conversion, object target)
            :base(target)
        {
            _Conversion = conversion;
        }

        #endregion

        
        #region Public Properties

        public override object Target
        {
            get
            {
                // Once the target is collected the base returns null, and the conversion is still
                // called with that null, so it has to accept null.
                return _Conversion(base.Target);
            }
            set
            {
                // The target is fixed by the constructor; replacing it is refused.
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
