/*
 * Wraps a DirectShow filter, held as an IBaseFilter_ in MPUnknown, so its name, graph and pins can
 * be read and it can be wired to other filters pin by pin. Pin lists and filter info are not
 * cached: each property access queries the COM object again. Connect methods pair free pins of
 * opposite direction and stop at the first success. Subclasses add file names through
 * IFileSourceFilter or IFileSinkFilter, and the sample grabber turns its buffer callback into an
 * OnSample event.
 */
using System.Native;
using System.Native.DirectShow;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;

namespace System.Native.DirectShow
{
    #region DsFilter_ Class

    [ComVisible(false)]
    public class DsFilter_ : DsObject_<IBaseFilter_>
    {
        #region Constructors
        protected DsFilter_()
        { }

        public DsFilter_(IBaseFilter_ filter)
            : base(filter)
        {}

        public DsFilter_(Guid filter)
            : base(filter)
        { }

        /// <summary>
        /// Builds a DsMoniker from the display-name string and binds it to IBaseFilter_, storing
        /// the result as the wrapped filter.
        /// </summary>
        public DsFilter_(string moniker)
        {
            DsMoniker mon;
            mon = new DsMoniker(moniker);

            MPUnknown = (IBaseFilter_)mon.Bind(typeof(IBaseFilter_));
        }
        #endregion

        #region öpublic Properties
        /// <summary>
        /// Counts every pin of both directions, and enumerates them again on each read.
        /// </summary>
        public int Count
        {
            get { return Pins.Count; }
        }

        /// <summary>
        /// The getter gives null when there is no wrapped filter, the query fails or the filter is
        /// in no graph. Setting null removes the filter from its current graph. Setting a graph
        /// adds the filter to it under the current Name. With no wrapped filter, the setter does
        /// nothing.
        /// </summary>
        public IGraphBuilder_ FilterGraph
        {
            get
            {
                IGraphBuilder_ graph = null;

                if (MPUnknown != null)
                {
                    FILTER_INFO_ info;
                    HRESULT hr;

                    hr = MPUnknown.QueryFilterInfo(out info);
                    if (hr.Succeeded)
                    {
                        if (info.pGraph != null)
                        {
                            graph = (IGraphBuilder_)info.pGraph;
                            Marshal.ReleaseComObject(info.pGraph);
                        }
                    }
                }

                return graph;
            }
            set
            {
                if (MPUnknown != null)
                {
                    if (value == null)
                    {
                        FILTER_INFO_ info;
                        HRESULT hr;

                        hr = MPUnknown.QueryFilterInfo(out info);
                        if (hr.Succeeded)
                        {
                            // QueryFilterInfo hands back a counted reference to the graph in
                            // pGraph, so it is released once the filter has been removed.
                            if (info.pGraph != null)
                            {
                                IGraphBuilder_ graph;
                                graph = (IGraphBuilder_)info.pGraph;
                                graph.RemoveFilter(MPUnknown);
                                Marshal.ReleaseComObject(info.pGraph);
                            }
                        }
                    }
                    else
                        Assert(((HRESULT)value.AddFilter(MPUnknown, Name)).Succeeded);
                }
            }
        }

        /// <summary>
        /// Reports whether the wrapped object supports ISpecifyPropertyPages, as answered by
        /// IsSupported.
        /// </summary>
        public bool HaveProperties
        {
            get
            {
                return IsSupported(typeof(ISpecifyPropertyPages));
            }
        }

        /// <summary>
        /// Builds a new list from a fresh pin enumeration on each call, so keep the result if
        /// several reads are needed.
        /// </summary>
        public List<DsPin_> Input
        {
            get
            {
                return Pins.Where(x => x.Direction == PIN_DIRECTION.Input).ToList();
            }
        }

        /// <summary>
        /// Null when the filter has no input pins.
        /// </summary>
        public DsPin_ InputPin
        {
            get
            {
                return Input.FirstOrDefault();
            }
        }

        /// <summary>
        /// Empty string when there is no wrapped filter or QueryFilterInfo fails.
        /// </summary>
        public string Name
        {
            get
            {
                if (MPUnknown != null)
                {
                    FILTER_INFO_ info;
                    HRESULT hr;

                    hr = MPUnknown.QueryFilterInfo(out info);
                    if (hr.Succeeded)
                    {
                        // The graph reference filled in by QueryFilterInfo is released, even
                        // though only the name is used.
                        if (info.pGraph != null) Marshal.ReleaseComObject(info.pGraph);
                        return info.achName;
                    }
                }
                return String.Empty;
            }
        }

