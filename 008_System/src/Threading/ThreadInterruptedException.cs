/*
 * Defines the exception for an interrupted thread, a SystemException whose three constructors pass
 * their arguments straight to the base class.
 */
using System; 
using System.Diagnostics.Contracts;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices; 
using System.Security;
using System.Runtime.Versioning; 
using System.Runtime.Remoting.Messaging; 

namespace System.Threading
{
    public class ThreadInterruptedException : SystemException
    {
        /// <summary>
        /// With no arguments, the message is the fixed text "Thread interrupted".
        /// </summary>
        public ThreadInterruptedException()
            : base("Thread interrupted") { 
        }

        public ThreadInterruptedException(string message) 
            : base(message) {
        } 

        public ThreadInterruptedException(string message, Exception innerException) 
            : base(message, innerException) {
        }
    }
}
