/*
 * DsBaseSourceFilter subtype with a fixed Guid attribute that inherits FileName and adds no setup.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("187463A0-5BB7-11d3-ACBE-0080C75E246E")]
   public class DswmAsfReader : DsBaseSourceFilter
   {
      /// <summary> initializes object </summary>
      public DswmAsfReader()
         : base()
      {

      }
   }
}
