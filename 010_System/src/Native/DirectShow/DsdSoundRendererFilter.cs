/*
 * DsFilter subtype tagged with a fixed Guid attribute. Its parameterless constructor adds no setup
 * beyond the base.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("79376820-07d0-11cf-a24d-0020afd79767")]
   public class DsdSoundRendererFilter : DsFilter
   {
      /// <summary> initializes object </summary>
      public DsdSoundRendererFilter()
         : base()
      {

      }
   }
}
