/*
 * Lets callers allocate, copy, read and write unmanaged memory through SafeHandle objects instead
 * of raw IntPtr values, with the pointer work done by the MarshalIntPtr helpers. ArrayToPtr and
 * StringToPtr wrap the pointer that MarshalIntPtr returns in a new SafeAllocHGlobalHandle. Every
 * other method except the generic ref Copy takes an existing handle, unwraps it with
 * DangerousGetHandle and forwards the rest of its arguments unchanged. Most of the handle methods
 * are extension methods, so calls read as handle.ReadInt32(4) or handle.ToBinary(16). The class
 * has no fields. Each call depends only on its arguments and on the handle staying open until
 * MarshalIntPtr returns, because DangerousGetHandle adds no reference to the handle.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.IO;
using System.Security;

namespace System.Native
{
    /// <summary>
    /// The only state involved is the memory the handles point to. Overloads in a group differ only
    /// in which MarshalIntPtr overload they call and which argument they null-check.
    /// </summary>
    public static class MarshalSafe
    {
        /// <summary>
        /// Allocates through MarshalIntPtr.ArrayToPtr and constructs a SafeAllocHGlobalHandle
        /// around the result, passing true. The new handle goes to the caller, who must dispose it,
        /// because this class keeps no reference to it.
        /// </summary>
        public static SafeHandle ArrayToPtr(Array source)
        {
            // The raw pointer is wrapped in the same expression that produces it, so no local ever
            // holds it unwrapped.
            return new SafeAllocHGlobalHandle(MarshalIntPtr.ArrayToPtr(source), true);
        }

        /// <summary>
        /// Works like the whole-array form but also forwards sourceOffset and count, so for example
        /// 2 and 3 describe only a slice. No range check happens here; any check belongs to
        /// MarshalIntPtr.ArrayToPtr.
        /// </summary>
        public static SafeHandle ArrayToPtr(Array source, int sourceOffset, int count)
        {
            return new SafeAllocHGlobalHandle(MarshalIntPtr.ArrayToPtr(source, sourceOffset, count), true);
        }

        /// <summary>
        /// Copies from a managed byte array to the memory behind target by calling
        /// MarshalIntPtr.Copy with the handle's raw pointer. Only target is checked here; source,
        /// sourceOffset and count pass through as given.
        /// </summary>
        public static void Copy(byte[] source, int sourceOffset, SafeHandle target, int count)
        {
            // The check runs before DangerousGetHandle, so a missing handle raises
            // ArgumentNullException naming target rather than a NullReferenceException.
            if (target == null) throw new ArgumentNullException("target");
            // DangerousGetHandle adds no reference, so the caller must keep target open and
            // undisposed until this call returns.
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        /// <summary>
        /// targetOffset is passed as its own argument rather than added to the pointer, so
        /// MarshalIntPtr.Copy decides how the offset is applied.
        /// </summary>
        public static void Copy(byte[] source, int sourceOffset, SafeHandle target, int targetOffset, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), targetOffset, count);
        }

        /// <summary>
        /// The char, double, float, int, long and short overloads repeat the byte form: check
        /// target, unwrap it, forward. They differ only in which typed MarshalIntPtr.Copy overload
        /// they select.
        /// </summary>
        public static void Copy(char[] source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        public static void Copy(double[] source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        public static void Copy(float[] source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        /// <summary>
        /// The int overload has the same contract: only target is null-checked, and the handle must
        /// stay open until the copy finishes.
        /// </summary>
        public static void Copy(int[] source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        public static void Copy(long[] source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        public static void Copy(short[] source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        /// <summary>
        /// Untyped Array overload for arrays that have no dedicated overload. How the elements are
        /// handled is left entirely to MarshalIntPtr.Copy.
        /// </summary>
        public static void Copy(Array source, int sourceOffset, SafeHandle target, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), count);
        }

        /// <summary>
        /// Array form with an explicit targetOffset, matching the five-argument byte overload
        /// above.
        /// </summary>
        public static void Copy(Array source, int sourceOffset, SafeHandle target, int targetOffset, int count)
        {
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Copy(source, sourceOffset, target.DangerousGetHandle(), targetOffset, count);
        }

        /// <summary>
        /// No handle is involved. Both arguments go by reference straight to
        /// MarshalIntPtr.Copy&lt;T&gt;, so any null or type checks are whatever that method does.
        /// </summary>
        public static void Copy<T>(ref T source, ref T target)
        {
            MarshalIntPtr.Copy(ref source, ref target);
        }

        /// <summary>
        /// Copies in the other direction: the handle is the source and a managed byte array is the
        /// target. Because it is an extension method, a call reads as handle.Copy(buffer, 0, n).
        /// </summary>
        public static void Copy(this SafeHandle source, byte[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            // Passes 0 as the source offset, so handle.Copy(buf, 2, 4) forwards exactly what
            // handle.Copy(0, buf, 2, 4) forwards.
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        /// <summary>
        /// Both offsets are forwarded separately and neither is checked here, so a negative value
        /// reaches MarshalIntPtr.Copy as given.
        /// </summary>
        public static void Copy(this SafeHandle source, int sourceOffset, byte[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        /// <summary>
        /// Each typed pair below repeats the byte pair. The short form fixes the source offset at
        /// 0; the longer form forwards the caller's sourceOffset.
        /// </summary>
        public static void Copy(this SafeHandle source, char[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, int sourceOffset, char[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, double[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, int sourceOffset, double[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, float[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, int sourceOffset, float[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        /// <summary>
        /// Same int pattern: the no-offset form passes sourceOffset 0, and the handle must stay
        /// open until the copy finishes.
        /// </summary>
        public static void Copy(this SafeHandle source, int[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, int sourceOffset, int[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, long[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, int sourceOffset, long[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, short[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), 0, target, targetOffset, count);
        }

        public static void Copy(this SafeHandle source, int sourceOffset, short[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Copy(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        /// <summary>
        /// Each reader has a form without an offset and a form with sourceOffset, and both call the
        /// matching MarshalIntPtr reader on the unwrapped pointer. The form without an offset reads
        /// at the handle's pointer itself.
        /// </summary>
        public static byte ReadByte(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadByte(source.DangerousGetHandle());
        }

        /// <summary>
        /// sourceOffset is passed to MarshalIntPtr.ReadByte as its own argument. Its unit and any
        /// range check belong to that method.
        /// </summary>
        public static byte ReadByte(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadByte(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// Signed 16-bit reader. ReadUInt16 further down returns the unsigned form.
        /// </summary>
        public static short ReadInt16(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadInt16(source.DangerousGetHandle());
        }

        public static short ReadInt16(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadInt16(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// 32-bit signed reader, following the same null-check-and-forward pattern.
        /// </summary>
        public static int ReadInt32(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadInt32(source.DangerousGetHandle());
        }

        public static int ReadInt32(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadInt32(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// 64-bit signed reader. The offset form below forwards sourceOffset unchanged.
        /// </summary>
        public static long ReadInt64(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadInt64(source.DangerousGetHandle());
        }

        public static long ReadInt64(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadInt64(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// The IntPtr read from memory comes back as a bare value and is not wrapped in a
        /// SafeHandle. Nothing here takes ownership of any memory it may point to.
        /// </summary>
        public static IntPtr ReadIntPtr(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadIntPtr(source.DangerousGetHandle());
        }

        public static IntPtr ReadIntPtr(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadIntPtr(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// The unsigned readers return ushort, uint and ulong from the matching MarshalIntPtr
        /// methods and follow the same null check.
        /// </summary>
        public static ushort ReadUInt16(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadUInt16(source.DangerousGetHandle());
        }

        public static ushort ReadUInt16(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadUInt16(source.DangerousGetHandle(), sourceOffset);
        }

        public static uint ReadUInt32(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadUInt32(source.DangerousGetHandle());
        }

        public static uint ReadUInt32(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadUInt32(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// Unsigned 64-bit reader. As with the others, only the handle is checked here.
        /// </summary>
        public static ulong ReadUInt64(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadUInt64(source.DangerousGetHandle());
        }

        public static ulong ReadUInt64(this SafeHandle source, int sourceOffset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ReadUInt64(source.DangerousGetHandle(), sourceOffset);
        }

        /// <summary>
        /// Encodes source with the given encoding through MarshalIntPtr.StringToPtr and wraps the
        /// pointer the same way ArrayToPtr does. Neither source nor encoding is checked here.
        /// </summary>
        public static SafeHandle StringToPtr(String source, Encoding encoding)
        {
            return new SafeAllocHGlobalHandle(MarshalIntPtr.StringToPtr(source, encoding), true);
        }

        /// <summary>
        /// Takes the object first and the handle second, and is not an extension method. deleteOld
        /// is forwarded unchanged to MarshalIntPtr.StructToPtr.
        /// </summary>
        public static void StructToPtr(Object source, SafeHandle target, bool deleteOld)
        {
            // The raw pointer comes from DangerousGetHandle without an added reference, so target
            // must stay open until the structure has been written.
            MarshalIntPtr.StructToPtr(source, target.DangerousGetHandle(), deleteOld);
        }

        /// <summary>
        /// Offset variant. offset is forwarded as a separate argument rather than added to the
        /// pointer.
        /// </summary>
        public static void StructToPtr(Object source, SafeHandle target, int offset, bool deleteOld)
        {
            MarshalIntPtr.StructToPtr(source, target.DangerousGetHandle(), offset, deleteOld);
        }

        /// <summary>
        /// Fills an array the caller supplies instead of allocating one. targetOffset and count
        /// pass through to MarshalIntPtr.ToArray&lt;T&gt; unchecked.
        /// </summary>
        public static void ToArray<T>(this SafeHandle source, T[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.ToArray<T>(source.DangerousGetHandle(), target, targetOffset, count);
        }

        /// <summary>
        /// Returns whatever array MarshalIntPtr.ToArray&lt;T&gt; builds for count, read from the
        /// handle's pointer.
        /// </summary>
        public static T[] ToArray<T>(this SafeHandle source, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToArray<T>(source.DangerousGetHandle(), count);
        }

        /// <summary>
        /// Returns the byte array that MarshalIntPtr.ToBinary builds from the handle's pointer and
        /// count. This form passes no offset.
        /// </summary>
        public static byte[] ToBinary(this SafeHandle source, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToBinary(source.DangerousGetHandle(), count);
        }

        /// <summary>
        /// Same as above but also forwards sourceOffset to MarshalIntPtr.ToBinary.
        /// </summary>
        public static byte[] ToBinary(this SafeHandle source, int sourceOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToBinary(source.DangerousGetHandle(), sourceOffset, count);
        }

        /// <summary>
        /// Each string reader comes in three shapes: offset plus length, length only, and pointer
        /// only. Each forwards to the MarshalIntPtr method of the same name, which decides where
        /// the string ends when no length is given.
        /// </summary>
        public static String ToStringAnsi(this SafeHandle source, int sourceOffset, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringAnsi(source.DangerousGetHandle(), sourceOffset, length);
        }

        public static String ToStringAnsi(this SafeHandle source, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringAnsi(source.DangerousGetHandle(), length);
        }

        public static String ToStringAnsi(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringAnsi(source.DangerousGetHandle());
        }

        /// <summary>
        /// Auto string readers follow the same three shapes as the Ansi ones and only add the null
        /// check.
        /// </summary>
        public static String ToStringAuto(this SafeHandle source, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringAuto(source.DangerousGetHandle(), length);
        }

        public static String ToStringAuto(this SafeHandle source, int sourceOffset, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringAuto(source.DangerousGetHandle(), sourceOffset, length);
        }

        public static String ToStringAuto(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringAuto(source.DangerousGetHandle());
        }

        /// <summary>
        /// Uni string readers repeat the pattern. The forms that take a length or offset pass them
        /// through unchanged.
        /// </summary>
        public static String ToStringUni(this SafeHandle source, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringUni(source.DangerousGetHandle(), length);
        }

        public static String ToStringUni(this SafeHandle source, int sourceOffset, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringUni(source.DangerousGetHandle(), sourceOffset, length);
        }

        public static String ToStringUni(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStringUni(source.DangerousGetHandle());
        }

        /// <summary>
        /// Returns an Object that MarshalIntPtr.ToStruct reads from the handle's memory for
        /// structureType. The caller casts the result.
        /// </summary>
        public static Object ToStruct(this SafeHandle source, Type structureType)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStruct(source.DangerousGetHandle(), structureType);
        }

        public static Object ToStruct(this SafeHandle source, int offset, Type structureType)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStruct(source.DangerousGetHandle(), offset, structureType);
        }

        /// <summary>
        /// These overloads fill an existing structure object instead of returning a new one.
        /// </summary>
        public static void ToStruct(this SafeHandle source, Object structure)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.ToStruct(source.DangerousGetHandle(), structure);
        }

        public static void ToStruct(this SafeHandle source, int offset, Object structure)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.ToStruct(source.DangerousGetHandle(), offset, structure);
        }

        /// <summary>
        /// The generic forms return T directly, so no cast is needed. The offset overload below
        /// forwards offset as its own argument.
        /// </summary>
        public static T ToStruct<T>(this SafeHandle source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStruct<T>(source.DangerousGetHandle());
        }

        public static T ToStruct<T>(this SafeHandle source, int offset)
        {
            if (source == null) throw new ArgumentNullException("source");
            return MarshalIntPtr.ToStruct<T>(source.DangerousGetHandle(), offset);
        }

        /// <summary>
        /// The Write overloads forward the handle's pointer together with a managed array range to
        /// MarshalIntPtr.Write. This byte form also rejects a handle whose IsInvalid is true,
        /// throwing ArgumentException before DangerousGetHandle is reached.
        /// </summary>
        public static void Write(this SafeHandle source, byte[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (source.IsInvalid) throw new ArgumentException("Handle is invalid", "source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        /// <summary>
        /// Checks run in this order: null, invalid, negative offset. For example, sourceOffset -1
        /// on a valid handle throws ArgumentOutOfRangeException naming sourceOffset, while a null
        /// handle with the same offset throws ArgumentNullException first.
        /// </summary>
        public static void Write(this SafeHandle source, int sourceOffset, byte[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (source.IsInvalid) throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0) throw new ArgumentOutOfRangeException("sourceOffset");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        /// <summary>
        /// From here on, the typed Write overloads check only that the handle is not null.
        /// </summary>
        public static void Write(this SafeHandle source, char[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        /// <summary>
        /// sourceOffset is applied with IntPtr.Add before the call, so the offsetless
        /// MarshalIntPtr.Write receives a shifted pointer. A handle at address A with sourceOffset
        /// 8 passes A plus 8 bytes.
        /// </summary>
        public static void Write(this SafeHandle source, int sourceOffset, char[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(IntPtr.Add(source.DangerousGetHandle(), sourceOffset), target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, double[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        /// <summary>
        /// For double arrays, sourceOffset is passed to MarshalIntPtr.Write as a separate argument,
        /// not added to the pointer here.
        /// </summary>
        public static void Write(this SafeHandle source, int sourceOffset, double[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, float[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, int sourceOffset, float[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        /// <summary>
        /// int arrays take the same path: null check, unwrap, forward with targetOffset and count
        /// untouched.
        /// </summary>
        public static void Write(this SafeHandle source, int[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, int sourceOffset, int[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, long[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, int sourceOffset, long[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, short[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, int sourceOffset, short[] target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }

        /// <summary>
        /// Untyped Array form for element types without a dedicated overload. Element handling is
        /// left to MarshalIntPtr.Write.
        /// </summary>
        public static void Write(this SafeHandle source, Array target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, targetOffset, count);
        }

        public static void Write(this SafeHandle source, int sourceOffset, Array target, int targetOffset, int count)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target, targetOffset, count);
        }


        /// <summary>
        /// Passes the handle's pointer, the stream and length to MarshalIntPtr.Write. Only the
        /// handle is null-checked here; the stream is not.
        /// </summary>
        public static void Write(this SafeHandle source, Stream target, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target, length);
        }

        /// <summary>
        /// Shifts the pointer by sourceOffset bytes with IntPtr.Add first, so handle.Write(16,
        /// stream, 4) hands A plus 16 and length 4 to MarshalIntPtr.Write.
        /// </summary>
        public static void Write(this SafeHandle source, int sourceOffset, Stream target, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.Write(IntPtr.Add(source.DangerousGetHandle(), sourceOffset), target, length);
        }

        /// <summary>
        /// Handle-to-handle form. Both handles are null-checked and unwrapped, and both must stay
        /// open for the whole call because neither gets a reference added.
        /// </summary>
        public static void Write(this SafeHandle source, SafeHandle target, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Write(source.DangerousGetHandle(), target.DangerousGetHandle(), length);
        }

        /// <summary>
        /// Here sourceOffset goes to MarshalIntPtr.Write as an argument instead of being applied to
        /// the pointer.
        /// </summary>
        public static void Write(this SafeHandle source, int sourceOffset, SafeHandle target, int length)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");
            MarshalIntPtr.Write(source.DangerousGetHandle(), sourceOffset, target.DangerousGetHandle(), length);
        }

        /// <summary>
        /// The single-value writers mirror the readers above: a form that writes at the handle's
        /// pointer and a form with sourceOffset, each null-checking the handle and forwarding.
        /// </summary>
        public static void WriteByte(this SafeHandle source, byte value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteByte(source.DangerousGetHandle(), value);
        }

        /// <summary>
        /// sourceOffset is forwarded to MarshalIntPtr.WriteByte unchanged; no range check happens
        /// here.
        /// </summary>
        public static void WriteByte(this SafeHandle source, int sourceOffset, byte value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteByte(source.DangerousGetHandle(), sourceOffset, value);
        }

        public static void WriteInt16(this SafeHandle source, Int16 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteInt16(source.DangerousGetHandle(), value);
        }

        public static void WriteInt16(this SafeHandle source, int sourceOffset, Int16 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteInt16(source.DangerousGetHandle(), sourceOffset, value);
        }

        /// <summary>
        /// 32-bit signed writer, following the same pattern as WriteInt16.
        /// </summary>
        public static void WriteInt32(this SafeHandle source, Int32 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteInt32(source.DangerousGetHandle(), value);
        }

        public static void WriteInt32(this SafeHandle source, int sourceOffset, Int32 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteInt32(source.DangerousGetHandle(), sourceOffset, value);
        }

        public static void WriteInt64(this SafeHandle source, Int64 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteInt64(source.DangerousGetHandle(), value);
        }

        public static void WriteInt64(this SafeHandle source, int sourceOffset, Int64 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteInt64(source.DangerousGetHandle(), sourceOffset, value);
        }

        /// <summary>
        /// Stores an IntPtr value in the handle's memory. The value is written as given, and
        /// nothing here takes ownership of memory it may point to.
        /// </summary>
        public static void WriteIntPtr(this SafeHandle source, IntPtr value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteIntPtr(source.DangerousGetHandle(), value);
        }

        public static void WriteIntPtr(this SafeHandle source, int sourceOffset, IntPtr value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteIntPtr(source.DangerousGetHandle(), sourceOffset, value);
        }

        /// <summary>
        /// Unsigned writers for UInt16, UInt32 and UInt64 complete the set and match the unsigned
        /// readers above.
        /// </summary>
        public static void WriteUInt16(this SafeHandle source, UInt16 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteUInt16(source.DangerousGetHandle(), value);
        }

        public static void WriteUInt16(this SafeHandle source, int sourceOffset, UInt16 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteUInt16(source.DangerousGetHandle(), sourceOffset, value);
        }

        public static void WriteUInt32(this SafeHandle source, UInt32 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteUInt32(source.DangerousGetHandle(), value);
        }

        public static void WriteUInt32(this SafeHandle source, int sourceOffset, UInt32 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteUInt32(source.DangerousGetHandle(), sourceOffset, value);
        }

        public static void WriteUInt64(this SafeHandle source, UInt64 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteUInt64(source.DangerousGetHandle(), value);
        }

        /// <summary>
        /// Last of the offset writers: the handle is null-checked, and sourceOffset and value pass
        /// through to MarshalIntPtr.WriteUInt64 unchanged.
        /// </summary>
        public static void WriteUInt64(this SafeHandle source, int sourceOffset, UInt64 value)
        {
            if (source == null) throw new ArgumentNullException("source");
            MarshalIntPtr.WriteUInt64(source.DangerousGetHandle(), sourceOffset, value);
        }
    }
}
