/*
 * Represents a call to a SQL table-valued function used as a table source in generated SQL,
 * rendered as dbo.Name('p1','p2') with an optional bracketed alias. Parameter values are always
 * written as quoted string literals. The name and parameters round-trip through XML, with one
 * element per parameter.
 */
using System;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    public class TableValuedFunction : Table
    {
        private const string NAME = "Name";
        private const string PARAMETERS = "Parameter";

        private const string VALUE_ALIAS_FORMAT = "dbo.{0}({1}) [{2}]";
        private const string VALUE_FORMAT = "dbo.{0}({1})";

        private string _Name;

        public string[] Parameters { get; private set; }

        /// <summary>
        /// Each value has its single quotes doubled, then all values are wrapped in quotes and
        /// joined, so { "O'Neil", "5" } becomes 'O''Neil','5'. A null or empty array gives null,
        /// which String.Format renders as nothing, so the call reads dbo.Name().
        /// </summary>
        private string ParametersText { get { return Parameters != null && Parameters.Length > 0 ? String.Format("'{0}'", String.Join("','", Array.ConvertAll(Parameters, EscapeLiteral))) : null; } }

        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public override string Name { get { return _Name; } }

        public override string Reference
        {
            get
            {
                // Other clauses can refer to the function's result only through its alias, so an
                // instance without one cannot be referenced; an alias of x gives [x].
                if (string.IsNullOrEmpty(Alias))
                {
                    throw new InvalidOperationException("Alias must be set to externally reference this object");
                }

                return string.Format("[{0}]", Alias);
            }
        }

        protected override string ValueWithAlias
        {
            get { return string.Format(VALUE_ALIAS_FORMAT, Name, ParametersText, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            get { return string.Format(VALUE_FORMAT, Name, ParametersText); }
        }

        /// <summary>
        /// Leaves Name and Parameters null until SetValueFromXml fills them.
        /// </summary>
        public TableValuedFunction()
        {
        }

        public TableValuedFunction([NotNull] string name, string[] parameterValues)
            : this(name, null, parameterValues)
        {
            if (name == null)
                throw new ArgumentNullException("name");
        }

        /// <summary>
        /// Parameters may be null, which renders an empty argument list.
        /// </summary>
        public TableValuedFunction([NotNull] string name, string alias, string[] parameterValues)
            : base(Platform.Sql, alias)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            _Name = name;
            Parameters = parameterValues;
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            switch (reader.Name)
            {
                case NAME: _Name = reader.ReadElementContentAsString(); break;
                // Each parameter has its own element, so a value that contains a comma stays one parameter.
                case PARAMETERS: Parameters = (Parameters ?? new string[0]).Concat(new[] { reader.ReadElementContentAsString() }).ToArray(); break;

                default: base.SetValueFromXml(reader); break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            // The name is written first, then each parameter, and base.WriteXml then adds the base
            // class's elements.
            writer.AddItem(NAME, _Name);

            if (Parameters != null && Parameters.Length > 0)
            {
                // One element per parameter; SetValueFromXml appends each in turn.
                foreach (var parameter in Parameters) writer.WriteElementString(PARAMETERS, parameter);
            }

            base.WriteXml(writer);
        }
    }
}
