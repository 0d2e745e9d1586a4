/*
 * Byte country codes. Unsupported is 0 and the rest count up by one in declaration order, so
 * Arabic is 1, US is 33 and TurkishF is 35. Inserting or reordering a member renumbers every later
 * one.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_COUNTRY_CODE : byte
    {
        Unsupported = 0,
        Arabic,
        Belgian,
        CanadianBilingual,
        CanadianFrench,
        CzechRepublic,
        Danish,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungary,
        ISO,
        Italian,
        Katakana,
        Korean,
        LatinAmerican,
        Dutch,
        Norwegian,
        Farsi,
        Poland,
        Portuguese,
        Russia,
        Slovakia,
        Spanish,
        Swedish,
        SwissFrench,
        SwissGerman,
        Switzerland,
        Taiwan,
        TurkishQ,
        UK,
        US,
        Yugoslavia,
        TurkishF
    }
}
