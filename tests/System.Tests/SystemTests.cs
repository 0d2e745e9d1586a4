/*
 * Small tests of system helpers that run one at a time: version and number parsing, two external
 * tools driven through temp files, weak event handlers, native structure layouts, stream seeking
 * and WAV header reading. Tests that touch the disk build a unique temp path from a GUID and
 * delete it in finally. The layout tests copy hand-built bytes into unmanaged memory and read them
 * back with PtrToStructure, so their expected offsets and sizes depend on IntPtr.Size.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using Xunit;

// One test at a time: Mono crashed (native, in its class loader) with these classes' threads, sockets and tool processes running side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Tests
{
    public class VersionCFTests
    {
        [Fact]
        public void ParsesAndComparesFieldByField()
        {
            // Fields compare as numbers, so 1.2.10 is newer than 1.2.9 although it sorts lower as
            // text, and 2.0 beats both on its first field.
            var older = new VersionCF("1.2.9");
            var newer = new VersionCF("1.2.10");
            Assert.True(newer > older);
            Assert.True(new VersionCF("2.0") > newer);
            // A VersionCF compares equal to a System.Version with the same fields, and ToString(2)
            // keeps only the first two.
            Assert.True(new VersionCF("1.2.10") == new Version(1, 2, 10));
            Assert.Equal("1.2", newer.ToString(2));
        }

        [Fact]
        public void RejectsMalformedVersions()
        {
            // A single field is refused as an argument error, a non-number field as a format
            // error, and five fields make TryParse fail.
            Assert.Throws<ArgumentException>(() => new VersionCF("1"));
            Assert.Throws<FormatException>(() => new VersionCF("1.x"));
            Version parsed;
            Assert.False(VersionCF.TryParse("1.2.3.4.5", out parsed));
        }
    }

    public class NumberParserTests
    {
        [Fact]
        public void ThousandsSeparatorsAndTheTypeRangeAreHonoured()
        {
            int parsed;
            // NumberStyles.Number lets the grouped digits parse, while 32768 is one above
            // short.MaxValue, so the Int16 parse fails.
            Assert.True(Int32CF.TryParse("1,234,567", Globalization.NumberStyles.Number, null, out parsed));
            Assert.Equal(1234567, parsed);
            short small;
            Assert.False(Int16CF.TryParse("32768", out small));
        }
    }

    public class ToolLauncherTests
    {
        [Fact]
        public void XslTransformerRunsTheToolAndReturnsItsOutput()
        {
            // A fresh folder for each run keeps the tool's input files apart from any other run.
            var folder = Path.Combine(Path.GetTempPath(), "SystemTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var xsl = Path.Combine(folder, "t.xsl");
                var xml = Path.Combine(folder, "d.xml");
                File.WriteAllText(xsl, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/><xsl:template match=\"/\">Hello <xsl:value-of select=\"/r/@n\"/></xsl:template></xsl:stylesheet>");
                File.WriteAllText(xml, "<r n=\"World\"/>");
                var output = new StringWriter();

                // Invoke runs the transform with the stylesheet and document paths and writes the
                // text result to output; Trim removes any line ending around it.
                System.Tools.XslTransformer.XslTransformer.Invoke(xsl, xml, Encoding.UTF8, output);

                Assert.Equal("Hello World", output.ToString().Trim());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }

    public class ImageWriterTests
    {
        [Fact]
        public void ConvertsAnImageThroughTheTool()
        {
            // The target is the source path with a .bmp extension, and finally deletes both files.
            var source = Path.Combine(Path.GetTempPath(), "SystemTests" + Guid.NewGuid().ToString("N") + ".png");
            var target = Path.ChangeExtension(source, ".bmp");
            try
            {
                using (var bitmap = new System.Drawing.Bitmap(4, 3))
                    bitmap.Save(source, System.Drawing.Imaging.ImageFormat.Png);

                System.Tools.ImageWriter.ImageWriter.Invoke(source, target, System.Drawing.Imaging.ImageFormat.Bmp);

                var bytes = File.ReadAllBytes(target);
                // A BMP file starts with the ASCII bytes BM, so these two bytes show the tool
                // wrote a bitmap.
                Assert.Equal("BM", Encoding.ASCII.GetString(bytes, 0, 2));
            }
            finally
            {
                File.Delete(source);
                File.Delete(target);
            }
        }
    }

    public class WeakEventTests
    {
        public class Source
        {
            public event EventHandler Changed;
            public void Raise() { Changed?.Invoke(this, EventArgs.Empty); }
        }

        private class Listener
        {
            public int Calls;
            public void OnChanged(object sender, EventArgs e) { Calls++; }
        }

        [Fact]
        public void HandlerRunsUntilRemovedAndDoesNotKeepListenerAlive()
        {
            var source = new Source();
            var listener = new Listener();
            // Raise reaches the listener once. RemoveHandler with a new but equal delegate then
            // detaches it, so the count stays at 1.
            WeakEventManager.AddHandler(source, "Changed", new EventHandler(listener.OnChanged));
            source.Raise();
            Assert.Equal(1, listener.Calls);

            WeakEventManager.RemoveHandler(source, "Changed", new EventHandler(listener.OnChanged));
            source.Raise();
            Assert.Equal(1, listener.Calls);

            WeakReference weak = null;
            // The listener is created on another thread and returned only as a WeakReference, so
            // no stack slot of this method can keep it reachable during the collection.
            var thread = new System.Threading.Thread(() => weak = AddCollectableListener(source));
            thread.Start();
            thread.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(weak.IsAlive);
            // Raising after the listener was collected must not fail on its dead handler.
            source.Raise();
        }

        /// <summary>
        /// DerivedSource declares nothing itself, so Changed exists only on its base type.
        /// </summary>
        public class DerivedSource : Source { }

        [Fact]
        public void HandlerOfAnInheritedEventIsRemoved()
        {
            var source = new DerivedSource();
            var listener = new Listener();
            WeakEventManager.AddHandler(source, "Changed", new EventHandler(listener.OnChanged));
            WeakEventManager.RemoveHandler(source, "Changed", new EventHandler(listener.OnChanged));
            source.Raise();
            Assert.Equal(0, listener.Calls);
        }

        private static WeakReference AddCollectableListener(Source source)
        {
            var listener = new Listener();
            WeakEventManager.AddHandler(source, "Changed", new EventHandler(listener.OnChanged));
            return new WeakReference(listener);
        }
    }

    public class DcbTests
    {
        [Fact]
        public void DtrAndRtsControlsReadBackTheValueSet()
        {
            // Each control is set in turn, and both must read back as set, so setting RtsControl
            // must leave DtrControl unchanged.
            var dcb = new System.Native.DCB();
            dcb.DtrControl = System.Native.DTR_CONTROL.ENABLE;
            dcb.RtsControl = System.Native.RTS_CONTROL.HANDSHAKE;
            Assert.Equal(System.Native.DTR_CONTROL.ENABLE, dcb.DtrControl);
            Assert.Equal(System.Native.RTS_CONTROL.HANDSHAKE, dcb.RtsControl);
        }
    }

    // Native structures read from or written to memory laid out as the Windows headers declare.
    public class NativeLayoutTests
    {
        [Fact]
        public void UserDefinedBroadcastReadsItsName()
        {
            // The first four bytes hold the total size and the name starts at offset 12; the zero
            // bytes after it end the string.
            var bytes = new byte[12 + 255];
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 0);
            Encoding.ASCII.GetBytes("Vendor\\Event").CopyTo(bytes, 12);
            var ptr = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, ptr, bytes.Length);
                // PtrToStructure must read the name from offset 12 as ASCII text.
                var broadcast = (System.Native.DeviceManagement.Headers.DEV_BROADCAST_USERDEFINED)Marshal.PtrToStructure(ptr, typeof(System.Native.DeviceManagement.Headers.DEV_BROADCAST_USERDEFINED));
                Assert.Equal<object>("Vendor\\Event", broadcast.Name);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        [Fact]
        public void HidExtendedAttributesHoldTheTokensAfterThePointer()
        {
            // Data must sit at 2 times IntPtr.Size: offset 16 in a 64-bit process and 8 in a
            // 32-bit one.
            Assert.Equal(new IntPtr(2 * IntPtr.Size), Marshal.OffsetOf(typeof(System.Native.DeviceManagement.Hid.Headers.HIDP_EXTENDED_ATTRIBUTES), "Data"));
        }

        [Fact]
        public void SystemInfoTakesPointerSizedAddressesAndMask()
        {
            // NumberOfProcessors sits at 8 plus three pointers, 32 on 64-bit and 20 on 32-bit; the
            // whole structure is 24 plus three pointers, 48 or 36.
            Assert.Equal(new IntPtr(8 + 3 * IntPtr.Size), Marshal.OffsetOf(typeof(System.Native.SYSTEM_INFO), "NumberOfProcessors"));
            Assert.Equal(24 + 3 * IntPtr.Size, Marshal.SizeOf(typeof(System.Native.SYSTEM_INFO)));
        }

        [Fact]
        public void MenuBarInfoReadsBothFocusFlagsFromOneValue()
        {
            // Natively both flags are the low two bits of the one 4-byte value after the handles.
            var bytes = new byte[IntPtr.Size == 8 ? 48 : 32];
            // The flags value sits at offset 40 on 64-bit and 28 on 32-bit, and the byte 3 sets
            // both flags. The size check first confirms the marshalled layout matches these
            // offsets.
            bytes[IntPtr.Size == 8 ? 40 : 28] = 3;
            Assert.Equal(bytes.Length, Marshal.SizeOf(typeof(System.Native.MENUBARINFO)));
            var ptr = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, ptr, bytes.Length);
                var info = (System.Native.MENUBARINFO)Marshal.PtrToStructure(ptr, typeof(System.Native.MENUBARINFO));
                Assert.True(info.fBarFocused && info.fFocused);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
    }

    public class ArrayStreamTests
    {
        [Fact]
        public void SeekFromTheEndWithANegativeOffsetMovesBack()
        {
            var stream = new ArrayStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, 0, 10);
            // Seeking -2 from the end of 10 bytes gives position 8, and the next byte read is the
            // value 9.
            Assert.Equal(8, stream.Seek(-2, SeekOrigin.End));
            Assert.Equal(9, stream.ReadByte());
        }
    }

    public class WaveFormatTests
    {
        // Hands out one byte a call, as a network stream may.
        private class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] data) : base(data) { }
            /// <summary>
            /// Reads return at most one byte a call, so a reader that treats one short read as the
            /// whole header would get a truncated one.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 1)); }
        }

        [Fact]
        public void FromStreamReadsTheWholeHeaderFromAStreamThatReturnsLess()
        {
            var header = new byte[] { 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x80, 0x3E, 0, 0, 2, 0, 16, 0, 0, 0 };
            // FromStream must keep reading until all 18 header bytes are in, or the rate and bit
            // depth would come out wrong.
            var format = System.Native.WAVEFORMATEX.FromStream(new TrickleStream(header));
            Assert.Equal(8000, format.SamplesPerSec);
            Assert.Equal(16, format.BitsPerSample);
        }
    }

    // 010's wave file readers (System.Native.Audio).
    public class WaveFileTests
    {
        // A 16-bit mono PCM file at 8000 Hz; a LIST chunk between fmt and data when asked.
        internal static byte[] Wave(bool withList, params short[] samples)
        {
            // The RIFF size is first written as 0. It is patched at offset 4 once the length is
            // known, as the file length minus the 8 bytes of the RIFF tag and size.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(0);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // The fmt chunk is 16 bytes: format 1, one channel, 8000 Hz, 16000 bytes a second,
            // 2-byte blocks and 16 bits a sample.
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(16000);
            writer.Write((short)2);
            writer.Write((short)16);
            if (withList)
            {
                // The LIST chunk is 4 bytes long and holds only INFO, so a reader must skip
                // exactly that size to reach data.
                writer.Write(Encoding.ASCII.GetBytes("LIST"));
                writer.Write(4);
                writer.Write(Encoding.ASCII.GetBytes("INFO"));
            }
            writer.Write(Encoding.ASCII.GetBytes("data"));
            // The data size is two bytes for each 16-bit sample.
            writer.Write(samples.Length * 2);
            foreach (var sample in samples)
            {
                writer.Write(sample);
            }
            writer.Flush();
            stream.Position = 4;
            writer.Write((int)stream.Length - 8);
            writer.Flush();
            return stream.ToArray();
        }

        [Fact]
        public void EncoderReadsThePcmHeader()
        {
            // ReadHeader returns the fmt values as written, where 16000 bytes a second is 8000
            // samples times 2-byte blocks.
            var format = System.Native.Audio.WaveEncoder.ReadHeader(new MemoryStream(Wave(false, 5, 5, 7, 9, 11, 13, 15, 17, 19, 21)));
            Assert.Equal(8000, format.SamplesPerSec);
            Assert.Equal(16000, format.AvgBytesPerSec);
            Assert.Equal(2, format.BlockAlign);
            Assert.Equal(16, format.BitsPerSample);
        }

        [Fact]
        public void ReaderSkipsOtherChunksAndKeepsTheFirstSamples()
        {
            System.Native.WAVEFORMATEX format;
            // The first four samples reading back as written show the reader starts right at the
            // data, past the LIST chunk.
            using (var reader = System.Native.Audio.WaveEncoder.CreateReader(new MemoryStream(Wave(true, 5, 5, 7, 9, 11, 13, 15, 17, 19, 21)), false, out format))
            {
                Assert.Equal(8000, format.SamplesPerSec);
                Assert.Equal(new short[] { 5, 5, 7, 9 }, new[] { reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16() });
            }
        }
    }
}
