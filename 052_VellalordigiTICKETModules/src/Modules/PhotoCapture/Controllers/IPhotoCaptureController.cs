/*
 * Adds to a form controller one capture attempt that writes into a caller-supplied stream.
 */
using System.IO;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Modules.Modules.PhotoCapture.Controllers
{
    public interface IPhotoCaptureController: IFormController
    {
        bool TryCapture(Stream outputStream);
    }
}
