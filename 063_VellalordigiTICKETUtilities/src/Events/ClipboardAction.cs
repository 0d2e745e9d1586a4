/*
 * Names the clipboard operation as Copy, Paste or Cut.
 */
namespace Vellalor.digiTICKET.Utilities.Events
{
  public enum ClipboardAction
  {
    Copy,
    Paste,
    Cut
  }
}
