using System;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
    /// <summary>
    /// Marks a property whose value the local store keeps in its table index, so records can be
    /// found without decrypting them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LocalIndexAttribute : Attribute
    {
    }
}
