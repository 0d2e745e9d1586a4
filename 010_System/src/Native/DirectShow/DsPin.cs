using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Wraps a pin of a DirectShow filter. Connecting and rendering go through the graph the pin's
	/// filter belongs to; everything is queried from the pin on each access.
	/// </summary>
	[ComVisible(false)]
	public class DsPin : DsObject<IPin>
	{
		private static readonly Guid AMPROPSETID_Pin = new Guid("9b00f101-1567-11d1-b3f1-00aa003761c5");

		public DsPin(IPin pin)
			: base(pin)
		{
		}

		/// <summary>
		/// The pin category (PIN_CATEGORY_*), Guid.Empty when the pin has none.
		/// </summary>
		public Guid Category
		{
			get
			{
				Guid result = Guid.Empty;
				IKsPropertySet properties = MPUnknown as IKsPropertySet;

				if(properties != null)
				{
					Guid propertySet = AMPROPSETID_Pin;
					IntPtr buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Guid)));
					int returned;

					try
					{
						if(properties.Get(ref propertySet, (int)AMPropertyPin.Category, IntPtr.Zero, 0, buffer, Marshal.SizeOf(typeof(Guid)), out returned) >= 0)
						{
							result = (Guid)Marshal.PtrToStructure(buffer, typeof(Guid));
						}
					}
					finally
					{
						Marshal.FreeCoTaskMem(buffer);
					}
				}

				return result;
			}
		}

		public PIN_DIRECTION Direction => MPUnknown.QueryDirection();

		public bool IsConnected
		{
			get
			{
				IPin pin = ConnectedPin;

				if(pin != null)
				{
					Marshal.ReleaseComObject(pin);
				}

				return pin != null;
			}
		}

		public string Name => MPUnknown == null ? string.Empty : MPUnknown.QueryPinName();

		/// <summary>
		/// The pin at the other end, with a reference the caller releases; null when unconnected.
		/// </summary>
		private IPin ConnectedPin
		{
			get
			{
				IPin result = null;

				if((MPUnknown != null) && (MPUnknown.ConnectedTo(out result) < 0))
				{
					result = null;
				}

				return result;
			}
		}

		/// <summary>
		/// The graph of the pin's filter, null when the filter is not in a graph.
		/// </summary>
		private IGraphBuilder Graph
		{
			get
			{
				PIN_INFO info;

				if((MPUnknown != null) && (MPUnknown.QueryPinInfo(out info) >= 0) && (info.filter != null))
				{
					using(DsFilter filter = new DsFilter(info.filter))
					{
						return filter.FilterGraph;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Connects through the graph, output pin first, letting the graph add intermediate filters.
		/// </summary>
		public HRESULT Connect(DsPin pin)
		{
			IGraphBuilder graph = Graph;

			if((graph == null) || (pin == null) || !pin.HasValue)
			{
				return HRESULT.E_POINTER;
			}

			return (HRESULT)(Direction == PIN_DIRECTION.Output ? graph.Connect(MPUnknown, pin.Value) : graph.Connect(pin.Value, MPUnknown));
		}

		/// <summary>
		/// Removes from the graph the filters connected beyond this pin, followed on the same side
		/// to the end of the chain. Returns this pin, now free, or null when it was not connected.
		/// </summary>
		public DsPin RemoveFiltersChain()
		{
			IPin connected = ConnectedPin;

			if(connected == null)
			{
				return null;
			}

			PIN_INFO info;

			if((connected.QueryPinInfo(out info) >= 0) && (info.filter != null))
			{
				using(DsFilter filter = new DsFilter(info.filter))
				{
					filter.RemoveFiltersChain(Direction);
					filter.FilterGraph = null;
				}
			}

			Marshal.ReleaseComObject(connected);

			return this;
		}

		/// <summary>
		/// Completes the graph downstream of this output pin.
		/// </summary>
		public HRESULT Render()
		{
			IGraphBuilder graph = Graph;

			return graph == null ? HRESULT.E_UNEXPECTED : (HRESULT)graph.Render(MPUnknown);
		}

		/// <summary>
		/// Asks a capture pin for another frame size and bit depth (zero keeps either) through
		/// IAMStreamConfig; the pin's current format is the starting point.
		/// </summary>
		public HRESULT UpdateMediaType(Size resolution, short bitsPerPixel)
		{
			IAMStreamConfig config = MPUnknown as IAMStreamConfig;
			IntPtr pmt;

			if(config == null)
			{
				return HRESULT.E_NOINTERFACE;
			}

			HRESULT result = (HRESULT)config.GetFormat(out pmt);

			if(result.Succeeded)
			{
				AM_MEDIA_TYPE mediaType = (AM_MEDIA_TYPE)Marshal.PtrToStructure(pmt, typeof(AM_MEDIA_TYPE));

				if(mediaType.Update(resolution, (ushort)bitsPerPixel))
				{
					result = (HRESULT)config.SetFormat(ref mediaType);
				}

				mediaType.Free();
				Marshal.FreeCoTaskMem(pmt);
			}

			return result;
		}
	}
}
