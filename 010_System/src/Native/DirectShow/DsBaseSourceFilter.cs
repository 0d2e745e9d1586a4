/*
 * Base class for source filters that exposes the file a filter reads as a FileName property. The
 * property goes through the DirectShow IFileSourceFilter interface when the wrapped filter
 * supports it.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false)]
   public class DsBaseSourceFilter : DsFilter
   {
      #region Properties

      public string FileName
      {
         // Returns null when the filter lacks IFileSourceFilter or when GetCurFile reports a
         // failing HRESULT.
         get
         {
            IFileSourceFilter fileSourceFilter = (IFileSourceFilter)QueryInterface(typeof(IFileSourceFilter));

            string result;

            return ((fileSourceFilter == null) || (fileSourceFilter.GetCurFile(out result, IntPtr.Zero) < 0)) ? null : result;
         }
         // Does nothing when the interface is missing; otherwise a failing Load HRESULT trips
         // Assert.
         set
         {
            IFileSourceFilter fileSourceFilter = (IFileSourceFilter)QueryInterface(typeof(IFileSourceFilter));

            if(fileSourceFilter != null)
            {
               Assert(fileSourceFilter.Load(value, IntPtr.Zero) >= 0);
            }
         }
      }

      #endregion

      #region Constructors

      protected DsBaseSourceFilter()
      {

      }

      public DsBaseSourceFilter(IBaseFilter filter)
         : base(filter)
      {

      }

      public DsBaseSourceFilter(Guid filter)
         : base(filter)
      {

      }

      public DsBaseSourceFilter(string moniker)
         : base(moniker)
      {

      }

      #endregion
   }
}
