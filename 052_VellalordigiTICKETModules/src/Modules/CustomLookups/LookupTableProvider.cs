/*
 * Resolves a lookup table for a parameter. It fetches the single custom lookup record that matches
 * the parameter from local data access, reads its stored value as text, and deserializes that text
 * as XML into a typed table. The TryGetValue override calls TrySelectCustomLookup first and only
 * then deserializes. Failures in either step are passed to ExceptionHandler.Handle instead of
 * being thrown, so callers only see a false return.
 */
using System;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
    public class LookupTableProvider<TRow, TColumn, TValue> : AssociatedItemProviderBase<IParameter, ILookupTable<TRow, TColumn, TValue>>
    {
        /// <summary>
        /// Returns true only when a table was produced. A null parameter yields false and reports
        /// no error.
        /// </summary>
        protected override bool TryGetValue(IParameter value, out ILookupTable<TRow, TColumn, TValue> result)
        {
            result = null;
            if(value != null)
            {
                CustomLookup customLookup;
                Exception error;

                // On a failed selection the error is reported only if one was produced, because a
                // single match that is itself null returns false with no error set.
                if(!TrySelectCustomLookup(value, out error, out customLookup))
                {
                    if(error != null)
                    {
                        ExceptionHandler.Handle(error);
                    }
                }
                else
                {
                    try
                    {
                        // The reader is disposed after deserialization. If Deserialize or Cast
                        // throws, the exception is reported and result stays null.
                        using(TextReader stream = customLookup.ValueAsTextReader)
                        {
                            result = Utilities.Xml.Serialization.Deserialize<ILookupTable>(stream).Cast<TRow, TColumn, TValue>();
                        }
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler.Handle(exception);
                    }
                }
            }
            return result != null;
        }

        private static bool TrySelectCustomLookup(IParameter value, out Exception error, out CustomLookup result)
        {
            result = null;
            error = null;
            if(value == null)
            {
                error = new ArgumentNullException("value");
            }
            else
            {
                var parameter = new CustomLookup
                                {
                                    Type = value,
                                };

                // Select is given a CustomLookup with only Type set to the parameter. The switch
                // then requires exactly one match, so zero or several matches each produce an
                // InvalidOperationException naming value.Key.
                var lookups = LocalDataAccess.Select(parameter.AsEnumerable()).ToArray();
                switch(lookups.Length)
                {
                    case 0:
                        error = new InvalidOperationException(string.Format("Unable to locate custom lookup '{0}'", value.Key));
                        break;
                    case 1:
                        result = lookups[0];
                        break;
                    default:
                        error = new InvalidOperationException(string.Format("More than one custom lookup matching '{0}' found", value.Key));
                        break;
                }
            }
            return error == null && result != null;
        }
    }
}
