/*
 * Exposes a fixed-size block of unmanaged memory, held by a SafeHandle, as a seekable Stream. The
 * length is set at construction and cannot be changed. Reads, writes and seeks all move a single
 * int position that stays between 0 and Length. The stream owns its handle, whether the int
 * constructor allocated it through Win32.Alloc or a caller passed it in, and disposes of it on
 * Dispose. After that, the Can properties report false.
 */
using System;
using System.IO;
using System.Native;
using System.Runtime.InteropServices;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native;

internal class UnmanagedStream : Stream
{
    private long _Length;
    private int _Position;

    public SafeHandle Handle { get; private set; }

    public override long Length => _Length;

    public override long Position
    {
        get => _Position;
        set
        {
            // Position may equal Length, which marks the end of the stream; any value below 0 or
            // above Length is rejected.
            if (value < 0 || value > _Length)
                throw new ArgumentOutOfRangeException("value");
            _Position = (int)value;
        }
    }

    public override bool CanRead => Handle != null && !Handle.IsInvalid;

    public override bool CanSeek => Handle != null && !Handle.IsInvalid;

    public override bool CanWrite => Handle != null && !Handle.IsInvalid;

    public UnmanagedStream(int length) : this(Win32.Alloc(length), length)
    {
    }

    public UnmanagedStream(SafeHandle handle, int length)
    {
        if (handle == null)
            throw new ArgumentNullException("handle");
        if (length < 0)
            throw new ArgumentOutOfRangeException("length");
        Handle = handle;
        _Length = length;
    }

    protected override void Dispose(bool disposing)
    {
        // Setting Handle to null makes a second Dispose do nothing and makes CanRead, CanSeek and
        // CanWrite return false.
        if (Handle != null)
        {
            Handle.Dispose();
            Handle = null;
        }
    }

    public override void Flush()
    {
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        long position;
        switch (origin)
        {
            case SeekOrigin.Begin:
                position = offset;
                break;
            case SeekOrigin.Current:
                position = _Position + offset;
                break;
            case SeekOrigin.End:
                position = _Length + offset;
                break;
            default:
                throw new ArgumentOutOfRangeException("origin");
        }
        // Seek clamps an out-of-range target instead of rejecting it: with Length 10, Seek(5, End)
        // gives 15, which is clamped to 10.
        Position = Math.Max(Math.Min(position, _Length), 0L);
        return _Position;
    }

    public override void SetLength(long value) => throw new NotSupportedException();

    public override int Read(byte[] buffer, int index, int count)
    {
        if (buffer == null)
            throw new ArgumentNullException("buffer");
        // index must fall inside buffer, so an empty buffer throws even when count is 0.
        if (index < 0 || index >= buffer.Length)
            throw new ArgumentOutOfRangeException("index");
        if (count < 0 || index + count > buffer.Length)
            throw new ArgumentOutOfRangeException("count");
        // Reads stop at the end of the stream: with Length 10, position 8 and count 5, 2 bytes are
        // read, and at the end 0 is returned.
        int bytesRead = Math.Min((int)(_Length - _Position), count);
        if (bytesRead > 0)
        {
            MarshalSafe.Write(Handle, _Position, buffer, index, bytesRead);
            _Position += bytesRead;
        }
        return bytesRead;
    }

    public override int ReadByte() => _Position >= _Length ? -1 : MarshalSafe.ReadByte(Handle, _Position);


    public override void WriteByte(byte value)
    {
        if (_Position >= _Length)
            throw new InvalidOperationException("Stream is full");
        MarshalSafe.WriteByte(Handle, _Position, value);
        ++_Position;
    }

    public override void Write(byte[] value, int startIndex, int count)
    {
        if (value == null)
            throw new ArgumentNullException("value");
        if (startIndex < 0 || startIndex >= value.Length)
            throw new ArgumentOutOfRangeException("startIndex");
        if (count < 0 || startIndex + count > value.Length)
            throw new ArgumentOutOfRangeException("count");
        // Writing is all or nothing: a count larger than the remaining space throws before any
        // bytes are copied.
        if (count > _Length - _Position)
            throw new ArgumentOutOfRangeException("count");
        MarshalSafe.Copy(value, startIndex, Handle, _Position, count);
        _Position += count;
    }
}
