using System;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET
{
    /// <summary>
    /// Starts the field app: the splash, then the app view opening on the login.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            using (var app = new digiTICKETApp())
            {
                Exception error;
                object result;
                if (!app.TryInvoke(ViewContext.Empty, new object[0], out error, out result) && error != null)
                    ExceptionHandler.Handle(error, ErrorImportance.Fatal);
            }
        }
    }
}
