using System;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    /// <summary>
    /// Marks an extensible control type whose extensions may show a watermark.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class ExtensionWatermarkAttribute : Attribute
    {
    }
}
