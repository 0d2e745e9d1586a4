/*
 * DsFilter subtype tagged with a fixed Guid attribute. Its parameterless constructor adds no setup
 * of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false), Guid("70e102b0-5556-11ce-97c0-00aa0055595a")]
   public class DsVideoRenderer : DsFilter
   {
      /// <summary> initializes object </summary>
      public DsVideoRenderer()
         : base()
      {

      }
   }
}
