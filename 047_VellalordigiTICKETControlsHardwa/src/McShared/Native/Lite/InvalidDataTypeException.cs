/*
 * InvalidUsageException subtype with internal constructors that take either no message or a
 * message passed to the base.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

internal class InvalidDataTypeException : InvalidUsageException
{
    internal InvalidDataTypeException()
    {
    }

    internal InvalidDataTypeException(string sMessage) : base(sMessage)
    {
    }

}
