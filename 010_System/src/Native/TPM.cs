/*
 * Popup menu flags in groups that reuse the same low bits, so a bit's meaning depends on its
 * group.
 */
namespace System.Native {
  [Flags]public enum TPM:uint {
         RETURNCMD = 0x0100,
         NONOTIFY = 0x0080,
         RECURSE = 0x0001,
         /// <summary>
         /// LEFTBUTTON, LEFTALIGN, TOPALIGN and HORIZONTAL are zero, so they apply when no bit of
         /// their group is set.
         /// </summary>
         LEFTBUTTON = 0x0000,
         /// <summary>
         /// MIDDLEBUTTON and CENTERALIGN are both 0x0004, so the bit alone cannot tell them apart.
         /// </summary>
         MIDDLEBUTTON = 0x0004,
         RIGHTBUTTON = 0x0002,
         LEFTALIGN = 0x0000,
         CENTERALIGN = 0x0004,
         RIGHTALIGN = 0x0008,
         TOPALIGN = 0x0000,
         VCENTERALIGN = 0x0010,
         BOTTOMALIGN = 0x0020,
         HORIZONTAL = 0x0000,
         VERTICAL = 0x0040,
         HORPOSANIMATION = 0x0400,
         HORNEGANIMATION = 0x0800,
         VERPOSANIMATION = 0x1000,
         VERNEGANIMATION = 0x2000,
         NOANIMATION = 0x4000,
         LAYOUTRTL = 0x8000,
    }
}
