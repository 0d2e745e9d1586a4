/*
 * Names beep patterns by position, numbered from 0 with no gaps. Four five-member groups come
 * first: OneShortHigh to FiveShortHigh (0–4), the short low group, the long high group and the
 * long low group (15–19). Seven mixed patterns follow (20–26), so the declaration order defines
 * each value.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal enum Beep
    {
        OneShortHigh = 0,
        TwoShortHigh,
        ThreeShortHigh,
        FourShortHigh,
        FiveShortHigh,

        OneShortLow,
        TwoShortLow,
        ThreeShortLow,
        FourShortLow,
        FiveShortLow,

        OneLongHigh,
        TwoLongHigh,
        ThreeLongHigh,
        FourLongHigh,
        FiveLongHigh,

        OneLongLow,
        TwoLongLow,
        ThreeLongLow,
        FourLongLow,
        FiveLongLow,

        FasthigLowHighLow,
        SLowHighLowHighLow,
        HighLow,
        LowHigh,
        HighLowHigh,
        LowHighLow,
        HighHighLowLow
    }
}
