/*
 * DsFilter subtype tagged with a fixed Guid attribute. Its parameterless constructor adds no setup
 * of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false)]
   [Guid("cc58e280-8aa1-11d1-b3f1-00aa003761c5")]
   public class DsSmartTeeFilter : DsFilter
   {
      /// <summary> initializes object </summary>
      public DsSmartTeeFilter()
         : base()
      {

      }
   }
}
