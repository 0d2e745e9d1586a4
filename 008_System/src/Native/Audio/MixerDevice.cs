/*
 * Wraps one Windows audio mixer, identified by an index, and exposes its capabilities, destination
 * lines and raw mixer messages. Capabilities are fetched from Win32 on first use and cached per
 * instance. The destination list is built lazily from those cached capabilities, so its count is
 * fixed from then on. Instances come from the static Mixers list, which creates a new MixerDevice
 * for each index read, or from GetMixerFrom, which resolves the mixer behind an open wave-in or
 * wave-out device and records that object type.
 */
using System.Collections.Generic;

namespace System.Native.Audio
{
    public class MixerDevice
    {
        private readonly int _MixerIndex;
        private IReadOnlyList<MixerLine> _Destinations;
        /// <summary>
        /// Set once _MixerCaps has been read, so the Win32 query in EnsureMixerCaps runs at most
        /// once per instance.
        /// </summary>
        private bool _GotMixerCaps;
        private MIXERCAPS _MixerCaps;
        /// <summary>
        /// Shared by all instances and created on first access to Mixers; the list queries Win32 on
        /// each use, so it reflects the device count at the time of each read.
        /// </summary>
        private static IReadOnlyList<MixerDevice> _Mixers;

        public IReadOnlyList<MixerLine> Destinations
        {
            get
            {
                EnsureDestinations();
                return _Destinations;
            }
        }

        internal MMVERSION DriverVersion
        {
            get
            {
                return MixerCaps.DriverVersion;
            }
        }

        internal IntPtr Handle
        {
            get
            {
                // The value is the mixer index cast to IntPtr; no device is opened to produce it.
                return (IntPtr)_MixerIndex;
            }
        }

        public UInt32 ManufacturerId
        {
            get
            {
                var caps = MixerCaps;
                return caps.Mid;
            }
        }

        internal MIXERCAPS MixerCaps
        {
            get
            {
                EnsureMixerCaps();
                return _MixerCaps;
            }
        }

        internal MIXER_OBJECTF MixerType { get; private set; }

        public String Name
        {
            get
            {
                var result = MixerCaps.Name;
                // Trailing NUL characters are removed, so a name read as "Mic\0\0" is returned as
                // "Mic".
                return result.TrimEnd('\0');
            }
        }

        public UInt32 ProductId
        {
            get
            {
                var caps = MixerCaps;
                return caps.Pid;
            }
        }

        /// <summary>
        /// MixerType is passed on to each MixerLine, so line queries use the same object kind
        /// (plain mixer, wave-in or wave-out) that produced the index.
        /// </summary>
        internal MixerDevice(Int32 mixerIndex, MIXER_OBJECTF mixerType)
        {
            _MixerIndex = mixerIndex;
            MixerType = mixerType;
        }

        internal MixerDevice(Int32 mixerIndex)
            : this(mixerIndex, MIXER_OBJECTF.MIXER)
        {

        }

        private void EnsureDestinations()
        {
            if (_Destinations == null)
            {
                // The list is built from the caps read here, and its Count comes from their
                // Destinations value.
                _Destinations = new MixerDestinations(_MixerIndex, MixerType, MixerCaps);
            }
        }

        private void EnsureMixerCaps()
        {
            if (!_GotMixerCaps)
            {
                _MixerCaps = Win32.MixerGetDevCaps(_MixerIndex);
                _GotMixerCaps = true;
            }
        }

        public UInt32 SendMessage(UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return Win32.MixerMessage(_MixerIndex, msg, param1, param2);
        }

        public static IReadOnlyList<MixerDevice> Mixers
        {
            get
            {
                EnsureMixers();
                return _Mixers;
            }
        }

        private static void EnsureMixers()
        {
            if (_Mixers == null)
            {
                _Mixers = new MixerCollection();
            }
        }

        internal static MixerDevice GetMixerFrom(WaveInDevice device)
        {
            // The device must be open; without a handle this throws InvalidOperationException
            // before any Win32 call is made.
            if (device.Handle == null)
            {
                throw new InvalidOperationException("Device not open");
            }
            
            // Asks Win32 which mixer belongs to this wave-in handle; the returned index becomes
            // the new device's identity, tagged WAVEIN.
            var mixerIndex = Win32.MixerGetID(device.Handle, MIXER_OBJECTF.WAVEIN);
            return new MixerDevice(mixerIndex, MIXER_OBJECTF.WAVEIN);
        }

        internal static MixerDevice GetMixerFrom(WaveOutDevice device)
        {
            if (device.Handle == null)
            {
                throw new InvalidOperationException("Device not open");
            }

            var mixerIndex = Win32.MixerGetID(device.Handle, MIXER_OBJECTF.WAVEOUT);
            return new MixerDevice(mixerIndex, MIXER_OBJECTF.WAVEOUT);
        }

        /// <summary>
        /// Static form for callers that hold only an index; it sends the message without creating a
        /// MixerDevice.
        /// </summary>
        public static UInt32 SendMessage(Int32 mixerIndex, UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return Win32.MixerMessage(mixerIndex, msg, param1, param2);
        }

        /// <summary>
        /// Views a mixer's destination lines by index; each access builds a new MixerLine, so two
        /// reads of the same index give two different objects.
        /// </summary>
        class MixerDestinations : IReadOnlyList<MixerLine>
        {
            private readonly Int32 _MixerIndex;
            private readonly MIXERCAPS _MixerCaps;
            private readonly MIXER_OBJECTF _MixerType;

            public MixerDestinations(Int32 mixerIndex, MIXER_OBJECTF mixerType, MIXERCAPS mixerCaps)
            {
                _MixerIndex = mixerIndex;
                _MixerType = mixerType;
                _MixerCaps = mixerCaps;
            }

            #region IReadOnlyList<MixerLine> Members

            public Int32 Count
            {
                get { return _MixerCaps.Destinations; }
            }

            public MixerLine this[Int32 index]
            {
                get
                {
                    // Valid indexes run from 0 to Destinations - 1; with 3 destinations, index 3
                    // throws.
                    if (index < 0 || index >= _MixerCaps.Destinations)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }

                    return new MixerLine(_MixerIndex, _MixerType, index);
                }
            }

            #endregion

            #region IEnumerable<MixerLine> Members

            public IEnumerator<MixerLine> GetEnumerator()
            {
                for (int i = 0; i < _MixerCaps.Destinations; i++)
                {
                    yield return new MixerLine(_MixerIndex, _MixerType, i);
                }
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion
        }

        /// <summary>
        /// Lists the mixers the system reports; nothing is stored, and each index read creates a
        /// new MixerDevice.
        /// </summary>
        class MixerCollection : IReadOnlyList<MixerDevice>
        {
            #region IReadOnlyList<MixerDevice> Members

            public Int32 Count
            {
                get
                {
                    // Queried on every read, so the count can differ between calls.
                    return Win32.MixerGetNumDevs();
                }
            }

            public MixerDevice this[Int32 index]
            {
                get
                {
                    // Count is queried again here, so the bound check uses the current device
                    // count.
                    if (index < 0 || index >= Count)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }

                    return new MixerDevice(index);
                }
            }

            #endregion

            #region IEnumerable<MixerDevice> Members

            public IEnumerator<MixerDevice> GetEnumerator()
            {
                // Count is read once, so the number of items enumerated is fixed even if devices
                // change during iteration.
                var count = this.Count;
                for (int i = 0; i < count; i++)
                {
                    yield return new MixerDevice(i);
                }
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
        }
    }
}
