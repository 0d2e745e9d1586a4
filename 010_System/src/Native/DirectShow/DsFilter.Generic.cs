/*
 * Typed variant of DsFilter for a wrapped filter of a known type T. Its BaseFilter property
 * returns the stored Value cast to T.
 */
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
   [ComVisible(false)]
   public class DsFilter<T> : DsFilter where T: IBaseFilter
   {
      #region Properties

      protected T BaseFilter => (T)(object)Value;

      #endregion

      #region Constructors

      public DsFilter(T filter)
         : base(filter)
      {

      }

      #endregion
   }
}
