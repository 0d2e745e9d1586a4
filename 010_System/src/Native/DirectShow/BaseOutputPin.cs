/*
 * Implements the output side of a pin. During connection, CheckConnect stores the peer's
 * IMemInputPin pointer. CompleteConnect then runs DecideAllocator, which tries the input pin's
 * allocator first and falls back to InitAllocator. Either allocator is sized by the derived
 * DecideBufferSize and announced with NotifyAllocator. Active and Inactive commit and decommit
 * that allocator, GetDeliveryBuffer draws empty samples from it, and Deliver hands filled samples
 * to the stored input pin. The Deliver calls for flush, end of stream and new segment forward to
 * the connected pin, while this pin's own flush and end-of-stream methods return E_UNEXPECTED.
 */
namespace System.Native.DirectShow
{
	using System;
	using System.Security.Permissions;
	using System.Runtime.InteropServices;

	[ ComVisible( false ) ]
	[ ClassInterface( ClassInterfaceType.None ) ]
	[ SecurityPermissionAttribute( SecurityAction.InheritanceDemand, UnmanagedCode = true ) ]
	[ SecurityPermissionAttribute( SecurityAction.Demand, UnmanagedCode = true ) ]
	public abstract class BaseOutputPin : BasePin
	{
		/// <summary>
		/// Sets buffer counts and sizes on the given allocator. The properties arrive with cbAlign
		/// of at least 1, and a non-negative result means the allocator is accepted.
		/// </summary>
		public abstract				int DecideBufferSize(
			ref IMemAllocatorImpl		pAlloc,
			ref AllocatorProperties	prop );
		public IMemInputPinImpl		InputPin
		{
			// Builds a new wrapper on every access. Deliver checks _InputPin itself before using
			// it.
			get
			{
				return new IMemInputPinImpl( _InputPin );
			}
		}
		/// <summary>
		/// Holds the reference returned by QueryInterface in CheckConnect until BreakConnect
		/// releases it.
		/// </summary>
		private IntPtr							_InputPin = IntPtr.Zero;
		
		protected						BaseOutputPin(
			string					name,
			BaseFilter				filter )
		:
			base( name,
				filter,
				filter.SyncRoot,
				PIN_DIRECTION.Output )
		{
		}
		
