/*
 * Gives four font variants and is IDisposable, so dispose it when done.
 */
using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
  public interface ITextStyles : IDisposable
  {
    Font Regular { get; }
    Font Bold { get; }
    Font Italic { get; }
    Font BoldItalic { get; }
  }
}
