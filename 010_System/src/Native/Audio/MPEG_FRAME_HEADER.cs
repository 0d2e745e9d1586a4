using System.Runtime.InteropServices;

namespace System.Native.Audio
{
    /// <summary>
    /// Contains the header specific to an MP3 frame.
    /// </summary>
    internal struct MPEG_FRAME_HEADER
    {
        /// <summary>
        /// The size of an MPEG frame header.
        /// </summary>
        internal const Int32 SIZE = 4;

        /// <summary>
        /// 32 bit MPEG 1,2,3 frame header.
        /// 11 bits - frame sync
        /// 2 bits - version
        /// 2 bits - layer
        /// 1 bit - crc
        /// 4 bits - bitrate
        /// 2 bits - sample rate
        /// 1 bit - frame padding
        /// 1 bit - private
        /// 2 bits - channel mode
        /// 2 bits - mode extension
        /// 1 bit - copyright
        /// 1 bit - original
        /// 2 bits - emphasis
        /// </summary>
        [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
        private Byte[] _Header;

        /// <summary>
        /// Gets the MPEG version bit value for this frame. 
        /// </summary>
        public MPEG_VERSION Version 
        {
            // Every accessor reads _Header directly. A default instance, or one built from a null
            // array or one that is not 4 bytes long, has a null _Header and throws
            // NullReferenceException here.
            get { return (MPEG_VERSION)GetVersion( _Header[1] ); }
        }

        /// <summary>
        /// Gets the layer for this frame. 
        /// </summary>
        public MPEG_LAYER Layer
        {
            get { return (MPEG_LAYER)GetLayer( _Header[1] ); }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this frame is CRC protected.
        /// </summary>
        public Boolean IsCrcProtected
        {
            // The protection bit is inverted: 0 means a CRC follows the header.
            get { return GetCrcProtected( _Header[1] ) == 0; }
        }
        
        /// <summary>
        /// Gets the bitrate bit value for this frame.
        /// </summary>
        public Byte BitrateIndex
        {
            get { return GetBitrateIndex( _Header[2] ); }
        }
        
        /// <summary>
        /// Gets the sample rate bit value for this frame.
        /// </summary>
        public Byte SampleRateIndex
        {
            get { return GetSampleRateIndex( _Header[2] ); }
        }
        
        /// <summary>
        /// Gets a boolean value indicating whether this frame should be padded or not.
        /// </summary>
        public Boolean FrameIsPadded
        {
            get { return GetFramePadding( _Header[2] ) == 1; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this frame is a private frame.
        /// </summary>
        public Boolean Private
        {
            get { return GetPrivate( _Header[2] ) == 1; }
        }
        
        /// <summary>
        /// Gets the channel for this frame.
        /// </summary>
        public MPEG_CHANNEL Channel
        {
            get { return (MPEG_CHANNEL)GetChannel( _Header[3] ); }
        }
        
        /// <summary>
        /// Gets the mode extensions bit value for this frame.
        /// </summary>
        public MPEG_MODE_EXTENSIONS ModeExtensions
        {
            get { return (MPEG_MODE_EXTENSIONS)GetModeExtensions( _Header[3] ); }
        }
        
        /// <summary>
        /// Gets a boolean value indicating whether this frame's is a copyright or not.
        /// </summary>
        public Boolean IsCopyrighted
        {
            get { return GetCopyrighted( _Header[3] ) == 1; }
        }

        /// <summary>
        /// Gets a boolean value indication whether this frame is at its original recording.
        /// </summary>
        public Boolean IsOriginal
        {
            get { return GetOriginal( _Header[3] ) == 1; }
        }
        
        /// <summary>
        /// Gets the emphasis bit value for this frame.
        /// </summary>
        public MPEG_EMPHASIS Emphasis
        {
            get { return (MPEG_EMPHASIS)GetEmphasis( _Header[3] ); }
        }
        
        /// <summary>
        /// Gets the bitrate for this frame.
        /// </summary>
        public UInt16 Bitrate
        {
            // The raw version and layer bit values index the tables directly, so the tables must
            // be laid out by bit value, not by version number.
            get { return Mp3Helper.MpegBitrates[ (Byte)Version, (Byte)Layer, BitrateIndex ]; }
        }
        
        /// <summary>
        /// Gets the sample rate for this frame.
        /// </summary>
        public UInt16 SampleRate
        {
            get { return Mp3Helper.MpegSampleRates[ (Byte)Version, SampleRateIndex ]; }
        }
        
        /// <summary>
        /// Gets the amount of samples for this frame.
        /// </summary>
        public UInt16 FrameSamples
        {
            get { return Mp3Helper.MpegFrameSamples[ (Byte)Version, (Byte)Layer ]; }
        }
        
        /// <summary>
        /// Gets the size of the slot(in bytes) for this frame.
        /// </summary>
        public UInt16 SlotSize
        {
            get { return Mp3Helper.MpegSlotSize[ (Byte)Layer ]; }
        }

        /// <summary>
        /// Gets the length(in bytes) of this frame.
        /// </summary>
        public UInt16 FrameLength
        {
            get
            {
                UInt16 version = (Byte)Version;
                UInt16 layer = (Byte)Layer;
                // The table holds kilobits per second; multiplying by 1000 gives bits per second.
                Int32 bitrate = Mp3Helper.MpegBitrates[ version, layer, BitrateIndex ] * 1000;
                UInt32 sampleRate = Mp3Helper.MpegSampleRates[ version, SampleRateIndex ];
                UInt16 frameSamples = Mp3Helper.MpegFrameSamples[ version, layer ];
                Byte slotSize = Mp3Helper.MpegSlotSize[ layer ];

                // The result is the number of samples divided by 8, times bits per second, divided
                // by the sample rate, plus a padding slot, times the slot size; any CRC bytes are
                // already part of that length.
                // Example: 1152 samples, 128 kbit/s, 44100 Hz, slot size 1, no padding, no CRC
                // gives 1152/8*128000/44100 ≈ 417.96, truncated to 417.
                return (UInt16)( ( ( frameSamples / 8f * bitrate ) / sampleRate + ( FrameIsPadded ? 1 : 0 ) ) * slotSize );
            }
        }

        /// <summary>
        /// Gets the duration(in miliseconds) of this frame.
        /// </summary>
        public UInt16 FrameDurationMs
        {
            // The cast truncates: 1152 samples at 44100 Hz give 26.12, reported as 26 ms.
            get { return (UInt16)( FrameSamples * 1000F / SampleRate ); }
        }

        /// <summary>
        /// Parses a frame header from an array of bytes.
        /// </summary>
        /// <param name="bytes">A set of bytes representing the first four bytes of a frame header that will get parsed.</param>
        /// <param name="startIndex">Index that indicates where in the array of bytes to look for a frame header.</param>
        /// <param name="result">Based on whether the parsing of the frame header succeed, this value holds
        /// the <see cref="MPEG_FRAME_HEADER"/> represented by the supplied set of bytes.</param>
        /// <returns>Returns true, if the parsing of the frame header succeed; false, if otherwise.</returns>
        public static Boolean TryParse( Byte[] bytes, Int32 startIndex, out MPEG_FRAME_HEADER result )
        {
            Boolean tryParseOK = false;
            result = new MPEG_FRAME_HEADER();

            // This guards against a null array and a short tail; a negative startIndex is not
            // rejected and would throw when indexed.
            if ( bytes != null && bytes.Length - startIndex >= SIZE )
            {
                // Check for frame sync bits, version and layer bits at the start of the header
                Boolean notValidFrame =
                    bytes[ startIndex ] != 255 || ( bytes[ startIndex + 1 ] & 0xE0 ) != 0xE0 ||
                    GetVersion( bytes, startIndex ) >= 4 || GetVersion( bytes, startIndex ) == 1 ||
                    GetLayer( bytes, startIndex ) >= 4 || GetLayer( bytes, startIndex ) == 0 ||
                    GetBitrateIndex( bytes, startIndex ) >= 15 ||
                    GetSampleRateIndex( bytes, startIndex ) >= 3;

                if ( !notValidFrame )
                {
                    // The four bytes are copied, so later changes to the caller's array do not
                    // change the parsed header.
                    Byte[] header = new Byte[ SIZE ];
                    Array.Copy( bytes, startIndex, header, 0, SIZE );

                    result = new MPEG_FRAME_HEADER { _Header = header };
                    tryParseOK = true;
                }
            }

            return tryParseOK;
        }

        /// <summary>
        /// Get the MPEG version bit value for this frame. MPEG 1(11), MPEG 2(10), MPEG 2.5(00)
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The MPEG version bit value for this MP3 frame.</returns>
        public static UInt16 GetVersion( Byte[] header, Int32 startIndex )
        {
            return GetVersion( header[ startIndex + 1 ] );
        }

        /// <summary>
        /// Get the MPEG version bit value for this frame. MPEG 1(11), MPEG 2(10), MPEG 2.5(00)
        /// </summary>
        /// <param name="secondHeaderByte">The second byte of an MP3 frame.</param>
        /// <returns>The MPEG version bit value for this MP3 frame.</returns>
        public static UInt16 GetVersion( Byte secondHeaderByte )
        {
            // Mask 0x18 keeps bits 4 and 3 of the second byte, shifted down to a value from 0 to
            // 3.
            return GetValue( secondHeaderByte, (0x01 << 4) + (0x01 << 3), 3 );
        }

        /// <summary>
        /// Get the layer for this frame. Layer 3(01), Layer 2(10), Layer 1(11)
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The layer for this MP3 frame.</returns>
        public static UInt16 GetLayer( Byte[] header, Int32 startIndex )
        {
            return GetLayer( header[ startIndex + 1 ] );
        }

        /// <summary>
        /// Get the layer for this frame. Layer 3(01), Layer 2(10), Layer 1(11)
        /// </summary>
        /// <param name="secondHeaderByte">The second byte of an MP3 frame.</param>
        /// <returns>The layer for this MP3 frame.</returns>
        public static UInt16 GetLayer( Byte secondHeaderByte )
        {
            // Mask 0x06 keeps bits 2 and 1, giving 0 to 3.
            return GetValue( secondHeaderByte, (0x01 << 2) + (0x01 << 1), 1 );
        }

        /// <summary>
        /// Get a value indicating wheter this frame is CRC protected. False(1), True(0)
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>0 if this frame IS CRC protected; otherwise 1.</returns>
        public static UInt16 GetCrcProtected( Byte[] header, Int32 startIndex )
        {
            return GetCrcProtected( header[ startIndex + 1 ] );
        }

        /// <summary>
        /// Get a value indicating wheter this frame is CRC protected. False(1), True(0)
        /// </summary>
        /// <param name="secondHeaderByte">The second byte of an MP3 frame.</param>
        /// <returns>0 if this frame IS CRC protected; otherwise 1.</returns>
        public static UInt16 GetCrcProtected( Byte secondHeaderByte )
        {
            return GetValue( secondHeaderByte, (0x01 << 0), 0 );
        }

        /// <summary>
        /// Get the bitrate bit value for this frame.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The bitrate bit value for this MP3 frame.</returns>
        public static Byte GetBitrateIndex( Byte[] header, Int32 startIndex )
        {
            return GetBitrateIndex( header[ startIndex + 2 ] );
        }

        /// <summary>
        /// Get the bitrate bit value for this frame.
        /// </summary>
        /// <param name="thirdHeaderByte">The third byte of an MP3 frame.</param>
        /// <returns>The bitrate bit value for this MP3 frame.</returns>
        public static Byte GetBitrateIndex( Byte thirdHeaderByte )
        {
            // Mask 0xF0 keeps the upper nibble of the third byte, giving 0 to 15.
            return (Byte)GetValue( thirdHeaderByte, (0x01 << 7) + (0x01 << 6) + (0x01 << 5) + (0x01 << 4), 4 );
        }

        /// <summary>
        /// Get the sample rate bit value for this frame.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The sample rate bit value for this MP3 frame.</returns>
        public static Byte GetSampleRateIndex( Byte[] header, Int32 startIndex )
        {
            return GetSampleRateIndex( header[ startIndex + 2 ] );
        }

        /// <summary>
        /// Get the sample rate bit value for this frame.
        /// </summary>
        /// <param name="thirdHeaderByte">The third byte of an MP3 frame.</param>
        /// <returns>The sample rate bit value for this MP3 frame.</returns>
        public static Byte GetSampleRateIndex( Byte thirdHeaderByte )
        {
            // Mask 0x0C keeps bits 3 and 2, giving 0 to 3.
            return (Byte)GetValue( thirdHeaderByte, (0x01 << 3) + (0x01 << 2), 2 );
        }

        /// <summary>
        /// Get a bit value indicating whether this frame is padded or not.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>A value indicating whether this frame is padded or not.</returns>
        public static UInt16 GetFramePadding( Byte[] header, Int32 startIndex )
        {
            return GetFramePadding( header[ startIndex + 2 ] );
        }

        /// <summary>
        /// Get a bit value indicating whether this frame is padded or not.
        /// </summary>
        /// <param name="thirdHeaderByte">The third byte of an MP3 frame.</param>
        /// <returns>A value indicating whether this frame is padded or not.</returns>
        public static UInt16 GetFramePadding( Byte thirdHeaderByte )
        {
            return GetValue( thirdHeaderByte, (0x01 << 1), 1 );
        }

        /// <summary>
        /// Get a value indicating whether this frame is private or not. Do not use.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>1 if the frame is private; otherwise 0.</returns>
        public static UInt16 GetPrivate( Byte[] header, Int32 startIndex )
        {
            return GetPrivate( header[ startIndex + 2 ] );
        }

        /// <summary>
        /// Get a value indicating whether this frame is private or not. Do not use.
        /// </summary>
        /// <param name="thirdHeaderByte">The third byte of an MP3 frame.</param>
        /// <returns>1 if the frame is private; otherwise 0.</returns>
        public static UInt16 GetPrivate( Byte thirdHeaderByte )
        {
            return GetValue( thirdHeaderByte, (0x01 << 0), 0 );
        }

        /// <summary>
        /// Get the channel for this frame.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The channel for this MP3 frame.</returns>
        public static UInt16 GetChannel( Byte[] header, Int32 startIndex )
        {
            return GetChannel( header[ startIndex + 3 ] );
        }

        /// <summary>
        /// Get the channel for this frame.
        /// </summary>
        /// <param name="fourthHeaderByte">The fourth byte of an MP3 frame.</param>
        /// <returns>The channel for this MP3 frame.</returns>
        public static UInt16 GetChannel( Byte fourthHeaderByte )
        {
            // Mask 0xC0 keeps the top two bits of the fourth byte, giving 0 to 3.
            return GetValue( fourthHeaderByte, (0x01 << 7) + (0x01 << 6), 6 );
        }

        /// <summary>
        /// Get the mode extensions bit value for this frame.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The mode extensions bit value for this MP3 frame.</returns>
        public static UInt16 GetModeExtensions( Byte[] header, Int32 startIndex )
        {
            return GetModeExtensions( header[ startIndex + 3 ] );
        }

        /// <summary>
        /// Get the mode extensions bit value for this frame.
        /// </summary>
        /// <param name="fourthHeaderByte">The fourth byte of an MP3 frame.</param>
        /// <returns>The mode extensions bit value for this MP3 frame.</returns>
        public static UInt16 GetModeExtensions( Byte fourthHeaderByte )
        {
            // Mask 0x30 keeps bits 5 and 4, giving 0 to 3.
            return GetValue( fourthHeaderByte, (0x01 << 5) + (0x01 << 4), 4 );
        }

        /// <summary>
        /// Get a value indicating whether this frame is a copyright or not.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>1 if the frame is a copyright; otherwise 0.</returns>
        public static UInt16 GetCopyrighted( Byte[] header, Int32 startIndex )
        {
            return GetCopyrighted( header[ startIndex + 3 ] );
        }

        /// <summary>
        /// Get a value indicating whether this frame is a copyright or not.
        /// </summary>
        /// <param name="fourthHeaderByte">The fourth byte of an MP3 frame.</param>
        /// <returns>1 if the frame is a copyright; otherwise 0.</returns>
        public static UInt16 GetCopyrighted( Byte fourthHeaderByte )
        {
            return GetValue( fourthHeaderByte, (0x01 << 3), 3 );
        }

        /// <summary>
        /// Get a value indicating whether this frame is at an original recording.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>This frame is at an original recording or not.</returns>
        public static UInt16 GetOriginal( Byte[] header, Int32 startIndex )
        {
            return GetOriginal( header[ startIndex + 3 ] );
        }

        /// <summary>
        /// Get a value indicating whether this frame is at an original recording.
        /// </summary>
        /// <param name="fourthHeaderByte">The fourth byte of an MP3 frame.</param>
        /// <returns>This frame is at an original recording or not.</returns>
        public static UInt16 GetOriginal( Byte fourthHeaderByte )
        {
            return GetValue( fourthHeaderByte, (0x01 << 2), 2 );
        }

        /// <summary>
        /// Get the emphasis bit value for this frame.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing an MP3 frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the aforementioned MP3 frame.</param>
        /// <returns>The emphasis bit value for this MP3 frame.</returns>
        public static UInt16 GetEmphasis( Byte[] header, Int32 startIndex )
        {
            return GetEmphasis( header[ startIndex + 3 ] );
        }

        /// <summary>
        /// Get the emphasis bit value for this frame.
        /// </summary>
        /// <param name="fourthHeaderByte">The fourth byte of an MP3 frame.</param>
        /// <returns>The emphasis bit value for this MP3 frame.</returns>
        public static UInt16 GetEmphasis( Byte fourthHeaderByte )
        {
            return GetValue( fourthHeaderByte, (0x01 << 1) + (0x01 << 0), 0 );
        }

        /// <summary>
        /// The value is masked first and then shifted, so the mask must be given at the bits' real
        /// position. Example: 0xFB with mask 0x18 and shift 3 gives 0x18 &gt;&gt; 3 = 3.
        /// </summary>
        private static UInt16 GetValue( Byte headerByte, Int32 mask, Int32 bitshift )
        {
            return (UInt16)( ( headerByte & mask ) >> bitshift );
        }


        /// <summary>
        /// Gets the length(in bytes) of an MPEG audio frame.
        /// </summary>
        /// <param name="header">An array of <see cref="Byte"/>s representing a frame.</param>
        /// <param name="startIndex">The index in <paramref name="header"/> that indicates the start of the frame.</param>
        /// <returns>The size of the specified frame.</returns>
        internal static UInt16 GetFrameLength( Byte[] header, Int32 startIndex )
        {
            // Unlike TryParse, this does not check the sync bits or the array bounds; it only
            // validates the fields through the overload below.
            return GetFrameLength(
                GetVersion( header, startIndex ),
                GetLayer( header, startIndex ),
                GetCrcProtected( header, startIndex ),
                GetBitrateIndex( header, startIndex ),
                GetSampleRateIndex( header, startIndex ),
                GetFramePadding( header, startIndex ) );
        }

        internal static UInt16 GetFrameLength( UInt16 versionIndex, UInt16 layerIndex, UInt16 crcProtected, UInt16 bitrateIndex, UInt16 sampleRateIndex, UInt16 framePadding )
        {
            // The same field ranges as TryParse are checked, but as exceptions, so a bad header
            // read through this path throws FormatException instead of returning false.
            if ( versionIndex == 1 || versionIndex > 3 ) // 1 = reserved; 0 = MPEG Version 2.5
            {
                throw new FormatException("Invalid frame header");
            }
            if ( layerIndex == 0 || layerIndex > 3 ) // 0 = reserved
            {
                throw new FormatException("Invalid frame header");
            }
            Boolean isCrcProtected = crcProtected == 0;
            if ( bitrateIndex > 14 )
            {
                throw new FormatException("Invalid frame header");
            }
            if ( sampleRateIndex > 2 )
            {
                throw new FormatException("Invalid frame header");
            }

            Boolean isPadded = framePadding == 1;

            Int32 bitrate = Mp3Helper.MpegBitrates[ versionIndex, layerIndex, bitrateIndex ] * 1000;
            UInt32 sampleRate = Mp3Helper.MpegSampleRates[ versionIndex, sampleRateIndex ];
            UInt16 frameSamples = Mp3Helper.MpegFrameSamples[ versionIndex, layerIndex ];
            Byte slotSize = Mp3Helper.MpegSlotSize[ layerIndex ];

            // The arithmetic is the same as in the FrameLength property; keep the two in step.
            return (UInt16)( ( ( frameSamples / 8f * bitrate ) / sampleRate + ( isPadded ? 1 : 0 ) ) * slotSize );
        }

        /// <summary>
        /// Computes length and duration in one validated pass using the same formulas as
        /// FrameLength and FrameDurationMs, with the same truncation.
        /// </summary>
        internal static void GetFrameLengthAndDuration( UInt16 versionIndex, UInt16 layerIndex, UInt16 crcProtected, UInt16 bitrateIndex, UInt16 sampleRateIndex, UInt16 framePadding, out UInt16 length, out UInt16 durationMs )
        {
            if ( versionIndex == 1 || versionIndex > 3 ) // 1 = reserved; 0 = MPEG Version 2.5
            {
                throw new FormatException("Invalid frame header");
            }
            if ( layerIndex == 0 || layerIndex > 3 ) // 0 = reserved
            {
                throw new FormatException("Invalid frame header");
            }
            Boolean isCrcProtected = crcProtected == 0;
            if ( bitrateIndex > 14 )
            {
                throw new FormatException("Invalid frame header");
            }
            if ( sampleRateIndex > 2 )
            {
                throw new FormatException("Invalid frame header");
            }

            Boolean isPadded = framePadding == 1;

            Int32 bitrate = Mp3Helper.MpegBitrates[ versionIndex, layerIndex, bitrateIndex ] * 1000;
            UInt32 sampleRate = Mp3Helper.MpegSampleRates[ versionIndex, sampleRateIndex ];
            UInt16 frameSamples = Mp3Helper.MpegFrameSamples[ versionIndex, layerIndex ];
            Byte slotSize = Mp3Helper.MpegSlotSize[ layerIndex ];

            length = (UInt16)( ( ( frameSamples / 8f * bitrate ) / sampleRate + ( isPadded ? 1 : 0 ) ) * slotSize );
            durationMs = (UInt16)( frameSamples * 1000F / sampleRate );
        }

        /// <summary>
        /// Performs explicit conversion from <see cref="MPEG_FRAME_HEADER"/> to <see cref="Array"/> of <see cref="Byte"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public static explicit operator Byte[]( MPEG_FRAME_HEADER value )
        {
            // Returns the internal array itself, not a copy, so the caller can change this
            // header's bytes; a default instance gives null.
            return value._Header;
        }

        /// <summary>
        /// Performs explicit conversion from <see cref="Array"/> of <see cref="Byte"/> to <see cref="MPEG_FRAME_HEADER"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public static explicit operator MPEG_FRAME_HEADER( Byte[] value )
        {
            MPEG_FRAME_HEADER header;

            // Input that is not exactly four bytes gives a default instance with a null header
            // instead of an exception, and its accessors then throw when read.
            if ( value == null || value.Length != 4 )
            {
                header = new MPEG_FRAME_HEADER();
            }
            else
            {
                header = new MPEG_FRAME_HEADER { _Header = new Byte[4] };
                // Copied, like in TryParse, so the struct does not share the caller's array.
                Array.Copy( value, header._Header, 4 );
            }

            return header;
        }
    }
}
