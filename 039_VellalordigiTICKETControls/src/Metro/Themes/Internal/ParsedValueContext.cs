/*
 * Holds the outcome of parsing a value: either the parsed Result or the Exception that stopped it,
 * both freely settable.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
  public class ParsedValueContext<T>
  {
    private System.Exception _Error;
    private T _Result;

    public System.Exception Error
    {
      get
      {
        return this._Error;
      }
      set
      {
        this._Error = value;
      }
    }

    public T Result
    {
      get => this._Result;
      set => this._Result = value;
    }
  }
}
