/*
 * Wraps three kinds of native scanner handles so the runtime frees each through its matching
 * native call: scan buffers through SCAN_DeallocateBuffer_W, reader handles through SCAN_Close and
 * find handles through SCAN_FindClose. Zero and -1 count as invalid handles, so those are never
 * passed to a release call.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
   internal class SafeScanBuffer : SafeHandleZeroOrMinusOneIsInvalid
   {
      public SafeScanBuffer(IntPtr value, bool ownsHandle)
         : base(ownsHandle)
      {
         SetHandle(value);
      }

      /// <summary>
      /// Release reports success only when the native call returns Results.SUCCESS; any other code
      /// counts as a failed release.
      /// </summary>
      protected override bool ReleaseHandle()
      {
         return (PInvokes.SCAN_DeallocateBuffer_W(handle) == Results.SUCCESS);
      }
   }

   internal class SafeReaderHandle : SafeHandleZeroOrMinusOneIsInvalid
   {
      public SafeReaderHandle(IntPtr value, bool ownsHandle)
         : base(ownsHandle)
      {
         SetHandle(value);
      }

      protected override bool ReleaseHandle()
      {
         return (PInvokes.SCAN_Close(handle) == Results.SUCCESS);
      }
   }

   internal class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
   {
      public SafeFindHandle(IntPtr value, bool ownsHandle)
         : base(ownsHandle)
      {
         SetHandle(value);
      }

      protected override bool ReleaseHandle()
      {
         return (PInvokes.SCAN_FindClose(handle) == Results.SUCCESS);
      }
   }
}
