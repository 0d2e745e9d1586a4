/*
 * Debugger status codes in the NTSTATUS layout, where the top two bits give severity and bits 16
 * to 27 hold facility 1. So 0x00010001 is success, 0x40010001 informational, 0x80010001 a warning
 * and 0xC0010001 an error.
 */
namespace System.Native
{
    public enum DBG : uint
    {
        EXCEPTION_HANDLED = 0x00010001,
        CONTINUE = 0x00010002,
        REPLY_LATER = 0x40010001,
        UNABLE_TO_PROVIDE_HANDLE = 0x40010002,
        TERMINATE_THREAD = 0x40010003,
        TERMINATE_PROCESS = 0x40010004,
        CONTROL_C = 0x40010005,
        PRINTEXCEPTION_C = 0x40010006,
        RIPEXCEPTION = 0x40010007,
        CONTROL_BREAK = 0x40010008,
        COMMAND_EXCEPTION = 0x40010009,
        NO_STATE_CHANGE = 0xC0010001,
        APP_NOT_IDLE = 0xC0010002,
        EXCEPTION_NOT_HANDLED = 0x80010001
    }
}
