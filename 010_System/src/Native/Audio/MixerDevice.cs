using System;
using System.Collections.Generic;

namespace System.Native.Audio
{
    /// <summary>
    ///     Mixer - the master volume device
    /// </summary>
    public class MixerDevice
    {
        /// <summary>
        /// The index doubles as the native mixer identifier; Handle returns it cast to IntPtr.
        /// </summary>
        private readonly int _MixerIndex;
        private IReadOnlyList<MixerLine> _Destinations;
        /// <summary>
        /// The flag records that caps were fetched. They are read from the driver once per instance
        /// and then cached, so later driver changes are not seen.
        /// </summary>
        private bool _GotMixerCaps;
        private MIXERCAPS _MixerCaps;
        /// <summary>
        /// Shared by every caller for the life of the process.
        /// </summary>
        private static IReadOnlyList<MixerDevice> _Mixers;

        internal MixerDevice(int mixerIndex, MIXER_OBJECTF mixerType)
        {
            _MixerIndex = mixerIndex;
            MixerType = mixerType;
        }

        internal MixerDevice(int mixerIndex)
            : this(mixerIndex, MIXER_OBJECTF.MIXER)
        {

        }

        /// <summary>
        ///     Gets the available destination lines for this mixer
        /// </summary>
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
            get { return MixerCaps.DriverVersion; }
        }

        /// <summary>
        ///     Gets a value indicating what mixer object the device represents
        /// </summary>
        internal MIXER_OBJECTF MixerType { get; private set; }

        /// <summary>
        ///     Gets the name of this mixer device
        /// </summary>
        public string Name
        {
            // The name comes from a fixed-length native buffer, so trailing NUL padding is
            // removed.
            get { return MixerCaps.Name.TrimEnd('\0'); }
        }

        /// <summary>
        ///     Gets the handle of the mixer device that this object represents
        /// </summary>
        internal IntPtr Handle
        {
            get { return (IntPtr) _MixerIndex; }
        }

        /// <summary>
        ///     Gets all of the available mixers
        /// </summary>
        public static IReadOnlyList<MixerDevice> Mixers
        {
            get
            {
                EnsureMixers();

                return _Mixers;
            }
        }

        /// <summary>
        ///     Gets the manufacturer id for this mixer
        /// </summary>
        /// <remarks>
        ///     Multimedia OEM identifier values are defined and maintained by the Multimedia
        ///     Developer Registration Kit. While Multimedia manufacturer identifiers can be
        ///     used at run time, these constants may change between releases of the multimedia libraries.
        /// </remarks>
        public uint ManufacturerId
        {
            get { return MixerCaps.Mid; }
        }

        /// <summary>
        ///     Gets a MixerCaps object filled in with the mixer's capabilities.
        /// </summary>
        internal MIXERCAPS MixerCaps
        {
            get
            {
                EnsureMixerCaps();

                return _MixerCaps;
            }
        }

        /// <summary>
        ///     Gets the product ID for the mixer device.
        /// </summary>
        /// <remarks>
        ///     Multimedia OEM identifier values are defined and maintained by the Multimedia
        ///     Developer Registration Kit. While Multimedia product identifiers can be
        ///     used at run time, these constants may change between releases of the multimedia libraries.
        /// </remarks>
        public uint ProductId
        {
            get { return MixerCaps.Pid; }
        }

        private void EnsureDestinations()
        {
            if (_Destinations == null)
            {
                // The collection gets a copy of the caps as they are now, so its Count stays fixed
                // at that snapshot.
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


        /// <summary>
        ///     Sends a custom message to the mixer device
        /// </summary>
        /// <param name="msg"> Message to send </param>
        /// <param name="param1"> First parameter </param>
        /// <param name="param2"> Second parameter </param>
        /// <returns> </returns>
        public uint SendMessage(uint msg, IntPtr param1, IntPtr param2)
        {
            return Win32.MixerMessage(_MixerIndex, msg, param1, param2);
        }

        private static void EnsureMixers()
        {
            if (_Mixers == null)
            {
                _Mixers = new MixerCollection();
            }
        }

        /// <summary>
        ///     Gets the mixer device at the given device index
        /// </summary>
        /// <param name="device"> The device to get the mixer for </param>
        /// <returns> The mixer that controls the given wave device </returns>
        internal static MixerDevice GetMixerFrom(WaveInDevice device)
        {
            if (device.Handle == null)
            {
                throw new InvalidOperationException("Device not open");
            }

            // Maps the open wave device to its mixer index. The WAVEIN type is carried into every
            // MixerLine built from this device.
            var mixerIndex = Win32.MixerGetID(device.Handle, MIXER_OBJECTF.WAVEIN);

            return new MixerDevice(mixerIndex, MIXER_OBJECTF.WAVEIN);
        }

        /// <summary>
        ///     Gets the mixer device at the given device index
        /// </summary>
        /// <param name="device"> The device to get the mixer for </param>
        /// <returns> The mixer that controls the given wave device </returns>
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
        /// Sends to a mixer by index without creating or caching a MixerDevice.
        /// </summary>
        public static uint SendMessage(int mixerIndex, uint msg, IntPtr param1, IntPtr param2)
        {
            return Win32.MixerMessage(mixerIndex, msg, param1, param2);
        }

        /// <summary>
        /// Lines are not stored. Each index access or enumeration step creates a new MixerLine, so
        /// two reads of one index give distinct objects.
        /// </summary>
        private class MixerDestinations : IReadOnlyList<MixerLine>
        {
            private readonly int _MixerIndex;
            private readonly MIXER_OBJECTF _MixerType;
            private readonly MIXERCAPS _MixerCaps;

            public MixerDestinations(int mixerIndex, MIXER_OBJECTF mixerType, MIXERCAPS mixerCaps)
            {
                _MixerIndex = mixerIndex;
                _MixerType = mixerType;
                _MixerCaps = mixerCaps;
            }

            public IEnumerator<MixerLine> GetEnumerator()
            {
                for (var i = 0; i < _MixerCaps.Destinations; i++)
                {
                    yield return new MixerLine(_MixerIndex, _MixerType, i);
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public int Count
            {
                get { return _MixerCaps.Destinations; }
            }

            public MixerLine this[int index]
            {
                get
                {
                    if (index < 0 || index >= _MixerCaps.Destinations)
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }

                    return new MixerLine(_MixerIndex, _MixerType, index);
                }
            }
        }

        /// <summary>
        /// Count asks the driver on every call, so the collection tracks devices as they are added
        /// or removed. Each access returns a new MixerDevice with its own empty caps cache.
        /// </summary>
        private class MixerCollection : IReadOnlyList<MixerDevice>
        {
            public IEnumerator<MixerDevice> GetEnumerator()
            {
                // The count is taken once, so one enumeration keeps the device count it started
                // with, even if devices change while it runs.
                var max = Count;

                for (var i = 0; i < max; ++i)
                {
                    yield return new MixerDevice(i);
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public int Count
            {
                get { return Win32.MixerGetNumDevs(); }
            }

            public MixerDevice this[int index]
            {
                get
                {
                    // Count is queried again here, so this check can disagree with a count read
                    // earlier.
                    if (index < 0 || index >= Count)
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }

                    return new MixerDevice(index);
                }
            }
        }
    }
}
