/*
 * DsBaseWriterFilter subtype with a fixed Guid attribute that inherits FileName and adds no setup
 * of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("8596e5f0-0da5-11d0-bd21-00a0c911ce86")]
   public class DsFileWriter : DsBaseWriterFilter
   {
      /// <summary> initializes object </summary>
      public DsFileWriter()
         : base()
      {

      }
   }
}
