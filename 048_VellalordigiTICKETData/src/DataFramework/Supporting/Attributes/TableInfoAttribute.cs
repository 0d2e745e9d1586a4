/*
 * Attribute for classes that pairs a CLR type with a table name, both required by the constructor.
 * HasAltTable is true when the name differs from the type's simple name, e.g. type Role with name
 * "Role" gives false, with "RoleView" gives true.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes {
    [AttributeUsage(AttributeTargets.Class)]
    public class TableInfoAttribute : Attribute {
        private string _Name;
        public string Name {
            get { return _Name; }
            private set { _Name = value; }
        }

        private Type _Type;

        public Type Type {
            get { return _Type; }
            private set { _Type = value; }
        }
        public bool HasAltTable {
            get { return this.Type.Name != this.Name; }
        }
        /// <summary>
        /// Null type or name throws ArgumentNullException; an empty name throws
        /// ArgumentEmptyException, so Name is never null or empty.
        /// </summary>
        public TableInfoAttribute([NotNull]Type type, [NotNull]String name) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            if (name == null) {
                throw new ArgumentNullException("name");
            }
            if (name == String.Empty) {
                throw new Utilities.Exceptions.ArgumentEmptyException("name");
            }

            Type = type;
            Name = name;
        }
    }
}
