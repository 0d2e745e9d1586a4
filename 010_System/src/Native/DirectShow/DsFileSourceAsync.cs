/*
 * DsBaseSourceFilter subtype tagged with a fixed Guid attribute that inherits FileName. Its
 * parameterless constructor adds no setup of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("e436ebb5-524f-11ce-9f53-0020af0ba770")]
   public class DsFileSourceAsync : DsBaseSourceFilter
   {
      /// <summary> initializes object </summary>
      public DsFileSourceAsync()
         : base()
      {

      }
   }
}
