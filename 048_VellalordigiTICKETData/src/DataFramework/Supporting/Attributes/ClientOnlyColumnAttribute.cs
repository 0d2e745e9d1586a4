/*
 * Property-only attribute that derives from ColumnAttribute and adds no members.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ClientOnlyColumnAttribute : ColumnAttribute
    {        
    }
}
