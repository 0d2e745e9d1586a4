/*
 * Selects which kind of frame control to draw: caption, menu, scroll bar, button or popup menu.
 */
using System.Native;
namespace System.Native
{
    public enum DFC : uint
    {
        CAPTION = 1,
        MENU = 2,
        SCROLL = 3,
        BUTTON = 4,
        POPUPMENU = 5
    }
}
