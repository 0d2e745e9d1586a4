/*
 * Joins values into one string with a separator and checks for blank text. The three Join
 * overloads share the same rules: a null separator counts as empty, and a null element or a null
 * ToString result adds no text but still gets its separator. stringCF is an empty subclass, so the
 * same static members can be called through the lowercase name as well.
 */
using System.Native;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace System
{
  public class StringCF
  {
    /// <summary>
    /// Trim strips leading and trailing white space, so an all-blank string such as "  \t" becomes
    /// empty and gives true, as do an empty string and null.
    /// </summary>
    public static bool IsNullOrWhiteSpace(string text)
    {
      return text == null || text.Trim() == string.Empty;
    }
    
    /// <summary>
    /// Being protected, this constructor lets no outside code create a StringCF, while the subclass
    /// stringCF can still derive from it.
    /// </summary>
    protected StringCF()
    {
    }

    public static string Join(string separator, params object[] values)
    {
      if (values == null)
      {
        throw new ArgumentNullException("values");
      }

      // A null first element makes the whole result empty, whatever follows it: Join(",", null,
      // "b") gives "", while Join(",", "a", null) gives "a,".
      if (values.Length == 0 || values[0] == null)
      {
        return string.Empty;
      }

      if (separator == null)
      {
        separator = string.Empty;
      }

      StringBuilder sb = new StringBuilder();
      string elementText = values[0].ToString();
      if (elementText != null)
      {
        sb.Append(elementText);
      }

      // Every later element gets a separator in front of it even when the element is null, so
      // empty slots still show: ("-", "a", null, "c") gives "a--c".
      for (int i = 1; i < values.Length; i++)
      {
        sb.Append(separator);
        if (values[i] != null)
        {
          elementText = values[i].ToString();
          if (elementText != null)
          {
            sb.Append(elementText);
          }

        }
      }

      return sb.ToString();
    }


    /// <summary>
    /// Unlike the object[] overload, this one does not stop at a null first element; it keeps
    /// joining, so (",", [null, 2]) gives ",2".
    /// </summary>
    public static string Join<T>(string separator, IEnumerable<T> values)
    {
      if (values == null)
      {
        throw new ArgumentNullException("values");
      }

      if (separator == null)
      {
        separator = string.Empty;
      }

      using (IEnumerator<T> en = values.GetEnumerator())
      {
        // An empty sequence returns at once, before any StringBuilder is made.
        if (!en.MoveNext())
        {
          return string.Empty;
        }

        StringBuilder sb = new StringBuilder();

        // Null elements are written as empty.
        if (en.Current != null)
        {
          string elementText = en.Current.ToString();
          if (elementText != null)
          {
            sb.Append(elementText);
          }
        }

        while (en.MoveNext())
        {
          sb.Append(separator);
          if (en.Current != null)
          {
            string elementText = en.Current.ToString();
            if (elementText != null)
            {
              sb.Append(elementText);
            }
          }
        }

        return sb.ToString();
      }

    }

    /// <summary>
    /// Appends the strings directly without calling ToString; otherwise it follows the same
    /// separator and null rules as the generic overload.
    /// </summary>
    public static string Join(string separator, IEnumerable<string> values)
    {
      if (values == null)
      {
        throw new ArgumentNullException("values");
      }

      if (separator == null)
      {
        separator = string.Empty;
      }

      using (IEnumerator<string> en = values.GetEnumerator())
      {
        if (!en.MoveNext())
        {
          return string.Empty;
        }

        StringBuilder sb = new StringBuilder();

        if (en.Current != null)
        {
          sb.Append(en.Current);
        }

        while (en.MoveNext())
        {
          sb.Append(separator);
          if (en.Current != null)
          {
            sb.Append(en.Current);
          }
        }

        return sb.ToString();
      }

    }
  }

  public class stringCF : StringCF { }
}
