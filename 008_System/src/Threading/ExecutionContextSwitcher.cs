using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Threading;

namespace System.Threading
{
    internal struct ExecutionContextSwitcher
    {
        internal ExecutionContext.Reader outerEC; 
        internal bool outerECBelongsToScope; 
        internal Thread thread; 

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)] 
        [SecurityCritical]
        internal bool UndoNoThrow()
        {
            try { 
                Undo();
            } 
            catch { 
                // Any exception from Undo is swallowed and reported only as false.
                return false;
            } 
            return true;
        }

        [SecurityCritical] 
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        internal void Undo() 
        { 
            // A null thread means the switch was never set or was already undone, so a second Undo
            // does nothing.
            if (this.thread == null)
                return; 

            Debug.Assert(Thread.CurrentThread == this.thread);

            Thread thread = this.thread; 
            // Captured before the restore so the change notification gets both the leaving and the
            // restored context.
            ExecutionContext.Reader executionContextReader = CompactFrameworkAdaptationExtends.GetExecutionContextReader(thread);

            // restore the saved EC and the flag indicating if it flows (belongs to a scope) 
            CompactFrameworkAdaptationExtends.SetExecutionContext(thread, this.outerEC, this.outerECBelongsToScope); 

            // we don't really need to null out the fields as the struct is used in a very limited scope; but we'll do it anyway 
            this.thread = null;

            ExecutionContext.OnAsyncLocalContextChanged(executionContextReader.DangerousGetRawExecutionContext(), this.outerEC.DangerousGetRawExecutionContext());
        }
    }
}
