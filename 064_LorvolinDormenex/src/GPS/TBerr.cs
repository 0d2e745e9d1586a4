namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// The error codes returned from TOOMLIB.dll.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum TBerr{
        /// <summary>
        /// These numbers must match the codes returned from TOOMLIB.dll. Only zero means success,
        /// and it is also the default value of an uninitialized TBerr. Keep values explicit when
        /// adding codes.
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        TBERR_SUCCESS					= 0,	// It is normally completed.
        [System.Obsolete("GPS API is deprecated")]
        TBERR_INVALID_ARGUMENT			= 1,	// The argument is illegal.
        [System.Obsolete("GPS API is deprecated")]
        TBERR_INVALID_STATE				= 2,	// It is an illegal state.
        [System.Obsolete("GPS API is deprecated")]
        TBERR_IO_ERROR					= 3,	// An error occurred in the Input/Output.
        [System.Obsolete("GPS API is deprecated")]
        TBERR_OP_UNSUPPORTED			= 4,	// It is supporting product except.
        [System.Obsolete("GPS API is deprecated")]
        TBERR_INTERNAL_ERROR			= 5,	// Internal error
        [System.Obsolete("GPS API is deprecated")]
        TBERR_BUFFER_OVERFLOW			= 6,	// Buffer full
    }
}//namespace Lorvolin.Dormenex.GPS
