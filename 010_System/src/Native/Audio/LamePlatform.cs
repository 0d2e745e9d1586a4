/*
 * Gives managed code access to the native LAME encoder library, choosing a 32-bit or 64-bit DLL to
 * match the running process. A caller goes through Current, starts a session with InitStream,
 * feeds PCM with EncodeChunk, flushes with DeinitStream, and then disposes the returned
 * SafeLameStream, whose release calls TryCloseStream on the same Current instance. Each public
 * method calls a protected abstract entry point that the platform subclass binds to a DllImport
 * export. It turns a BadImageFormatException into an InvalidOperationException, and all but
 * TryCloseStream also turn a non-success BE_ERR into an InvalidOperationException naming the
 * native function.
 */
#region Using directives

using System.Globalization;
using System.Runtime.InteropServices;

#endregion

namespace System.Native.Audio;

/// <summary>Managed API for the native Lame library.</summary>
/// <remarks>Documentation and code are from https://lame.svn.sourceforge.net/svnroot/lame/trunk/Dll/Lame_enc.h</remarks>
internal abstract class LamePlatform
{
    /// <summary>Max size of homepage URL.</summary>
    internal const int BE_MAX_HOMEPAGE = 256;

    /// <summary>
    /// Cdecl means the caller pops the arguments, so every import that passes this constant must
    /// match how the DLL exports were built, or a 32-bit process is left with an unbalanced stack
    /// after each call.
    /// </summary>
    private const CallingConvention CALLING_CONVENTION = CallingConvention.Cdecl;
    private const CharSet CHAR_SET = CharSet.Ansi;
    private const LQP DEFAULT_QUALITY_PRESET = LQP.NORMAL_QUALITY;
    /// <summary>
    /// Cached platform instance, created on the first read of Current and reused by every later
    /// caller, including SafeLameStream when it releases a handle.
    /// </summary>
    private static LamePlatform? _Current;

