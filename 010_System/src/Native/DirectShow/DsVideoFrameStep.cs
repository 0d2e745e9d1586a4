namespace System.Native.DirectShow {
    /// <summary>
    /// Controls frame stepping.
    /// To get this interface, query the Filter Graph Manager for the IVideoFrameStep interface.
    /// </summary>
    public class DsVideoFrameStep : DsWrapperBase<IVideoFrameStep> {

        /// <summary>
        /// cancels any active frame step notification that was requested through a call to IVideoFrameStep::Step.
        /// </summary>
        /// <returns></returns>
        public HRESULT CancelStep() {
            return (Value != null) ? (HRESULT)Value.CancelStep() : HRESULT.E_UNEXPECTED;
        }

        /// <summary>
        /// Determines whether the filter graph can step through frames.
        /// </summary>
        /// <param name="bMultiple">[in] Indicates whether stepping over multiple frames is queried.</param>
        /// <param name="pStepObject">[in] Reserved; must be null.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT CanStep(int bMultiple, object pStepObject) {
            // bMultiple is passed through as an int, so the caller supplies the boolean as a
            // number.
            return (Value != null) ? (HRESULT)Value.CanStep(bMultiple, pStepObject) : HRESULT.E_UNEXPECTED;
        }

        /// <summary>
        /// Steps forward by the specified number of frames.
        /// </summary>
        /// <param name="dwFrames">[in] Number of frames to step.</param>
        /// <param name="pStepObject">[in] Reserved; must be null.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT Step(int dwFrames, object pStepObject) {
            // Steps run asynchronously; completion arrives as a graph event through
            // DsMediaEventEx, and CancelStep stops a pending step.
            return (Value != null) ? (HRESULT)Value.Step(dwFrames, pStepObject) : HRESULT.E_UNEXPECTED;
        }
    }
}
