using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   /// <summary>
   /// Summary description for DsInfTeeFilter.
   /// </summary>
   /// 
   [ComVisible(false)]
   [Guid("f8388a40-d5bb-11d0-be5a-0080c706568e")]
   public class DsInfTeeFilter : DsFilter
   {
      /// <summary> initializes object </summary>
      public DsInfTeeFilter()
         : base()
      {

      }
   }
}
