/*
 * Single interaction levels with the same values as the lower 24 bits of InteractionStatuses, so
 * casting a named level to the other enum keeps its name. It has no Flags attribute, no masks and
 * no top-byte states.
 */
namespace Vellalor.digiTICKET.Controls.Metro
{
    public enum MetroInteractionStatus
    {
        None = 0,
        Highlight1 = 0x1,
        Highlight2 = 0x2,
        Highlight3 = 0x4,
        Highlight4 = 0x8,
        Highlight5 = 0x10,
        Highlight6 = 0x20,
        Highlight7 = 0x40,
        Highlight8 = 0x80,
        Warning1 = 0x100,
        Warning2 = 0x200,
        Warning3 = 0x400,
        Warning4 = 0x800,
        Warning5 = 0x1000,
        Warning6 = 0x2000,
        Warning7 = 0x4000,
        Warning8 = 0x8000,
        Error1 = 0x10000,
        Error2 = 0x20000,
        Error3 = 0x40000,
        Error4 = 0x80000,
        Error5 = 0x100000,
        Error6 = 0x200000,
        Error7 = 0x400000,
        Error8 = 0x800000
    }
}
