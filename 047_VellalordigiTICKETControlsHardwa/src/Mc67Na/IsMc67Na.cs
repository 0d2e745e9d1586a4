/*
 * Reports whether the device model string, read once when the class is first used, contains
 * "MC67NA", ignoring case.
 */
using System;
using System.Native;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Mc67Na;

internal class IsMc67Na : IIsValidProvider
{
    private static readonly string _OemInfo = Win32.GetSystemModel();

    public bool IsValid => _OemInfo.Contains("MC67NA", StringComparison.OrdinalIgnoreCase);
}
