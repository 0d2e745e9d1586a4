/*
 * Defines the interop layout of a Winsock query set and helpers for its memory. BLOB.CreatePtr
 * copies a value into a padded allocation, builds a BLOB header pointing at it, and returns a
 * SafeBlobHandle that owns both. SafeWSALookupHandle ends a lookup when released.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	/// <summary>
	/// Size = 60 equals Offsets.StructSize only when IntPtr.Size is 4; on 64-bit the fields need
	/// more room.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 60)]
	internal struct WSAQUERYSET
	{
		public int Size;
		public IntPtr ServiceInstanceName;
		public IntPtr ServiceClassId;
		private IntPtr Version;
		private IntPtr Comment;
		public NS NameSpace;
		private IntPtr NSProviderId;
		public IntPtr Context;
		private int NumberOfProtocols;
		private IntPtr Protocols;
		private IntPtr QueryString;
		public int NumberOfCsAddrs;
		public IntPtr Buffer;
		private int OutputFlags;
		public IntPtr Blob;

		internal static class Offsets
		{
			public const int OffsetSize = 0;
			public const int NS_BTH_16 = 16;

			/// <summary>
			/// Every field is counted as one pointer-sized slot. NameSpace is the sixth field, so
			/// its offset is 5 * IntPtr.Size, which is 20 on 32-bit.
			/// </summary>
			public static readonly int OffsetNameSpace = 5 * IntPtr.Size;
			public static readonly int OffsetBuffer = 12 * IntPtr.Size;
			public static readonly int OffsetBlob = 14 * IntPtr.Size;
			public static readonly int OffsetOutputFlags = 13 * IntPtr.Size;
			public static readonly int StructSize = 15 * IntPtr.Size;
		}
	}

	internal struct BLOB
	{
		public int Size;
		public IntPtr BlobData;

		public static SafeHandle CreatePtr(object value)
		{
			// Rounds the size up to a multiple of 4; for example, a size of 10 gives (10 + 3) / 4
			// * 4 = 12.
			int size = (Marshal.SizeOf(value) + 3) / 4 * 4;
			var blobDataPtr = Win32.Alloc(value, size);
			var blob = new BLOB { Size = size, BlobData = blobDataPtr.DangerousGetHandle() };
			var blobPtr = Win32.Alloc(blob);

			// The handle value is the header pointer, and the data allocation is kept alive with
			// it until release.
			return new SafeBlobHandle(blobPtr, blobDataPtr);
		}
	}

	internal class SafeBlobHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private SafeHandle _BlobDataPtr;
		private SafeHandle _BlobPtr;

		public SafeBlobHandle(SafeHandle blobPtr, SafeHandle blobDataPtr) : base(true) 
		{
			this._BlobPtr = blobPtr;
			this._BlobDataPtr = blobDataPtr; 
			this.SetHandle(blobPtr.DangerousGetHandle());
		}

		protected override bool ReleaseHandle()
		{
			// Both the header and data allocations are disposed together, and true is returned
			// either way.
			this._BlobPtr.Dispose();
			this._BlobPtr = null;
			this._BlobDataPtr.Dispose();
			this._BlobDataPtr = null;

			return true;
		}
	}

	internal class SafeWSALookupHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeWSALookupHandle(bool ownsHandle) : base(ownsHandle) { }

		public SafeWSALookupHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
		{
			SetHandle(handle);
		}

		protected override bool ReleaseHandle()
		{
			// Release counts as successful only when WSALookupServiceEnd reports SUCCESS.
			return Win32.WSALookupServiceEnd(handle) == WSA_ERROR.SUCCESS;
		}
	}
}
