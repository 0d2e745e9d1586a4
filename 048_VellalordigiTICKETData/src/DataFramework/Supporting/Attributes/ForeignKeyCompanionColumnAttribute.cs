/*
 * Property-only column attribute whose constructor sets the inherited ChangeTrackingIgnored flag
 * to true, so each instance starts with change tracking marked as ignored.
 */
using System;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyCompanionColumnAttribute : ColumnAttribute
    {
        public ForeignKeyCompanionColumnAttribute() => ChangeTrackingIgnored = true;
    }
}
