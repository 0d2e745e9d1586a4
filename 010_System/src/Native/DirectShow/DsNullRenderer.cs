using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   /// <summary>
   /// Summary description for DsNullRenderer.
   /// </summary>
   /// 
   [ComVisible(false), Guid("c1f400a4-3f08-11d3-9f0b-006008039e37")]
   public class DsNullRenderer : DsFilter
   {
      /// <summary> initializes object </summary>
      public DsNullRenderer()
         : base()
      {

      }
   }
}
