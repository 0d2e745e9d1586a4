/*
 * Declares a pair of settable integer bounds, Maximum and Minimum, for an adapted object.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters {
    public interface IMinMaxAdapter {
        int Maximum { get; set; }

        int Minimum { get; set; }
    }
}
