/*
 * Forwards frame-step calls to the wrapped object and returns E_UNEXPECTED while none is held.
 */
using System;
using System.Native.DirectShow;

namespace System.Native.DirectShow
{
    /// <summary>Represents the IVideoFrameStep_ that wraps COM object and perfoms semantic validation.</summary>
    public class DsVideoFrameStep_
        : DsWrapperBase_<IVideoFrameStep_>
    {
        public HRESULT CancelStep()
        { return this.Value != null ? (HRESULT)Value.CancelStep() : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT CanStep(Int32 bMultiple, Object pStepObject)
        { return this.Value != null ? (HRESULT)Value.CanStep(bMultiple, pStepObject) : (HRESULT)HRESULT.E_UNEXPECTED; }
        /// <summary>
        /// The frame count and step object are passed on unchanged, with no range check here.
        /// </summary>
        public HRESULT Step(Int32 dwFrames, Object pStepObject)
        { return this.Value != null ? (HRESULT)Value.Step(dwFrames, pStepObject) : (HRESULT)HRESULT.E_UNEXPECTED; }
    }
}
