/*
 * Base for scofflaw records, each holding a string Id and a sparse list of string column values
 * read from elements named c0, c1 and so on. ReadXml builds the value array as elements arrive.
 * Subclasses read columns by index through the GetValue and TryGetValue helpers, which convert
 * text with invariant-culture converters, and use them in IsMatch to decide how a record matches.
 */
#region Namespace Imports

using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;

#endregion

namespace Vellalor.digiTICKET.Data.DataObjects
{
    public abstract class Scofflaw : IDatabaseObject, IXmlConvertible
    {
        #region Constants

        private const char COLUMN_PREFIX = 'c';

        private const string ID = "Id";

        #endregion

        #region Fields

        private string[] _Values;

        #endregion

        /// <summary>
        /// How well this scofflaw record matches the entity (a vehicle, a defendant).
        /// </summary>
        public abstract MatchType IsMatch(DataFramework.IDataFramework value);

        #region Properties

        [PrimaryKeyColumn]
        public string Id { get; set; }

        /// <summary>
        /// A non-string key sets Id to null, because the cast uses as.
        /// </summary>
        object IDatabaseObject.PrimaryKeyValue { get { return Id; } set { Id = value as string; } }

        #endregion

        #region Methods

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            if (!reader.IsEmptyElement)
            {
                reader.Read();

                // Starts at two slots; arraySize tracks the current length and columnHighIndex the
                // highest column seen, with -1 meaning none yet.
                _Values = new string[2];

                var columnHighIndex = -1;
                var arraySize = 2;

                // Stops at the first non-element node, normally the parent's end tag.
                while (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case ID:
                            Id = reader.ReadElementContentAsString();
                            break;

                        default:
                            if (reader.Name[0] != COLUMN_PREFIX)
                                throw reader.CreateUnexpectedElementException();

                            // The digits after the prefix give the slot, so c12 goes to index 12;
                            // text that isn't a number makes int.Parse throw FormatException.
                            var index = int.Parse(reader.Name.Substring(1));

                            if (index > columnHighIndex)
                            {
                                // Doubles, or grows to the index where a skipped (empty) column
                                // leaves a bigger gap, e.g. the first c5 at size 2 grows it to 6.
                                if (index > arraySize - 1)
                                {
                                    var newArraySize = Math.Max(arraySize*2, index + 1);
                                    Array.Resize(ref _Values, newArraySize);
                                    arraySize = newArraySize;
                                }

                                columnHighIndex = index;
                            }

                            // A column lower than the highest one seen fits in the existing array,
                            // so elements can arrive in any order; a repeated column overwrites
                            // the earlier value.
                            _Values[index] = reader.ReadElementContentAsString();
                            break;
                    }
                }

                // With no columns, _Values stays null; otherwise the array is trimmed to the
                // highest index + 1, e.g. reading only c0 at size 2 trims it to length 1.
                if (columnHighIndex == -1)
                {
                    _Values = null;
                }
                else if (columnHighIndex < arraySize - 1)
                {
                    Array.Resize(ref _Values, columnHighIndex + 1);
                }

                // Consumes the parent's end tag so the reader is left past this record.
                reader.Read();
            }
            else
            {
                reader.Read();
            }
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem(ID, Id);

            // Writes one cN element per slot, passing gaps along as null values.
            if (_Values != null && _Values.Length > 0)
            {
                for (var i = 0; i < _Values.Length; i++)
                {
                    writer.AddItem(string.Format("{0}{1}", COLUMN_PREFIX, i), _Values[i]);
                }
            }
        }

        protected T GetValue<T>(int index)
            where T : struct
        {
            return SystemTypeConverter<T>.ConvertFromInvariantString(GetValue(index));
        }

        /// <summary>
        /// Throws InvalidOperationException when the column is missing; GetValueOrNull returns null
        /// instead.
        /// </summary>
        protected string GetValue(int index)
        {
            string result;

            if (!TryGetValue(index, out result))
                throw new InvalidOperationException(string.Format("Record does not contain a value at index {0}", index));

            return result;
        }

        protected T? GetValueOrNull<T>(int index)
            where T : struct
        {
            string result;

            return TryGetValue(index, out result) ? SystemTypeConverter<T>.ConvertFromInvariantString(result) : (T?)null;
        }

        protected string GetValueOrNull(int index)
        {
            string result;

            return TryGetValue(index, out result) ? result : null;
        }

        protected bool TryGetValue<T>(int index, out T result)
            where T : struct
        {
            string s;

            if (TryGetValue(index, out s))
            {
                result = SystemTypeConverter<T>.ConvertFromInvariantString(s);
                return true;
            }

            result = default(T);
            return false;
        }

        protected bool TryGetValue(int index, out string result)
        {
            // An index past the end, a null array or a gap all count as absent; an empty string
            // read from XML counts as present.
            result = _Values != null && index < _Values.Length ? _Values[index] : null;
            return result != null;
        }

        #endregion
    }
}