        public List<DsPin_> Output
        {
            get
            {
                return Pins.Where(x => x.Direction == PIN_DIRECTION.Output).ToList();
            }
        }

        public DsPin_ OutputPin
        {
            get
            {
                return Output.FirstOrDefault();
            }
        }

        /// <summary>
        /// Pulls pins one at a time until Next stops returning S_OK, and skips null entries. The
        /// list is empty when there is no wrapped filter or EnumPins fails. Order is whatever the
        /// enumerator yields.
        /// </summary>
        public List<DsPin_> Pins
        {
            get
            {
                List<DsPin_> pins;
                IPin_[] oneEntry;
                IEnumPins_ enumPins;
                HRESULT hr;
                pins = new List<DsPin_>();
                oneEntry = new IPin_[1];

                if (MPUnknown != null)
                {
                    hr = MPUnknown.EnumPins(out enumPins);
                    if (hr.Succeeded)
                    {
                        while (enumPins.Next(1, oneEntry, IntPtr.Zero) == (int)HRESULT.S_OK)
                        {
                            if (oneEntry[0] != null)
                            {
                                pins.Add(new DsPin_(oneEntry[0]));
                            }
                        }
                    }
                }
                return pins;
            }
        }

        /// <summary>
        /// Uses the List indexer, so an index outside 0..Count-1 throws. GetPin(direction, index)
        /// returns null in that case instead.
        /// </summary>
        public DsPin_ this[int index]
        {
            get
            {
                return Pins[index];
            }
        }

        /// <summary>
        /// Null when no pin has that name; with duplicate names, the first enumerated wins.
        /// </summary>
        public DsPin_ this[string name]
        {
            get
            {
                return Pins.FirstOrDefault(x => x.Name == name);
            }
        }
        #endregion

        #region öpublic Methods
        /// <summary>
        /// Tries the other filter's input pins first, then its output pins. Select is lazy, so the
        /// loop stops at the first success and later pins are never tried. For example, with inputs
        /// A and B and output C: A fails, B succeeds, B's HRESULT is returned and C is untouched.
        /// The result is E_POINTER for a null filter or object, and VFW_E_CANNOT_CONNECT when
        /// nothing connects.
        /// </summary>
        public HRESULT Connect(DsFilter_ filter)
        {
            HRESULT hr = HRESULT.E_POINTER;

            if ((filter != null) && (filter.MPUnknown != null))
            {
                hr = HRESULT.VFW_E_CANNOT_CONNECT;

                foreach (HRESULT hr2 in
                    filter.Input.Select(Connect).Where(x => x.Succeeded)
                    .Concat(
                    filter.Output.Select(Connect).Where(x => x.Succeeded)
                        ))
                {
                    hr = hr2;
                    break;
                }
            }

            return hr;
        }

        /// <summary>
        /// Returns E_POINTER when pin is null or HasValue is false, and VFW_E_CANNOT_CONNECT when
        /// no free pin of this filter accepts it.
        /// </summary>
        public HRESULT Connect(DsPin_ pin)
        {
            HRESULT hr = HRESULT.E_POINTER;

            if (pin != null)
                if (pin.HasValue)
                {
                    hr = HRESULT.VFW_E_CANNOT_CONNECT;

                    // An output pin is matched against this filter's inputs. Any other direction
                    // is matched against the outputs. Already connected pins are skipped, and the
                    // first successful Connect ends the search.
                    List<DsPin_> pins = (pin.Direction == PIN_DIRECTION.Output) ? Input : Output;

                    foreach (HRESULT hr2 in
                        pins
                        .Where(x => !x.IsConnected).Select(x => x.Connect(pin))
                        .Where(x => x.Succeeded))
                    {
                        hr = hr2;
                        break;
                    }
                }

            return hr;
        }

        /// <summary>
        /// First pin of that direction, or null when there is none.
        /// </summary>
        public DsPin_ GetPin(PIN_DIRECTION direction)
        {
            return GetPin(direction, 0);
        }

