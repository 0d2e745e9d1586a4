/*
 * Lists serial baud rates as implicit values 0 to 12 in ascending speed, so inserting a member
 * renumbers every later one.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal enum BaudRate
    {
        B110,
        B300,
        B1200,
        B2400,
        B4800,
        B9600,
        B19200,
        B38400,
        B57600,
        B115200,
        B230400,
        B460800,
        B921600
    }
}
