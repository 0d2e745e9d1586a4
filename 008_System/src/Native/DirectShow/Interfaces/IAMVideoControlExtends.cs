using System;
#if WindowsCE
#endif

namespace System.Native.DirectShow.Interfaces
{
	static class IAMVideoControlExtends
	{
		public static VideoControlFlags GetCaps(this IAMVideoControl source, IPin pin)
		{
			VideoControlFlags retval;
			int hresult = source.GetCaps(pin, out retval);
			if (hresult != 0) throw new ComponentModel.Win32ExceptionCF(hresult);

			return retval;
		}

		public static VideoControlFlags GetMode(this IAMVideoControl source, IPin pin)
		{
			VideoControlFlags retval;
			int hresult = source.GetMode(pin, out retval);
			if (hresult != 0) throw new ComponentModel.Win32ExceptionCF(hresult);

			return retval;
		}

		public static Int64 GetCurrentActualFrameRate(this IAMVideoControl source, IPin pin)
		{
			Int64 retval;
			int hresult = source.GetCurrentActualFrameRate(pin, out retval);
			if (hresult != 0) throw new ComponentModel.Win32ExceptionCF(hresult);

			return retval;
		}

		public static Int64 GetMaxAvailableFrameRate(this IAMVideoControl source, IPin pin, Int32 index, Drawing.Size dimensions)
		{
			Int64 retval;
			int hresult = source.GetMaxAvailableFrameRate(pin, index, dimensions, out retval);
			if (hresult != 0) throw new ComponentModel.Win32ExceptionCF(hresult);

			return retval;
		}

		public static Int64[] GetFrameRateList(this IAMVideoControl source, IPin pin, Int32 index, Drawing.Size dimensions)
		{
			IntPtr ppFrameRates;
			Int32 pListSize;
			int hresult = source.GetFrameRateList(pin, index, dimensions, out pListSize, out ppFrameRates);
			if (hresult != 0) throw new ComponentModel.Win32ExceptionCF(hresult);

			var retval = new Int64[pListSize];
			MarshalIntPtr.Write(ppFrameRates, retval, 0, pListSize);

			return retval;
		}
	}
}
