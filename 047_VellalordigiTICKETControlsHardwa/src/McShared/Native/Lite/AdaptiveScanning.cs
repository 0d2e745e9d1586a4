/*
 * ADAPTIVESCANNING switch values, where DISABLE is 0 and ENABLE is 1.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

internal enum ADAPTIVESCANNING
{
    DISABLE,
    ENABLE,
}
