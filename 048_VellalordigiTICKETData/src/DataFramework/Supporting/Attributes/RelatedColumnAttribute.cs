/*
 * Property-only column attribute that records a relationship: a primary key's declaring type and
 * name, a foreign key's declaring type and name, and a RelatedColumnType kind. The parameterless
 * constructor leaves the types and names null and the kind at its enum default, so values must
 * come from named attribute arguments through the public setters. The four-argument constructor
 * chains to the five-argument one with OneToOne. That constructor rejects null arguments before it
 * stores anything.
 */
using System;
using System.Linq.Expressions;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class RelatedColumnAttribute : ColumnAttribute
    {
        private Type foreignKeyDeclaringType;
        private string foreignKeyName;
        private Type primaryKeyDeclaringType;
        private string primaryKeyName;
        private RelatedColumnType relatedColumnType;

       public Type ForeignKeyDeclaringType { get => foreignKeyDeclaringType; set => foreignKeyDeclaringType = value; }

        public string ForeignKeyName { get => foreignKeyName; set => foreignKeyName = value; }

        public Type PrimaryKeyDeclaringType { get => primaryKeyDeclaringType; set => primaryKeyDeclaringType = value; }

        public string PrimaryKeyName { get => primaryKeyName; set => primaryKeyName = value; }

        public RelatedColumnType RelatedColumnType { get => relatedColumnType; set => relatedColumnType = value; }

        public RelatedColumnAttribute()
        {
        }

        /// <summary>
        /// Leaving out the kind yields RelatedColumnType.OneToOne, because the chained constructor
        /// runs first and stores it.
        /// </summary>
        public RelatedColumnAttribute(
            [NotNull] Type primaryKeyDeclaredType,
            [NotNull] string primaryKeyName,
            [NotNull] Type foreignKeyDeclaredType,
            [NotNull] string foreignKeyName)
            : this(primaryKeyDeclaredType, primaryKeyName, foreignKeyDeclaredType, foreignKeyName, RelatedColumnType.OneToOne)
        {            
            PrimaryKeyDeclaringType = primaryKeyDeclaredType;
            PrimaryKeyName = primaryKeyName;
            ForeignKeyDeclaringType = foreignKeyDeclaredType;
            ForeignKeyName = foreignKeyName;
        }

        public RelatedColumnAttribute(
            [NotNull] Type primaryKeyDeclaredType,
            [NotNull] string primaryKeyName,
            [NotNull] Type foreignKeyDeclaredType,
            [NotNull] string foreignKeyName,
            RelatedColumnType relatedColumnType)
        {
            // Each check runs before any assignment, so a null argument throws and no attribute is
            // built. Names are only tested for null, so an empty string is accepted.
            if (primaryKeyDeclaredType == null)
            {
                throw new ArgumentNullException("primaryKeyDeclaredType");
            }
            if (primaryKeyName == null)
            {
                throw new ArgumentNullException("primaryKeyName");
            }
            if (foreignKeyDeclaredType == null)
            {
                throw new ArgumentNullException("foreignKeyDeclaredType");
            }
            if (foreignKeyName == null)
            {
                throw new ArgumentNullException("foreignKeyName");
            }
            PrimaryKeyDeclaringType = primaryKeyDeclaredType;
            PrimaryKeyName = primaryKeyName;
            ForeignKeyDeclaringType = foreignKeyDeclaredType;
            ForeignKeyName = foreignKeyName;
            // The kind is not validated, so any value of the enum type is stored as given.
            this.RelatedColumnType = relatedColumnType;
        }
    }
}
