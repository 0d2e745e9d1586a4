/*
 * Base class for writer filters that exposes the file a filter writes to as a FileName property.
 * The property goes through the DirectShow IFileSinkFilter interface when the wrapped filter
 * supports it.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false)]
   public class DsBaseWriterFilter : DsFilter
   {
      #region Properties

      public string FileName
      {
         // Returns null when the filter lacks IFileSinkFilter or when GetCurFile reports a failing
         // HRESULT.
         get
         {
            IFileSinkFilter fileSourceFilter = (IFileSinkFilter)QueryInterface(typeof(IFileSinkFilter));

            string result;

            return ((fileSourceFilter == null) || (fileSourceFilter.GetCurFile(out result, IntPtr.Zero) < 0)) ? null : result;
         }
         // Does nothing when the interface is missing; otherwise a failing SetFileName HRESULT
         // trips Assert.
         set
         {
            IFileSinkFilter fileSourceFilter = (IFileSinkFilter)QueryInterface(typeof(IFileSinkFilter));

            if(fileSourceFilter != null)
            {
               Assert(fileSourceFilter.SetFileName(value, IntPtr.Zero) >= 0);
            }
         }
      }

      #endregion

      #region Constructors

      protected DsBaseWriterFilter()
      {

      }

      public DsBaseWriterFilter(IBaseFilter filter)
         : base(filter)
      {

      }

      public DsBaseWriterFilter(Guid filter)
         : base(filter)
      {

      }

      public DsBaseWriterFilter(string moniker)
         : base(moniker)
      {

      }

      #endregion
   }
}
