/*
 * A component context whose value holds several parts joined by a delimiter. Every assignment to
 * Value, whether from GetValue or from normalization, is split into Values, and only the first
 * part is kept as Value. ToString shows all parts joined by spaces, with the same warning mark as
 * the base class.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Vellalor.Activity.digiTICKET.Decoding.Address
{
    internal abstract class MultiValuedComponentContext<TComponent> : ComponentContext<TComponent>
        where TComponent : struct
    {
        public override string Value
        {
            get { return base.Value; }
            protected set
            {
                if (null != value)
                {
                    // A value without the delimiter splits into a one-element array. "APT#@!4B"
                    // gives ["APT", "4B"] and the Value "APT".
                    Values = _ValueSplitter.Split(value);
                    base.Value = Values[0];
                }
                else
                {
                    Values = null;
                    base.Value = null;
                }
            }
        }
        public string[] Values { get; private set; }

        protected MultiValuedComponentContext(ObjectContext<TComponent> parentContext,
            TComponent component, ComponentContextDecoder<TComponent> decoder)
            : base(parentContext, component, decoder)
        { }
        
        protected MultiValuedComponentContext (ObjectContext<TComponent> parentContext,
            TComponent component, ComponentContextDecoder<TComponent> decoder, bool isRequired) 
            : base (parentContext, component, decoder, isRequired)
        { }

        /// <summary>
        /// Used as a regex pattern, and none of its characters are special there, so it matches
        /// literally.
        /// </summary>
        public const string MULTI_VALUE_DELIMITER = "#@!";
        
        private static readonly Regex _ValueSplitter = new Regex(MULTI_VALUE_DELIMITER);

        public override string ToString()
        {
            return null == Values || Values.Length == 0 ? string.Empty : (Warnings.Any() ? "*" : string.Empty) + string.Join(" ", Values);
        }
    }
}
