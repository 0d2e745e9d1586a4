using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Helpers the entities and the stores share: key values, column values of templates, clones
    /// for saving, print XML of related objects and group paths.
    /// </summary>
    public static class DataFrameworkExtends
    {
        /// <summary>
        /// Whether the item is in force today: activated by today (or without an activation date)
        /// and not expired before today (or without an expiration date).
        /// </summary>
        public static bool GetIsActive([NotNull] this IDataFrameworkActiveDateRange source)
        {
            if (source == null) throw new ArgumentNullException("source");

            DateTime today = DateTime.Today;
            return (!source.ActivationDate.HasValue || source.ActivationDate.Value.Date <= today)
                && (!source.ExpirationDate.HasValue || source.ExpirationDate.Value.Date >= today);
        }

        /// <summary>
        /// The template's plain columns (keys, values, audit columns), each with its value; the
        /// related objects and collections are left out.
        /// </summary>
        public static IEnumerable<KeyValuePair<IColumnProperty, object>> GetNonEmptyFieldsWithValues([NotNull] this IDataFramework source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return ColumnPropertyProvider.Default.GetItem(source.GetType())
                .Where(x => x.ColumnPropertyType != ColumnPropertyType.DataFramework && x.ColumnPropertyType != ColumnPropertyType.DataFrameworkCollection)
                .Select(x => new KeyValuePair<IColumnProperty, object>(x, x.GetValue(source)))
                .ToArray();
        }

        /// <summary>
        /// Copies of the items as they are sent to the server, stamped as modified by the user.
        /// </summary>
        public static IEnumerable<IDataFramework> CloneForSave([NotNull] this IEnumerable<IDataFramework> source, int? userId)
        {
            if (source == null) throw new ArgumentNullException("source");

            foreach (var item in source)
            {
                var clone = item.Clone();
                clone.ModifiedBy = userId;
                yield return clone;
            }
        }

        /// <summary>
        /// Gives templates that leave Active unset the default, so a select returns active rows
        /// unless asked otherwise.
        /// </summary>
        public static void SetActiveDefault<T>([NotNull] this IEnumerable<T> source, bool value)
        {
            if (source == null) throw new ArgumentNullException("source");

            foreach (var item in source.OfType<IDataFramework>())
                if (!item.Active.HasValue)
                    item.Active = value;
        }

        /// <summary>
        /// Limits a select to rows changed after the date.
        /// </summary>
        public static void AddModifiedDateNewerThanFilter([NotNull] this IDatabaseSelectable source, DateTime value)
        {
            if (source == null) throw new ArgumentNullException("source");

            source.SelectFilter.And(Table.Create(source.GetType(), Platform.Parent).AsField("ModifiedDate").ComparedTo(value, BinaryConditionType.GreaterThan));
        }

        private static Field AsField(this Table table, string name)
        {
            return new Field(table, name);
        }

        /// <summary>
        /// Makes the parent own the child (the child learns its parent and its key).
        /// </summary>
        public static void Adopt<TParent>([NotNull] this TParent parent, [CanBeNull] IChildOf<TParent> child)
        {
            if (child != null) child.SetParent(parent);
        }

        /// <summary>
        /// Writes a related object or collection the way the print layouts read it: the element
        /// holds the object's print XML, a collection one element per item.
        /// </summary>
        public static void AddPrintItem([NotNull] this XmlWriter writer, [NotNull] string itemName, [CanBeNull] object value)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value == null) return;

            writer.WriteStartElement(itemName);
            var items = value as IEnumerable;
            if (value is IXmlConvertiblePrint)
                ((IXmlConvertiblePrint)value).WritePrintXml(writer);
            else if (items != null && !(value is string))
                foreach (var item in items.OfType<IXmlConvertiblePrint>())
                {
                    writer.WriteStartElement(Serialization.GetTypeName(item));
                    item.WritePrintXml(writer);
                    writer.WriteEndElement();
                }
            else
                writer.WriteString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// The group's place in the tree: the names from the top group down, joined by '/'.
        /// </summary>
        public static string GetPath([NotNull] this IGroup source)
        {
            if (source == null) throw new ArgumentNullException("source");

            var names = new List<string>();
            for (var group = source; group != null; group = group.Parent)
                names.Insert(0, group.Name);
            return string.Join("/", names.ToArray());
        }
    }
}
