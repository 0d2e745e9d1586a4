/*
 * Adds named codes to the partial HRESULT class. Each getter returns a new HRESULT built from a
 * uint through the class's implicit conversion from uint, so callers can compare a wrapper's
 * result against a name rather than a raw number.
 */
namespace System.Native.DirectShow
{
    using System;

    public partial class HRESULT
    {
        //  Success codes and the DirectShow (VFW_*) codes the filter wrappers return; the VFW values come from 008's VFW_E and VFW_S.

        public static HRESULT S_OK { get { return 0u; } }
        /// <summary>
        /// NOERROR is the same zero value as S_OK, so a result matches either name.
        /// </summary>
        public static HRESULT NOERROR { get { return 0u; } }
        /// <summary>
        /// S_FALSE is one: a success that reports a negative answer, so a check that only tests for
        /// failure treats it like S_OK.
        /// </summary>
        public static HRESULT S_FALSE { get { return 1u; } }
        /// <summary>
        /// The VFW_S codes are successes; each enum member is cast to uint explicitly because an
        /// enum does not convert to the HRESULT implicitly.
        /// </summary>
        public static HRESULT VFW_S_NO_MORE_ITEMS { get { return (uint)VFW_S.NO_MORE_ITEMS; } }
        public static HRESULT VFW_S_STATE_INTERMEDIATE { get { return (uint)VFW_S.STATE_INTERMEDIATE; } }
        public static HRESULT VFW_S_CANT_CUE { get { return (uint)VFW_S.CANT_CUE; } }
        /// <summary>
        /// The VFW_E codes are failures with the COM severity bit set, so a test of Succeeded on
        /// them is false.
        /// </summary>
        public static HRESULT VFW_E_INVALIDMEDIATYPE { get { return (uint)VFW_E.INVALIDMEDIATYPE; } }
        public static HRESULT VFW_E_NOT_CONNECTED { get { return (uint)VFW_E.NOT_CONNECTED; } }
        public static HRESULT VFW_E_NO_ALLOCATOR { get { return (uint)VFW_E.NO_ALLOCATOR; } }
        public static HRESULT VFW_E_RUNTIME_ERROR { get { return (uint)VFW_E.RUNTIME_ERROR; } }
        public static HRESULT VFW_E_NO_CLOCK { get { return (uint)VFW_E.NO_CLOCK; } }
        public static HRESULT VFW_E_NOT_FOUND { get { return (uint)VFW_E.NOT_FOUND; } }
        public static HRESULT VFW_E_CANNOT_CONNECT { get { return (uint)VFW_E.CANNOT_CONNECT; } }
        public static HRESULT VFW_E_NOT_STOPPED { get { return (uint)VFW_E.NOT_STOPPED; } }
        public static HRESULT VFW_E_WRONG_STATE { get { return (uint)VFW_E.WRONG_STATE; } }
        public static HRESULT VFW_E_TYPE_NOT_ACCEPTED { get { return (uint)VFW_E.TYPE_NOT_ACCEPTED; } }
        public static HRESULT VFW_E_INVALID_MEDIA_TYPE { get { return (uint)VFW_E.INVALID_MEDIA_TYPE; } }
    }
}
