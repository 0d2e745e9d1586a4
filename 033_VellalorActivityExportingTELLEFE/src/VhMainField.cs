namespace Vellalor.Activity.Exporting.TELLEFEN {
}
