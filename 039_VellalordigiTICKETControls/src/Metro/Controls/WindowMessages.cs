namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Window message numbers (winuser.h) the combo box handlers list and switch on.
    /// </summary>
    internal static class Msg
    {
        public const int WM_WINDOWPOSCHANGING = 0x0046, WM_PAINT = 0x000F, WM_ERASEBKGND = 0x0014, WM_CTLCOLORSTATIC = 0x0138,
            WM_PARENTNOTIFY = 0x0210, WM_PRINT = 0x0317, WM_PRINTCLIENT = 0x0318;
    }

    /// <summary>
    /// Window messages (winuser.h) the text box handlers use, by plain names.
    /// </summary>
    internal enum WindowMessage
    {
        Size = 0x0005,
        Paint = 0x000F,
        SetFont = 0x0030,
        NcPaint = 0x0085,
        Command = 0x0111,
    }
}
