/*
 * DsBaseWriterFilter subtype with a fixed Guid attribute that inherits FileName and adds no setup.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("7c23220e-55bb-11d3-8b16-00c04fb6bd3d")]
   public class DswmAsfWritter : DsBaseWriterFilter
   {
      /// <summary> initializes object </summary>
      public DswmAsfWritter()
         : base()
      {

      }
   }
}
