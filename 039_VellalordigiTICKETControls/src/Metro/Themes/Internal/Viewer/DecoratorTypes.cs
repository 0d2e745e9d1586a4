/*
 * Flag values for decorated theme objects, spaced into separate bit ranges, so a kind such as
 * Color can be combined with a status such as Fallback.
 */
#region Using Directives

using System;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal.Viewer {

  [Flags]
  internal enum DecoratorTypes {
    MetroObject = 0x00000001,

    Copy = 0x00000100,
    BasedOn = 0x00000200,
    Default = 0x00000400,

    Unknown = 0x00001000,
    Null = 0x00002000,
    Fallback = 0x00004000,

    Font = 0x00008000,
    Color = 0x00010000,
    BorderColors = 0x00020000
  }

}
