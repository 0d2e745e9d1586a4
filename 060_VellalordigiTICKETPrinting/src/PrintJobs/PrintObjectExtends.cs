using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  /// <summary>
  /// Class containing all <see cref="IPrintObject"/> extension methods
  /// </summary>
  internal static class PrintObjectExtends
  {
    /// <summary>
    /// Gets the descendants of the source
    /// </summary>
    /// <param name="source">The <see cref="IPrintObject"/> whose
    /// <see cref="IEnumerable{T}" /> containing the
    /// descendants of the <paramref name="source"/> will be returned.</param>
    /// <returns>The descendants of the <paramref name="source"/></returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="source"/> is null.
    /// </exception>
    public static IEnumerable<IPrintObject> GetDescendants([NotNull] this IPrintObject source)
    {
      // This is an iterator, so the null check runs only once enumeration starts, not when
      // GetDescendants is called.
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      var collection = source as IEnumerable<IPrintObject>;
      if (collection == null)
      {
        yield break;
      }
      
      foreach (IPrintObject item in collection)
      {
        // Depth-first pre-order: each item comes before its own descendants, so children B
        // (holding C) and D give B, C, D. A cycle in the tree would never end.
        yield return item;
        foreach (IPrintObject descendant in item.GetDescendants())
        {
          yield return descendant;
        }
      }
    }
  }
}
