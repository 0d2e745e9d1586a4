/*
 * Exception type whose constructors are all internal, so only this assembly can raise it.
 * MetroProperty stores it as the error when a value is requested without an owner or descriptor
 * and nothing is cached yet.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    public class ContextRequiredException : System.Exception   
    {
        internal ContextRequiredException()
        {
        }

        internal ContextRequiredException(String message): base (message) 
        {
        }
        
        /// <summary>
        /// The message is left empty, and only the wrapped exception carries the detail.
        /// </summary>
        internal ContextRequiredException(Exception innerException) : base (String.Empty, innerException)
        {
        }
        
        internal ContextRequiredException(String message, Exception innerException) : base (message, innerException)
        {
        }

    }
}