        /// <summary>
        /// An index outside the range of that direction's pins gives null; for example, index 2 on
        /// a filter with two output pins returns null.
        /// </summary>
        public DsPin_ GetPin(PIN_DIRECTION direction, int index)
        {
            List<DsPin_> pins = null;

            switch (direction)
            {
                case PIN_DIRECTION.Input:
                    pins = Input;
                    break;

                case PIN_DIRECTION.Output:
                    pins = Output;
                    break;

                default:
                    Debug.Assert(false);
                    break;
            }

            Assert(pins);
            if (index >= 0 && index < pins.Count)
                return pins[index];

            return null;
        }

        /// <summary>
        /// First pin with a matching name, or null.
        /// </summary>
        public DsPin_ GetPin(string name)
        {
            return Pins.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// First pin whose category equals the GUID, or null.
        /// </summary>
        public DsPin_ GetPin(Guid category)
        {
            return Pins.FirstOrDefault(x => x.Category == category);
        }

        /// <summary>
        /// Clears the chains on the output side first, then on the input side. Returns the pin
        /// found by the output-side pass if there is one, otherwise the one from the input-side
        /// pass.
        /// </summary>
        public DsPin_ RemoveFiltersChain()
        {
            DsPin_ input = RemoveFiltersChain(PIN_DIRECTION.Output);
            DsPin_ output = RemoveFiltersChain(PIN_DIRECTION.Input);
            return input != null ? input : output;
        }

        /// <summary>
        /// Visits every pin of the direction even after a result is found, so all chains on that
        /// side are removed. Only the first non-null pin is kept.
        /// </summary>
        public DsPin_ RemoveFiltersChain(PIN_DIRECTION direction)
        {
            List<DsPin_> pins = (direction == PIN_DIRECTION.Input) ? Input : Output;
            DsPin_ free = null;

            foreach (DsPin_ pin in pins)
            {
                DsPin_ temp;

                temp = pin.RemoveFiltersChain();
                if (temp != null && free == null)
                    free = temp;
            }

            return free;
        }

        public HRESULT ShowProperties()
        {
            return ShowProperties(IntPtr.Zero);
        }

        public HRESULT ShowProperties(IntPtr hwnd)
        {
            return HRESULT.E_FAIL;
        }

        /// <summary>
        /// Same as Name, so an empty string when the filter info cannot be read.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
    #endregion

    #region DsFilter_<T> Class

    /// <summary>
    /// Adds typed access: the constructor accepts only a T, and BaseFilter casts the base Value to
    /// T for subclasses.
    /// </summary>
    [ComVisible(false)]
    public class DsFilter_<T> : DsFilter_
            where T : IBaseFilter_
    {
        #region Constructors
        public DsFilter_(T filter)
            : base(filter)
        { }
        #endregion

        #region ÖProtected Properties
        protected T BaseFilter
        {
            get
            {
                return (T)Value;
            }
        } 
        #endregion
    }
    #endregion

    #region DsExist Filters

    [ComVisible(false)]
    public class DsBaseSourceFilter_ : DsFilter_
    {
        #region Constructors
        protected DsBaseSourceFilter_()
        { }

        public DsBaseSourceFilter_(IBaseFilter_ filter)
            : base(filter)
        { }

        public DsBaseSourceFilter_(Guid filter)
            : base(filter)
        { }

        public DsBaseSourceFilter_(string moniker)
            : base(moniker)
        { }
        #endregion

        /// <summary>
        /// The getter is null when the filter lacks IFileSourceFilter or GetCurFile fails. The
        /// setter loads the file with no media type and does nothing when the interface is missing.
        /// </summary>
        public string FileName
        {
            get
            {
                IFileSourceFilter ifsf = (IFileSourceFilter)QueryInterface(typeof(IFileSourceFilter));
                string fname;
                HRESULT hr;

                if (ifsf == null)
                    return null;

                hr = ifsf.GetCurFile(out fname, null);
                if (hr.Failed)
                    return null;

                return fname;
            }
            set
            {
                IFileSourceFilter ifsf = (IFileSourceFilter)QueryInterface(typeof(IFileSourceFilter));

                if (ifsf != null)
                    Assert(((HRESULT)ifsf.Load(value, null)).Succeeded);
            }
        }
    }

    [ComVisible(false)]
    public class DsBaseWriterFilter_ : DsFilter_
    {
        #region Constructors
        protected DsBaseWriterFilter_()
        { }

        public DsBaseWriterFilter_(IBaseFilter_ filter)
            : base(filter)
        { }

        public DsBaseWriterFilter_(Guid filter)
            : base(filter)
        { }

        public DsBaseWriterFilter_(string moniker)
            : base(moniker)
        { }
        #endregion

        #region ÖPublic Properties
        /// <summary>
        /// Same pattern as the source filter, but through IFileSinkFilter: GetCurFile to read,
        /// SetFileName to write.
        /// </summary>
        public string FileName
        {
            get
            {
                IFileSinkFilter ifsf = (IFileSinkFilter)QueryInterface(typeof(IFileSinkFilter));
                string fname;
                HRESULT hr;

                if (ifsf == null)
                    return null;

                hr = ifsf.GetCurFile(out fname, null);
                if (hr.Failed)
                    return null;

                return fname;
            }
            set
            {
                IFileSinkFilter ifsf = (IFileSinkFilter)QueryInterface(typeof(IFileSinkFilter));

                if (ifsf != null)
                    Assert(((HRESULT)ifsf.SetFileName(value, null)).Succeeded);
            }
        }
        #endregion
    }

    [ComVisible(false), Guid("F8388A40-D5BB-11D0-BE5A-0080C706568E")]
    public class DsInfTeeFilter_ : DsFilter_
    {
        #region Constructors
        public DsInfTeeFilter_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("cc58e280-8aa1-11d1-b3f1-00aa003761c5")]
    public class DsSmartTeeFilter_ : DsFilter_
    {
        #region Constructors
        public DsSmartTeeFilter_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("8596E5F0-0DA5-11d0-BD21-00A0C911CE86")]
    public class DsFileWriter_ : DsBaseWriterFilter_
    {
        #region Constructors
        public DsFileWriter_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("E436EBB5-524F-11CE-9F53-0020AF0BA770")]
    public class DsFileSourceAsync_ : DsBaseSourceFilter_
    {
        #region Constructors
        public DsFileSourceAsync_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("79376820-07D0-11cf-A24D-0020AFD79767")]
    public class DsdSoundRendererFilter_ : DsFilter_
    {
        #region Constructors
        public DsdSoundRendererFilter_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("70e102b0-5556-11ce-97c0-00aa0055595a")]
    public class DsVideoRenderer_ : DsFilter_
    {
        #region Constructors
        public DsVideoRenderer_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("C1F400A4-3F08-11d3-9F0B-006008039E37")]
    public class DsNullRenderer_ : DsFilter_
    {
        #region Constructors
        public DsNullRenderer_()
        { }
        #endregion
    }

    /// <summary>
    /// Registers itself as the grabber's callback so that each buffer reaching the grabber raises
    /// OnSample. The buffering and one-shot settings are cached in fields and pushed to the grabber
    /// when they change.
    /// </summary>
    [ComVisible(false), Guid("C1F400A0-3F08-11d3-9F0B-006008039E37")]
    public class DsSampleGrabberFilter_ : DsFilter_, ISampleGrabberCB
    {
        #region ÖNested Types
        [ComVisible(false)]
        public delegate void SampleEventHandler(DsSampleGrabberFilter_ filter,
            IntPtr buffer, int length);
        #endregion ÖNested Types

        #region Constructors
        public DsSampleGrabberFilter_()
        {
            // Get the ISampleGrabber object
            _SampleGrabber = (ISampleGrabber)QueryInterface(typeof(ISampleGrabber));
            Assert(_SampleGrabber);
            // Field initializers have already run, so the buffer and one-shot values pushed here
            // are their false defaults. Callback mode 1 makes the grabber call BufferCB with the
            // sample buffer rather than SampleCB.
            if (_SampleGrabber != null)
            {
                // Configure the sample grabber
                ((HRESULT)_SampleGrabber.SetCallback(this, 1)).Assert();
                ((HRESULT)_SampleGrabber.SetBufferSamples(_BufferedSamples)).Assert();
                ((HRESULT)_SampleGrabber.SetOneShot(_OneShot)).Assert();
            }
        }
        #endregion

        /// <summary>
        /// Passes the raw buffer pointer and byte length to handlers and drops the sample time.
        /// Returns NOERROR whether or not a handler is attached.
        /// </summary>
        public int BufferCB(double time, IntPtr pBuffer, int length)
        {
            if (OnSample != null)
                OnSample(this, pBuffer, length);

            return (int)HRESULT.NOERROR;
        }

        /// <summary>
        /// Not called while callback mode 1 is set; it only returns NOERROR.
        /// </summary>
        public int SampleCB(double time, IntPtr pSample)
        {
            return (int)HRESULT.NOERROR;
        }

        /// <summary>
        /// Re-queries the grabber and clears its callback, so the grabber stops calling into this
        /// object before the base disposal runs.
        /// </summary>
        public override void Dispose()
        {
            _SampleGrabber = (ISampleGrabber)QueryInterface(typeof(ISampleGrabber));
            if (_SampleGrabber != null)
            {
                _SampleGrabber.SetCallback(null, 0);
                _SampleGrabber = null;
            }
            base.Dispose();
        }

        #region ÖPublic Events

        public event SampleEventHandler OnSample;
        #endregion ÖPublic Events

        #region ÖPublic Properties
        /// <summary>
        /// Sends the setting to the grabber only when it differs from the cached value. Without a
        /// grabber the new value is still stored.
        /// </summary>
        public bool BufferedSamples
        {
            set
            {
                if (_BufferedSamples != value)
                {
                    HRESULT hr = HRESULT.NOERROR;

                    if (_SampleGrabber != null)
                        ((HRESULT)_SampleGrabber.SetBufferSamples(value)).Assert();

                    if (hr.Succeeded)
                        _BufferedSamples = value;
                }
            }
            get { return _BufferedSamples; }
        }

        /// <summary>
        /// The setter passes the type to SetMediaType, which limits what the grabber will accept.
        /// The getter fills a new AMMediaType with the connected type. On a negative HRESULT, for
        /// example when the grabber is not connected, it frees the type and returns null. The
        /// caller owns any returned type and must Free it.
        /// </summary>
        public AMMediaType MediaType
        {
            set
            {
                if (_SampleGrabber != null)
                    ((HRESULT)_SampleGrabber.SetMediaType(value)).Assert();
            }
            get
            {
                AMMediaType type = null;
                if (_SampleGrabber != null)
                {
                    type = new AMMediaType();
                    if (_SampleGrabber.GetConnectedMediaType(type) < 0)
                    {
                        type.Free();
                        type = null;
                    }
                }
                return type;
            }
        }

        /// <summary>
        /// Sends the setting only when it changes, and stores it only if SetOneShot succeeds. With
        /// no grabber, hr stays NOERROR, so the value is stored anyway.
        /// </summary>
        public bool OneShot
        {
            set
            {
                if (_OneShot != value)
                {
                    HRESULT hr = HRESULT.NOERROR;

                    if (_SampleGrabber != null)
                        (hr = (HRESULT)_SampleGrabber.SetOneShot(value)).Assert();

                    if (hr.Succeeded)
                        _OneShot = value;
                }
            }
            get { return _OneShot; }
        }
        #endregion öpublic Properties

        #region ÖPrivate Fields

        /// <summary>
        /// These two flags mirror what was last sent to the grabber, and change checks in the
        /// setters compare against them.
        /// </summary>
        private bool _OneShot = false;
        private bool _BufferedSamples = false;
        /// <summary>
        /// Null when QueryInterface found no ISampleGrabber or after Dispose; every property checks
        /// it before calling the grabber.
        /// </summary>
        private ISampleGrabber _SampleGrabber = null;
        #endregion ÖPrivate Fields
    }

    [ComVisible(false), Guid("7c23220e-55bb-11d3-8b16-00c04fb6bd3d")]
    public class DswmAsfWritter_ : DsBaseWriterFilter_
    {
        #region Constructors
        public DswmAsfWritter_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("187463A0-5BB7-11d3-ACBE-0080C75E246E")]
    public class DswmAsfReader_ : DsBaseSourceFilter_
    {
        #region Constructors
        public DswmAsfReader_()
        { }
        #endregion
    }

    [ComVisible(false), Guid("E2510970-F137-11CE-8B67-00AA00A3F1A6")]
    public class DsAviMuxFilter_ : DsFilter_
    {
        #region Constructors
        public DsAviMuxFilter_()
        { }
        #endregion
    }
    #endregion
}
