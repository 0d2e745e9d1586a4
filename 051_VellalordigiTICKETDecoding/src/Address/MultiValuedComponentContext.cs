/*
 * Context for components that can carry several values in one string. Whatever Value is set to is
 * split on the delimiter into Values, and only the first piece is kept as Value. This includes the
 * result of GetValue when RawValues is assigned. ToString shows all pieces joined by spaces.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Utilities.Annotations;

// ReSharper disable StaticFieldInGenericType

namespace Vellalor.digiTICKET.Decoding.Address
{
  internal abstract class MultiValuedComponentContext<TComponent> : ComponentContext<TComponent> where TComponent : struct
  {
    #region Constants

    public const string MULTI_VALUE_DELIMITER = "#@!";

    #endregion

    #region Static Fields (Private)

    /// <summary>
    /// This static field sits in a generic class, so each closed TComponent type gets its own Regex
    /// instance.
    /// </summary>
    private static readonly Regex _ValueSplitter = new Regex(MULTI_VALUE_DELIMITER);

    #endregion

    #region Constructors (Protected)

    protected MultiValuedComponentContext(ObjectContext<TComponent> parentContext, TComponent component, ComponentContextDecoder<TComponent> decoder)
      : base(parentContext, component, decoder)
    {
      // Intentionally left blank.
    }

    protected MultiValuedComponentContext(ObjectContext<TComponent> parentContext, TComponent component, ComponentContextDecoder<TComponent> decoder, bool isRequired)
      : base(parentContext, component, decoder, isRequired)
    {
      // Intentionally left blank.
    }

    #endregion

    #region Methods (Public)

    public override string ToString()
    {
      return Values != null && Values.Length > 0 ? (Warnings.Any() ? "*" : string.Empty) + string.Join(" ", Values) : string.Empty;
    }

    #endregion

    #region Properties (Private)

    public string[] Values { get; private set; }

    #endregion

    #region Properties (Public)

    public override string Value
    {
      get
      {
        return base.Value;
      }

      protected set
      {
        string normalizedValue;

        if (value != null)
        {
          Values = _ValueSplitter.Split(value);
          // Split always returns at least one piece: "A#@!B" gives Values ["A","B"] and Value "A",
          // while "A" alone gives ["A"].
          normalizedValue = Values[0];
        }
        else
        {
          Values = null;
          normalizedValue = null;
        }

        base.Value = normalizedValue;
      }
    }

    #endregion
  }
}