		/// <summary>
		/// The allocator must be committed before streaming. Without one, VFW_E_NO_ALLOCATOR is
		/// returned.
		/// </summary>
		public override int				Active()
		{
			if( AllocatorPtr == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NO_ALLOCATOR;
			}
			
			return Allocator.Commit();
		}
		public override int				BeginFlush()
		{
			/* overide in IPin implementation */
			
			return ( int )HRESULT.E_UNEXPECTED;
		}
		/// <summary>
		/// If Decommit fails, the method returns early and keeps both the allocator and the
		/// input-pin reference.
		/// </summary>
		public override int				BreakConnect()
		{
			if( AllocatorPtr != IntPtr.Zero )
			{
				int						hr
					= Allocator.Decommit();
				
				if( hr < 0 )
				{
					return hr;
				}
				
				Marshal.Release(
					AllocatorPtr );
				
				AllocatorPtr		= IntPtr.Zero;
			}
			
			if( _InputPin != IntPtr.Zero )
			{
				Marshal.Release(
					_InputPin );
				
				_InputPin			= IntPtr.Zero;
			}
			
			return ( int )HRESULT.NOERROR;
		}
		public override int				CheckConnect(
			ref IPinImpl	pin )
		{
			int						hr
				= base.CheckConnect(
					ref pin );
			
			if( hr < 0 )
			{
				return hr;
			}
			
			Guid					guid
				= typeof( IMemInputPin ).GUID;
			
			hr	= ( int )pin.QueryInterface(
				ref guid,
				out _InputPin );
			
			// Every QueryInterface failure is reported as E_NOINTERFACE.
			return (int)( hr < 0 ? HRESULT.E_NOINTERFACE : HRESULT.NOERROR );
		}
		public override int				CompleteConnect(
			ref IPinImpl		pReceivePin )
		{
			/* test if we need an allocator */
			
			int						hr
				= DecideAllocator(
					InputPin,
					out IntPtr pAlloc );
			
			// DecideAllocator leaves pAlloc zero on failure, so a failed connect also clears
			// AllocatorPtr.
			AllocatorPtr				= pAlloc;
			
			return hr;
		}
		/// <summary>
		/// Makes two attempts, first with the input pin's allocator and then with one from
		/// InitAllocator. Each attempt must pass DecideBufferSize and NotifyAllocator. If the
		/// offered allocator fails sizing, its reference is released and the own allocator goes
		/// through the same steps. On success, ppAlloc keeps one reference. On failure, it is zero
		/// and the last HRESULT is returned.
		/// </summary>
		public virtual int				DecideAllocator(
			IMemInputPinImpl			pPin,
			out IntPtr					ppAlloc )
		{
			/* default impl., get the allocator offered by the input pin */
			
			ppAlloc						= IntPtr.Zero;
			
			AllocatorProperties			properties
				= new AllocatorProperties();
			
			pPin.GetAllocatorRequirements( properties );
			
			// A cbAlign the input pin left at 0 is raised to 1, so DecideBufferSize never sees a
			// zero alignment.
			if( properties.cbAlign == 0 )
			{
				properties.cbAlign		= 1;
			}
			
			int						hr
				= pPin.GetAllocator(
					out ppAlloc );
			
			if( hr >= 0 )
			{
				var						allocatorHelper
					= new IMemAllocatorImpl( ppAlloc );
				
				hr	= DecideBufferSize(
					ref allocatorHelper,
					ref properties );
				
				if( hr >= 0 )
				{
					hr	= pPin.NotifyAllocator(
						ppAlloc,
						false );
					
					if( hr >= 0 )
					{
						return ( int )HRESULT.NOERROR;
					}
				}
			}
			
			// Drops the reference GetAllocator added before trying this pin's own allocator.
			if( ppAlloc != IntPtr.Zero )
			{
				Marshal.Release(
					ppAlloc );
				
				ppAlloc					= IntPtr.Zero;
			}
			
			/* problem: we have to create our own allocator => to be done
				by the derived implementation */
			
			hr						= InitAllocator(
				out ppAlloc );
			
			if( hr >= 0 )
			{
				var						allocatorHelper
					= new IMemAllocatorImpl( ppAlloc );
				
				hr	= DecideBufferSize(
					ref allocatorHelper,
					ref properties );
				
				if( hr >= 0 )
				{
					hr	= pPin.NotifyAllocator(
						ppAlloc,
						false );
					
					if( hr >= 0 )
					{
						return ( int )HRESULT.NOERROR;
					}
				}
			}
			
			if( ppAlloc != IntPtr.Zero )
			{
				Marshal.Release(
					ppAlloc );
				
				ppAlloc					= IntPtr.Zero;
			}
			
			return hr;
		}
		public virtual int				Deliver(
			ref IMediaSampleImpl			sample )
		{
			return Deliver(
				sample.UnknownPtr );
		}
		/// <summary>
		/// The downstream Receive result is returned unchanged, so S_FALSE from a flushing peer
		/// reaches the caller.
		/// </summary>
		public virtual int				Deliver(
			IntPtr			pSample )
		{
			if( _InputPin == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NOT_CONNECTED;
			}
			
			return InputPin.Receive(
				pSample );
		}
		public virtual int				DeliverBeginFlush()
		{
			if( ConnectedPin == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NOT_CONNECTED;
			}
			
			return Connected.BeginFlush();
		}
		public virtual int				DeliverEndFlush()
		{
			if( ConnectedPin == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NOT_CONNECTED;
			}
			
			return Connected.EndFlush();
		}
		public virtual int				DeliverEndOfStream()
		{
			if( ConnectedPin == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NOT_CONNECTED;
			}
			
			return Connected.EndOfStream();
		}
		public virtual int				DeliverNewSegment(
			long			tStart,
			long			tStop,
			double					dRate )
		{
			if( ConnectedPin == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NOT_CONNECTED;
			}

			return Connected.NewSegment(
				tStart,
				tStop,
				dRate );
		}
		public override int				EndFlush()
		{
			/* overide in IPin implementation */
			
			return ( int )HRESULT.E_UNEXPECTED;
		}
		public override int				EndOfStream()
		{
			/* overide in IPin implementation */
			
			return ( int )HRESULT.E_UNEXPECTED;
		}
		/// <summary>
		/// GetBuffer is passed zero pointers for both times, so pStartTime and pEndTime do not
		/// reach the allocator. Without an allocator, ppSample is zero and E_NOINTERFACE is
		/// returned.
		/// </summary>
		public virtual int				GetDeliveryBuffer(
			out IntPtr	ppSample,
			DsLong				pStartTime,
			DsLong				pEndTime,
			AMGBF					dwFlags )
		{
			if( AllocatorPtr == IntPtr.Zero )
			{
				ppSample			= IntPtr.Zero;
				
				return ( int )HRESULT.E_NOINTERFACE;
			}
			
			IntPtr						lpStartTime
				= IntPtr.Zero;
			
			IntPtr						lpEndTime
				= IntPtr.Zero;

			return Allocator.GetBuffer(
				out ppSample,
				lpStartTime,
				lpEndTime,
				( int )dwFlags );
		}
		public override int				Inactive()
		{
			RunTimeError				= false;
			
			if( AllocatorPtr == IntPtr.Zero )
			{
				return ( int )HRESULT.VFW_E_NO_ALLOCATOR;
			}
			
			return Allocator.Decommit();
		}
		public virtual int				InitAllocator(
			out IntPtr	ppAlloc )
		{
			return ( int )CreateMemoryAllocator(
				out ppAlloc );
		}
		/// <summary>
		/// Tries ReconnectEx with each type GetMediaType offers, from index 0 up, and stops at the
		/// first S_OK. For example, if types 0 and 1 both fail with negative codes and index 2 ends
		/// the enumeration, result holds type 1's failure and a full Reconnect follows. A
		/// non-negative, non-S_OK final result skips the full reconnect.
		/// </summary>
		public virtual int				ReconnectPin()
		{
			/* dynamic reconnection? */
			
			int						result
										= ( int )HRESULT.E_NOINTERFACE;

			if( Filter.FilterGraph != null )
			{
				result					= ( int )HRESULT.E_FAIL;
				
				IFilterGraph2				filterGraph
					= ( IFilterGraph2 )Filter.FilterGraph;
				
				if( filterGraph != null )
				{
					int						i = 0;
					
					while( true )
					{
						int					enumResult
							= ( int )GetMediaType(
							i ++,
							out AMMediaType mediaType );
						
						if( enumResult
							!=
							( int )HRESULT.S_OK )
						{
							// i has already been incremented, so i == 1 means the very first
							// GetMediaType call failed.
							if( i == 1 )
							{
								result		= enumResult;
							}
							
							break;
						}
						
						result				= filterGraph.ReconnectEx(
							this,
							mediaType );
						
						// Each enumerated type is freed right after its reconnect attempt.
						mediaType.Free();
						
						if( result
							==
							( int )HRESULT.S_OK )
						{
							break;
						}
					}
				}
				
				if( result < 0 )
				{
					/* Try full graph reconnection */
					
					result			= ( int )Filter.FilterGraph.Reconnect(
						this );
				}
			}
			
			return result;
		}
	};
}
