/*
 * Registers and deletes Bluetooth SDP service records through WSASetService. Each method wraps the
 * record in a BTHNS_SETBLOB, allocates it with Win32.Alloc, points a BLOB at that allocation,
 * allocates the BLOB too, and passes a WSAQUERYSET in the Bluetooth namespace that references it.
 * SetService returns the record handle that RemoveService later needs.
 */
using System;
using System.Native;

namespace System.Net.Bluetooth.Stacks.Msft
{
	public static class MsftSdpService
	{
		public static void RemoveService(IntPtr handle, Byte[] sdpRecord)
		{
			using (var structBlob = new BTHNS_SETBLOB(sdpRecord))
			{
				// The handle returned by SetService selects which record is deleted.
				structBlob.Handle = handle;
				using (var blobHandle = Win32.Alloc(structBlob))
				{
					var blob = new BLOB() { Size = structBlob.Length, BlobData = blobHandle.DangerousGetHandle() };
					// The nested using blocks keep both allocation handles undisposed until
					// WSASetService has returned.
					using (var blobHandle2 = Win32.Alloc(blob))
					{
						var qs = new WSAQUERYSET()
						{
							Size = WSAQUERYSET.Offsets.StructSize,
							NameSpace = NS.BTH,
							Blob = blobHandle2.DangerousGetHandle()
						};
						Win32.WSASetService(ref qs, WSAESETSERVICEOP.DELETE, WSAESETSERVICEOP_FLAGS.SINGLE);
					}
				}
			}
		}


		public static IntPtr SetService(Byte[] sdpRecord, ServiceClass cod)
		{
			using (var structBlob = new BTHNS_SETBLOB(sdpRecord))
			{
				// The class-of-device bits go into the blob alongside the record.
				structBlob.CodService = (uint)cod;
				using (var blobHandle = Win32.Alloc(structBlob))
				{
					var blob = new BLOB() { Size = structBlob.Length, BlobData = blobHandle.DangerousGetHandle() };
					using (var blobHandle2 = Win32.Alloc(blob))
					{
						var qs = new WSAQUERYSET()
						{
							Size = WSAQUERYSET.Offsets.StructSize,
							NameSpace = NS.BTH,
							Blob = blobHandle2.DangerousGetHandle()
						};
						Win32.WSASetService(ref qs, WSAESETSERVICEOP.REGISTER, WSAESETSERVICEOP_FLAGS.SINGLE);
					}
				}
				return structBlob.Handle;
			}
		}
	}
}