    public static LamePlatform Current
    {
        get
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so a 64-bit process gets
            // LamePlatform64; the cast gives both branches of the conditional the common base type
            // that ??= assigns.
            return _Current ??= IntPtr.Size == 4
                       ? new LamePlatform32()
                       : new LamePlatform64() as LamePlatform;
        }
    }

    /// <summary>Gets the version of the encoder.</summary>
    /// <exception cref="InvalidOperationException">Invalid target platform</exception>
    public BE_VERSION Version
    {
        get
        {
            BE_VERSION version;
            // The native DLL is loaded when a P/Invoke method is first called, not when Current
            // picks a subclass, so a DLL whose bitness differs from the process shows up here as
            // BadImageFormatException.
            try
            {
                GetVersion(out version);
            }
            catch (BadImageFormatException e)
            {
                // The inner exception keeps the loader's details; every public method repeats this
                // wrapping so callers catch a single exception type.
                throw new InvalidOperationException("Invalid target platform", e);
            }
            return version;
        }
    }

    /// <summary>Encodes a chunk of samples. Should be called right after the call to beInitStream.</summary>
    /// <param name="hStream">Handle of encoding stream initialized by the call to beInitStream.</param>
    /// <param name="numberOfSamples">
    ///     Number of samples in the input buffer(s). Should be integer multiple of 576*nChannels but not
    ///     zero.
    /// </param>
    /// <param name="inputBuffer">Pointer to task-allocated PCM samples buffer.</param>
    /// <param name="outputBuffer">Pointer to task-allocated output buffer.</param>
    /// <returns>The number of encoded bytes placed in the output buffer.</returns>
    /// <exception cref="InvalidOperationException">Invalid target platform</exception>
    public int EncodeChunk(SafeHandle hStream, int numberOfSamples, nint inputBuffer, nint outputBuffer)
    {
        int encodedByteCount;
        BE_ERR errorCode;
        try
        {
            // DangerousGetHandle passes the raw pointer without adding a reference to the
            // SafeHandle, so the caller must keep hStream undisposed until this call returns.
            errorCode = EncodeChunk(hStream.DangerousGetHandle(), numberOfSamples, inputBuffer, outputBuffer, out encodedByteCount);
        }
        catch (BadImageFormatException e)
        {
            throw new InvalidOperationException("Invalid target platform", e);
        }
        // Any code other than SUCCESSFUL aborts the chunk, and encodedByteCount is then dropped
        // instead of returned.
        if (errorCode != BE_ERR.SUCCESSFUL)
        {
            // The message reads, for example, "LameEncoder.beEncodeChunk failed with the error
            // code X", where X is the BE_ERR member name, or its number when no member matches;
            // invariant culture keeps the text the same on every locale.
            throw new InvalidOperationException(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}.beEncodeChunk failed with the error code {1}",
                    typeof(LameEncoder).Name,
                    errorCode));
        }
        return encodedByteCount;
    }

    /// <summary>Initializes the encoding session. Creates LAME encoding engine with given options.</summary>
    /// <param name="config">Encoding engine options.</param>
    /// <param name="samples">Number of samples to encode per beEncodeChunk call.</param>
    /// <param name="minRequiredOutputSize">Minimum size of output buffer provided in the call to beEncodeChunk.</param>
    /// <returns>Encoding session handle.</returns>
    /// <exception cref="InvalidOperationException">Invalid target platform</exception>
    public SafeHandle InitStream(ref BE_CONFIG config, out int samples, out int minRequiredOutputSize)
    {
        BE_ERR errorCode;
        nint hStream;
        try
        {
            // samples tells how many samples each EncodeChunk call should take, and
            // minRequiredOutputSize how large its output buffer must be; both come straight from
            // the native call.
            errorCode = InitStream(ref config, out samples, out minRequiredOutputSize, out hStream);
        }
        catch (BadImageFormatException e)
        {
            throw new InvalidOperationException("Invalid target platform", e);
        }
        // On failure hStream is never wrapped, so no SafeLameStream exists that would later try to
        // close it.
        if (errorCode != BE_ERR.SUCCESSFUL)
        {
            throw new InvalidOperationException(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}.beInitStream failed with the error code {1}",
                    typeof(LameEncoder).Name,
                    errorCode));
        }
        // With ownsHandle true, the SafeLameStream closes the native session through
        // TryCloseStream when it is disposed or finalized; a handle of zero or -1 counts as
        // invalid and is never released.
        return new SafeLameStream(hStream, true);
    }

    /// <summary>Closes and deinitializes the encoding session.</summary>
    /// <param name="hStream">Handle of encoding stream initialized by the call to beInitStream.</param>
    /// <returns>The operation result.</returns>
    /// <exception cref="InvalidOperationException">Invalid target platform</exception>
    public bool TryCloseStream(nint hStream)
    {
        BE_ERR errorCode;
        try
        {
            // Takes a bare nint so that ReleaseHandle, which only has the raw handle field, can
            // call it.
            errorCode = CloseStream(hStream);
        }
        catch (BadImageFormatException e)
        {
            throw new InvalidOperationException("Invalid target platform", e);
        }
        // Failure comes back as false instead of an exception because ReleaseHandle has to return
        // a success flag; only a bitness mismatch still throws.
        return errorCode == BE_ERR.SUCCESSFUL;
    }

    /// <summary>Exits encoding process and flushes all remaining buffered samples.</summary>
    /// <param name="hStream">Handle of encoding stream initialized by the call to beInitStream.</param>
    /// <param name="outputBuffer">Pointer to task-allocated output buffer</param>
    /// <returns>Number of bytes written into output buffer.</returns>
    /// <exception cref="InvalidOperationException">Invalid target platform</exception>
    public int DeinitStream(SafeHandle hStream, nint outputBuffer)
    {
        int bytesWritten;
        BE_ERR errorCode;
        try
        {
            // Writes the samples the encoder still buffers into outputBuffer; per the native
            // contract, this follows the last EncodeChunk and comes before the stream is closed.
            errorCode = DeinitStream(hStream.DangerousGetHandle(), outputBuffer, out bytesWritten);
        }
        catch (BadImageFormatException e)
        {
            throw new InvalidOperationException("Invalid target platform", e);
        }
        if (errorCode != BE_ERR.SUCCESSFUL)
        {
            throw new InvalidOperationException(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}.beDeinitStream failed with the error code {1}",
                    typeof(LameEncoder).Name,
                    errorCode));
        }
        return bytesWritten;
    }

    /// <summary>
    /// Each abstract member mirrors one native export with the same parameters, and only the
    /// subclasses know which DLL file provides it.
    /// </summary>
    protected abstract BE_ERR DeinitStream(nint hStream, nint outputBuffer, out int bytesWritten);

    protected abstract BE_ERR EncodeChunk(
        nint hStream,
        int sampleCount,
        nint inputBuffer,
        nint outputBuffer,
        out int bytesWritten);

    protected abstract BE_ERR EncodeChunkFloatS16NI(
        nint hStream,
        int sampleCount,
        nint inputBufferLeft,
        nint inputBufferRight,
        nint outputBuffer,
        ref uint bytesWritten);

    protected abstract uint FlushNoGap(nint hStream, nint outputBuffer, ref uint bytesWritten);

    protected abstract BE_ERR InitStream(ref BE_CONFIG config, out int samples, out int minRequiredOutputSize, out nint hStream);

    protected abstract void GetVersion(out BE_VERSION version);

    protected abstract uint WriteInfoTag(nint hStream, string fileName);

    protected abstract void WriteVBRHeader(string mp3FileName);

    protected abstract BE_ERR CloseStream(nint hStream);

    /// <summary>
    /// Binds every abstract member to exports of the 32-bit DLL; LamePlatform64 repeats the same
    /// bindings against its own file name.
    /// </summary>
    private class LamePlatform32 : LamePlatform
    {
        private const string LAME_ENC_DLL = "lame_enc32.dll";

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beCloseStream(nint hStream);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beDeinitStream(nint hStream, nint outputBuffer, out int bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beEncodeChunk(
            nint hStream,
            int sampleCount,
            nint inputBuffer,
            nint outputBuffer,
            out int bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beEncodeChunkFloatS16NI(
            nint hStream,
            int sampleCount,
            nint inputBufferLeft,
            nint inputBufferRight,
            nint outputBuffer,
            ref uint bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern uint beFlushNoGap(nint hStream, nint outputBuffer, ref uint bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beInitStream(
            ref BE_CONFIG config,
            out int samples,
            out int minRequiredOutputSize,
            out nint hStream);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern void beVersion(out BE_VERSION version);

        /// <summary>
        /// CharSet.Ansi marshals the file name as a null-terminated ANSI string for the native
        /// side.
        /// </summary>
        [DllImport(LAME_ENC_DLL, CharSet = CharSet.Ansi)]
        private static extern uint beWriteInfoTag(nint hStream, string fileName);

        [DllImport(LAME_ENC_DLL, CharSet = CharSet.Ansi)]
        private static extern void beWriteVBRHeader(string mp3FileName);

        /// <summary>
        /// Each override passes its arguments through unchanged and returns the native result as
        /// is.
        /// </summary>
        protected override BE_ERR CloseStream(nint hStream)
        {
            return beCloseStream(hStream);
        }

        protected override BE_ERR DeinitStream(nint hStream, nint outputBuffer, out int bytesWritten)
        {
            return beDeinitStream(hStream, outputBuffer, out bytesWritten);
        }

        protected override BE_ERR EncodeChunk(nint hStream, int sampleCount, nint inputBuffer, nint outputBuffer, out int bytesWritten)
        {
            return beEncodeChunk(hStream, sampleCount, inputBuffer, outputBuffer, out bytesWritten);
        }

        protected override BE_ERR EncodeChunkFloatS16NI(nint hStream, int sampleCount, nint inputBufferLeft, nint inputBufferRight, nint outputBuffer, ref uint bytesWritten)
        {
            return beEncodeChunkFloatS16NI(hStream, sampleCount, inputBufferLeft, inputBufferRight, outputBuffer, ref bytesWritten);
        }

        protected override uint FlushNoGap(nint hStream, nint outputBuffer, ref uint bytesWritten)
        {
            return beFlushNoGap(hStream, outputBuffer, ref bytesWritten);
        }

        protected override void GetVersion(out BE_VERSION version)
        {
            beVersion(out version);
        }

        protected override BE_ERR InitStream(ref BE_CONFIG config, out int samples, out int minRequiredOutputSize, out nint hStream)
        {
            return beInitStream(ref config, out samples, out minRequiredOutputSize, out hStream);
        }

        protected override uint WriteInfoTag(nint hStream, string fileName)
        {
            return beWriteInfoTag(hStream, fileName);
        }

        protected override void WriteVBRHeader(string mp3FileName)
        {
            beWriteVBRHeader(mp3FileName);
        }
    }

    /// <summary>
    /// Chosen when IntPtr.Size is not 4, and otherwise identical to LamePlatform32 apart from the
    /// DLL name.
    /// </summary>
    private class LamePlatform64 : LamePlatform
    {
        private const string LAME_ENC_DLL = "Lame_enc64.dll";

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beCloseStream(nint hStream);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beDeinitStream(nint hStream, nint outputBuffer, out int bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beEncodeChunk(
            nint hStream,
            int sampleCount,
            nint inputBuffer,
            nint outputBuffer,
            out int bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beEncodeChunkFloatS16NI(
            nint hStream,
            int sampleCount,
            nint inputBufferLeft,
            nint inputBufferRight,
            nint outputBuffer,
            ref uint bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern uint beFlushNoGap(nint hStream, nint outputBuffer, ref uint bytesWritten);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern BE_ERR beInitStream(
            ref BE_CONFIG config,
            out int samples,
            out int minRequiredOutputSize,
            out nint hStream);

        [DllImport(LAME_ENC_DLL, CallingConvention = CALLING_CONVENTION)]
        private static extern void beVersion(out BE_VERSION version);

        [DllImport(LAME_ENC_DLL, CharSet = CharSet.Ansi)]
        private static extern uint beWriteInfoTag(nint hStream, string fileName);

        [DllImport(LAME_ENC_DLL, CharSet = CharSet.Ansi)]
        private static extern void beWriteVBRHeader(string mp3FileName);

        protected override BE_ERR CloseStream(nint hStream)
        {
            return beCloseStream(hStream);
        }

        protected override BE_ERR DeinitStream(nint hStream, nint outputBuffer, out int bytesWritten)
        {
            return beDeinitStream(hStream, outputBuffer, out bytesWritten);
        }

        protected override BE_ERR EncodeChunk(nint hStream, int sampleCount, nint inputBuffer, nint outputBuffer, out int bytesWritten)
        {
            return beEncodeChunk(hStream, sampleCount, inputBuffer, outputBuffer, out bytesWritten);
        }

        protected override BE_ERR EncodeChunkFloatS16NI(nint hStream, int sampleCount, nint inputBufferLeft, nint inputBufferRight, nint outputBuffer, ref uint bytesWritten)
        {
            return beEncodeChunkFloatS16NI(hStream, sampleCount, inputBufferLeft, inputBufferRight, outputBuffer, ref bytesWritten);
        }

        protected override uint FlushNoGap(nint hStream, nint outputBuffer, ref uint bytesWritten)
        {
            return beFlushNoGap(hStream, outputBuffer, ref bytesWritten);
        }

        protected override void GetVersion(out BE_VERSION version)
        {
            beVersion(out version);
        }

        protected override BE_ERR InitStream(ref BE_CONFIG config, out int samples, out int minRequiredOutputSize, out nint hStream)
        {
            return beInitStream(ref config, out samples, out minRequiredOutputSize, out hStream);
        }

        protected override uint WriteInfoTag(nint hStream, string fileName)
        {
            return beWriteInfoTag(hStream, fileName);
        }

        protected override void WriteVBRHeader(string mp3FileName)
        {
            beWriteVBRHeader(mp3FileName);
        }
    }
}

/// <summary>The lame_enc.dll encoder, called through <see cref="LamePlatform.Current"/>; its name heads the error messages.</summary>
internal static class LameEncoder
{
}

/// <summary>An encoding stream of lame_enc.dll, closed with beCloseStream.</summary>
internal class SafeLameStream : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
{
    /// <summary>
    /// The base constructor first marks the handle invalid, and SetHandle then stores the value
    /// that beInitStream returned.
    /// </summary>
    internal SafeLameStream(nint handle, bool ownsHandle) : base(ownsHandle) { SetHandle(handle); }

    /// <summary>
    /// SafeHandle calls this once, and only for a valid handle; it goes through the cached Current
    /// platform, so the close reaches the same DLL that opened the stream.
    /// </summary>
    protected override bool ReleaseHandle() { return LamePlatform.Current.TryCloseStream(handle); }
}
