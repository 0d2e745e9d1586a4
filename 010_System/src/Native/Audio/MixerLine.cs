/*
 * Wraps one winmm mixer line. Each constructor fills a MIXERLINE by index through
 * Win32.MixerGetLineInfo, and that struct supplies ComponentType, drives Sources and sizes the
 * Controls query. Controls reads every control into one unmanaged buffer and copies each into a
 * MixerControl object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Native.Audio
{
    /// <summary>
    /// One winmm mixer line: a destination of a mixer, or a source feeding a destination. Its
    /// description is read when the line is created; sources and controls are read on each access.
    /// </summary>
    public class MixerLine
    {
        private readonly int _MixerIndex;
        private readonly MIXER_OBJECTF _MixerType;
        /// <summary>
        /// Not readonly, because it is passed by ref to the native query, which fills it in.
        /// </summary>
        private MIXERLINE _Line;

        internal MixerLine(int mixerIndex, MIXER_OBJECTF mixerType, int destinationIndex)
        {
            _MixerIndex = mixerIndex;
            _MixerType = mixerType;
            // The size field must be set before the call so the native side knows the layout; the
            // DESTINATION flag makes it look the line up by Destination alone.
            _Line = new MIXERLINE { Struct = Marshal.SizeOf(typeof(MIXERLINE)), Destination = destinationIndex };
            Win32.MixerGetLineInfo(mixerIndex, ref _Line, mixerType | (MIXER_OBJECTF)MIXER_GETLINEINFOF.DESTINATION);
        }

        private MixerLine(int mixerIndex, MIXER_OBJECTF mixerType, int destinationIndex, int sourceIndex)
        {
            _MixerIndex = mixerIndex;
            _MixerType = mixerType;
            _Line = new MIXERLINE { Struct = Marshal.SizeOf(typeof(MIXERLINE)), Destination = destinationIndex, Source = sourceIndex };
            Win32.MixerGetLineInfo(mixerIndex, ref _Line, mixerType | (MIXER_OBJECTF)MIXER_GETLINEINFOF.SOURCE);
        }

        internal MIXERLINE_COMPONENTTYPE ComponentType { get { return _Line.ComponentType; } }

        /// <summary>The sources that feed this destination line.</summary>
        public IEnumerable<MixerLine> Sources
        {
            get
            {
                // A lazy iterator: no native call runs until enumeration. For example, Connections
                // = 3 yields source indexes 0, 1 and 2 of this destination.
                for (int i = 0; i < _Line.Connections; i++)
                    yield return new MixerLine(_MixerIndex, _MixerType, _Line.Destination, i);
            }
        }

        /// <summary>The controls of this line.</summary>
        internal IEnumerable<MixerControl> Controls
        {
            get
            {
                // With no controls, no buffer is allocated and no native call is made.
                if (_Line.Controls == 0)
                    return Enumerable.Empty<MixerControl>();
                int size = Marshal.SizeOf(typeof(MIXERCONTROL));
                IntPtr buffer = Marshal.AllocHGlobal(size * _Line.Controls);
                try
                {
                    var lineControls = new MIXERLINECONTROLS
                    {
                        Struct = Marshal.SizeOf(typeof(MIXERLINECONTROLS)),
                        LineID = _Line.LineID,
                        Controls = _Line.Controls,
                        MixerControlSize = size,
                        MixerControls = buffer,
                    };
                    Win32.MixerGetLineControls(_MixerIndex, ref lineControls, _MixerType | (MIXER_OBJECTF)MIXER_GETLINECONTROLSF.ALL);
                    var result = new List<MixerControl>();
                    for (int i = 0; i < _Line.Controls; i++)
                    {
                        // Control i starts at buffer + i * size, and ToInt64 keeps that sum intact
                        // for 64-bit pointers. PtrToStructure copies each control, so the returned
                        // list stays valid after the buffer is freed.
                        var control = (MIXERCONTROL)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(MIXERCONTROL));
                        result.Add(MixerControl.CreateMixerControl(_MixerIndex, _MixerType, control, _Line.Channels));
                    }
                    return result;
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }
    }
}
