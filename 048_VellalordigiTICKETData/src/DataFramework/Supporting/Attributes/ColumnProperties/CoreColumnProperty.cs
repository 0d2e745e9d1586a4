/*
 * Describes a core column of a data-framework type: it reports the Core column kind and returns
 * the owner passed in as its declaring type.
 */
using System;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    internal class CoreColumnProperty : ColumnProperty
    {
        #region private member fields

        private readonly Type _Owner;

        #endregion

        #region overriden properties

        public override ColumnPropertyType ColumnPropertyType
        {
            get { return ColumnPropertyType.Core; }
        }

        public override Type DeclaringType
        {
            get { return this._Owner; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// The base constructor runs before this null check, so a null owner throws only after the
        /// base has already received the property and column.
        /// </summary>
        internal CoreColumnProperty(int ordinal, [NotNull]Type owner, [NotNull]PropertyInfo property, [NotNull]CoreColumnAttribute column)
            : base(ordinal, property, column)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");

            this._Owner = owner;
        }

        #endregion
    }
}
