/*
 * Exception whose message, fixed by its constructor, reports that printing was canceled.
 */
using System;

namespace Vellalor.digiTICKET.Printing
{
    public class PrintCanceledException : Exception
    {
        public PrintCanceledException()
            : base("Printing was canceled")
        {
        }
    }
}
