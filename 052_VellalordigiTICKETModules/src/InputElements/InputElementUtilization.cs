using System;

namespace Vellalor.digiTICKET.Modules.InputElements
{
    /// <summary>
    /// Flags enum collection of possible utilzed components of an InputElement.
    /// </summary>
    [Flags]
    internal enum InputElementUtilization
    {
        /// <summary>
        /// Each member is a distinct power of two so several can be combined with bitwise OR; a new
        /// flag must use the next free bit, 65536.
        /// </summary>
        BackColor = 1,
        Binding = 2,
        FontColor = 4,
        SelectAllOnFocus = 8,
        Header = 16,
        IsAlert = 32,
        IsLocked = 64,
        IsRequired = 128,
        ItemsSource = 256,
        MaxDataLength = 512,
        NumericOnly = 1024,
        RequiredAstrisk = 2048,
        UppercaseOnly = 4096,
        Validate = 8192,
        Value = 16384,
        Visible = 32768
    }
}
