/*
 * Maps cultures to values of T. It adds a settable Value and a Clone that returns another
 * ILocalized.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Localization
{
  public interface ILocalized<T> : IDictionary<CultureInfo, T>
  {
    T Value { get; set; }
    ILocalized<T> Clone();
  }
}
