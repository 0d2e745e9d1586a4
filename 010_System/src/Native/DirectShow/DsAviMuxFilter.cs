/*
 * DsFilter subtype tagged with a fixed Guid attribute. Its parameterless constructor adds no setup
 * beyond the base.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("E2510970-F137-11CE-8B67-00AA00A3F1A6")]
   public class DsAviMuxFilter : DsFilter
   {
      /// <summary> initializes object </summary>
      public DsAviMuxFilter()
         : base()
      {

      }
   }
}
