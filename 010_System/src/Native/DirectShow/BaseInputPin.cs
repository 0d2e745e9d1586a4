/*
 * Implements the input side of a pin. An upstream pin hands in samples through Receive or
 * ReceiveMultiple. OnReceive checks the streaming state, collects the sample's properties into one
 * shared AMSample2Properties record, and sends any media type flagged as changed through
 * CheckMediaType. GetAllocator and NotifyAllocator keep one allocator reference in AllocatorPtr,
 * which Inactive decommits and BreakConnect decommits and releases. BeginFlush and EndFlush toggle
 * IsFlushing under SyncRoot, so CheckStreaming answers S_FALSE between them. Seeking wraps the
 * connected pin's seeking interface on first use and holds that reference until BreakConnect.
 */
namespace System.Native.DirectShow
{
	using System;
	using System.Diagnostics;
	using System.Security.Permissions;
	using System.Runtime.InteropServices;
	
	[ ComVisible( false ) ]
	[ ClassInterface( ClassInterfaceType.None )]
	[ SecurityPermissionAttribute( SecurityAction.InheritanceDemand, UnmanagedCode = true ) ]
	[ SecurityPermissionAttribute( SecurityAction.Demand, UnmanagedCode = true ) ]
	public abstract class BaseInputPin : BasePin, IMemInputPin
	{
		/// <summary>
		/// Each OnReceive call that passes the streaming check overwrites this record, so it only
		/// ever describes the most recent sample.
		/// </summary>
		private AMSample2Properties				_SampleProps
			= new AMSample2Properties();
		private IMediaSeekingImpl				_Seeking;
		public bool							IsFlushing { get; private set; } = false;
		public bool							IsReadOnly { get; private set; } = false;
		public AMSample2Properties			SampleProps
		{
			// The assert catches reads made before OnReceive has filled the record with a non-zero
			// cbData.
			get
			{
				AMSample2Properties			s = _SampleProps;
				
				Debug.Assert( s.cbData != 0 );
				
				return s;
			}
		}
		public IMediaSeekingImpl			Seeking
		{
			// The wrapper is built only while connected and only when none exists yet. If it
			// reports itself invalid, the field goes back to null so a later access tries again. A
			// valid wrapper gets one AddRef, which BreakConnect releases. Callers get null when
			// unconnected or when the peer has no valid seeking support.
			get
			{
				if( _Seeking == null &&
					IsConnected )
				{
					_Seeking
						= new IMediaSeekingImpl(
							ConnectedPin );
					
					if( !_Seeking.IsValid )
					{
						_Seeking = null;
					}
					else
					{
						_Seeking.AddRef();
					}
				}
				
				return _Seeking;
			}
		}
		
		/// <summary>
		/// Passes the filter's SyncRoot, so the pin's lock is the same object as its filter's.
		/// </summary>
		protected						BaseInputPin(
			string					name,
			BaseFilter				filter )
		:
			base( name,
				filter,
				filter.SyncRoot,
				PIN_DIRECTION.Input )
		{
		}
		
		/// <summary>
		/// On the first call, creates a memory allocator and caches it in AllocatorPtr. Each
		/// successful call returns that cached pointer with one extra reference, which the caller
		/// must release. If creation fails, the failing HRESULT is returned and ppAllocator stays
		/// zero.
		/// </summary>
		public virtual int					GetAllocator(
			out IntPtr			ppAllocator )
		{
			int						result
										= ( int )HRESULT.NOERROR;
			
			lock( SyncRoot )
			{
				IntPtr					pAlloc;
				
				ppAllocator				= IntPtr.Zero;
				
				if( AllocatorPtr == IntPtr.Zero )
				{
					int						hr
						= ( int )CreateMemoryAllocator(
							out pAlloc );
					
					AllocatorPtr		= pAlloc;
					
					if( hr < 0 )
					{
						result			= hr;
					}
				}
				
				if( result
					==
					( int )HRESULT.NOERROR )
				{
					Debug.Assert( AllocatorPtr != IntPtr.Zero );
					
					ppAllocator			= AllocatorPtr;
					
					// This reference belongs to the caller, not to the pin's cached AllocatorPtr.
					Marshal.AddRef(
						ppAllocator );
				}
			}
			
			return result;
		}
		/// <summary>
		/// BaseOutputPin.DecideAllocator ignores this E_NOTIMPL and goes on with whatever the
		/// properties object already holds.
		/// </summary>
		public virtual int					GetAllocatorRequirements(
			AllocatorProperties	pProps )
		{
			return ( int )HRESULT.E_NOTIMPL;
		}
		/// <summary>
		/// Adopts the allocator that the output pin decided on. The old allocator is released and
		/// the new one AddRef'd only when the pointers differ, so announcing the same allocator
		/// twice still leaves one reference. bReadOnly is stored even when the pointer is
		/// unchanged.
		/// </summary>
		public virtual int					NotifyAllocator(
			IntPtr			pAllocator,
			bool					bReadOnly )
		{
			int						result;
			
			if( pAllocator == IntPtr.Zero )
			{
				result					= ( int )HRESULT.E_POINTER;
			}
			else
			{
				lock( SyncRoot )
				{
					if( AllocatorPtr != pAllocator )
					{
						if( AllocatorPtr != IntPtr.Zero )
						{
							Marshal.Release(
								AllocatorPtr );
						}
						
						AllocatorPtr	= pAllocator;
						
						if( AllocatorPtr != IntPtr.Zero )
						{
							Marshal.AddRef(
								AllocatorPtr );
						}
					}
					
					IsReadOnly			= bReadOnly;
					
					result				= ( int )HRESULT.NOERROR;
				}
			}
			
			return result;
		}
		/// <summary>
		/// Wraps the raw sample pointer and hands it to OnReceive, which derived pins override to
		/// add their own processing.
		/// </summary>
		public virtual int					Receive(
			IntPtr			pSample )
		{
			IMediaSampleImpl			sample
				= new IMediaSampleImpl(
					pSample );
			
			return	OnReceive(
				ref sample );
		}
		/// <summary>
		/// Returns S_OK if there are no connected output pins, or if any downstream IMemInputPin
		/// answers anything other than S_FALSE, failure codes included. Returns S_FALSE when at
		/// least one output is connected and none of them reported possible blocking. For example,
		/// two connected outputs whose peers both return S_FALSE give S_FALSE.
		/// </summary>
		public virtual int					ReceiveCanBlock()
		{
			int						nInputs = 0;
			
			foreach( BasePin output in Filter.Pins )
			{
				if( output.Direction == PIN_DIRECTION.Output )
				{
					IntPtr					pConnected;
					int						hr
						= ( int )output.ConnectedTo(
							out pConnected );
					
					if( hr >= 0 )
					{
						Guid					guid
							= typeof( IMemInputPin ).GUID;
						
						// The count rises before QueryInterface, so a connected peer without
						// IMemInputPin still turns the final answer into S_FALSE rather than S_OK.
						nInputs				++;
						
						hr	= ( int )Marshal.QueryInterface(
							pConnected,
							ref guid,
							out IntPtr pPin );
						
						if( hr >= 0 )
						{
							IMemInputPinImpl			pin
								= new IMemInputPinImpl(
									pPin );
							
							Marshal.Release( pPin );
							
							Marshal.Release( pConnected );
							
							if( pPin != IntPtr.Zero )
							{
								hr	= pin.ReceiveCanBlock();
								
								if( hr
									!=
									( int )HRESULT.S_FALSE )
								{
									return ( int )HRESULT.S_OK;
								}
							}
							else
							{
								return ( int )HRESULT.S_OK;
							}
						}
						else
						{
							Marshal.Release( pConnected );
						}
					}
				}
			}
			
			return ( int )( nInputs == 0 ?
								HRESULT.S_OK :
								HRESULT.S_FALSE );
		}
		/// <summary>
		/// Samples are taken from the start of the array forwards. With 3 samples the order is index
		/// 0, 1, 2. The first result other than S_OK stops the loop, and nSamplesProcessed counts
		/// only the ones taken.
		/// </summary>
		public virtual int					ReceiveMultiple(
			IntPtr			pSamples,
			int						nSamples,
			out int					nSamplesProcessed )
		{
			nSamplesProcessed			= 0;
			
			int						result;
			
			if( pSamples == IntPtr.Zero )
			{
				result					= ( int )HRESULT.E_POINTER;
			}
			else
			{
				result					= ( int )HRESULT.S_OK;
				
				// A zero or negative nSamples skips the loop and returns S_OK with nothing
				// processed.
				while( nSamplesProcessed < nSamples )
				{
					// The array holds pointers packed end to end, so sample k is read at byte
					// offset k * IntPtr.Size. On a 64-bit process, sample 2 is at offset 16.
					IntPtr					pSample
						= Marshal.ReadIntPtr(
							pSamples,
							nSamplesProcessed * IntPtr.Size );
					
					result				= Receive(
						pSample );
					
					if( result
						!=
						( int )HRESULT.S_OK )
					{
						break;
					}
					
					nSamplesProcessed	++;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Only sets the flag under the lock. Debug builds assert on a second BeginFlush that has
		/// no EndFlush in between.
		/// </summary>
		public override int				BeginFlush()
		{
			lock( SyncRoot )
			{
				Debug.Assert( !IsFlushing );
				
				IsFlushing				= true;
			}
			
			return ( int )HRESULT.S_OK;
		}
		/// <summary>
		/// If Decommit fails, the allocator reference and the Seeking wrapper are both kept and the
		/// failure is returned. Otherwise, the reference taken by the Seeking getter is also
		/// released, so the next connection builds a fresh wrapper.
		/// </summary>
		public override int				BreakConnect()
		{
			int						result
										= ( int )HRESULT.NOERROR;
			
			if( AllocatorPtr != IntPtr.Zero )
			{
				result				= Allocator.Decommit();
				
				if( result >= 0 )
				{
					Marshal.Release(
						AllocatorPtr );
					
					AllocatorPtr		= IntPtr.Zero;
				}
			}
			
			if( result >= 0 &&
				_Seeking != null )
			{
				_Seeking.Release();
				_Seeking				= null;
			}
			
			return result;
		}
		/// <summary>
		/// The checks run in a fixed order: stopped, then flushing, then runtime error. A pin that
		/// is both stopped and flushing therefore gets VFW_E_WRONG_STATE. OnReceive returns any
		/// non-S_OK value unchanged, so a flushing pin drops samples by returning S_FALSE.
		/// </summary>
		public virtual int				CheckStreaming()
		{
			Debug.Assert( IsConnected );
			
			int						result;
			
			if( IsStopped )
			{
				result				= ( int )HRESULT.VFW_E_WRONG_STATE;
			}
			else if( IsFlushing )
			{
				result				= ( int )HRESULT.S_FALSE;
			}
			else
			{
				result				= ( int )( RunTimeError ?
												HRESULT.VFW_E_RUNTIME_ERROR :
												HRESULT.S_OK );
			}
			
			return result;
		}
		/// <summary>
		/// Also clears RunTimeError, so an error set by a rejected media type in OnReceive ends
		/// with the flush.
		/// </summary>
		public override int				EndFlush()
		{
			lock( SyncRoot )
			{
				Debug.Assert( IsFlushing );
				
				IsFlushing				= false;
				RunTimeError			= false;
			}
			
			return ( int )HRESULT.S_OK;
		}
		/// <summary>
		/// RunTimeError is cleared even when there is no allocator. IsFlushing is reset only when
		/// an allocator exists to decommit.
		/// </summary>
		public override int				Inactive()
		{
			RunTimeError				= false;
			
			int						result;
			
			if( AllocatorPtr == IntPtr.Zero )
			{
				result				= ( int )HRESULT.VFW_E_NO_ALLOCATOR;
			}
			else
			{
				IsFlushing				= false;
				
				result				= Allocator.Decommit();
			}
			
			return result;
		}
		/// <summary>
		/// Only checks pSelf for zero. The quality message itself is not acted on here.
		/// </summary>
		public override int				Notify(
			IntPtr			pSelf,
			Quality			q )
		{
			return ( int )( pSelf == IntPtr.Zero ?
								HRESULT.E_POINTER :
								HRESULT.NOERROR );
		}
		/// <summary>
		/// Goes on only when CheckStreaming returns S_OK. A sample without IMediaSample2 has its
		/// properties built from the plain IMediaSample getters. Otherwise, GetProperties copies
		/// them through a temporary CoTaskMem buffer. On either path, a TypeChanged flag sends the
		/// embedded media type through CheckMediaType. If that check rejects it, the pin sets
		/// RunTimeError, signals end of stream, raises ERRORABORT and returns
		/// VFW_E_INVALID_MEDIA_TYPE.
		/// </summary>
		public virtual int				OnReceive(
			ref IMediaSampleImpl		sample )
		{
			int						result		= CheckStreaming();
			
			if( result == ( int )HRESULT.S_OK )
			{
				Guid					guid
					= typeof( IMediaSample2 ).GUID;
				IntPtr 					pSample2;
				HRESULT					hr
					= sample.QueryInterface(
						ref guid,
						out pSample2 );
				
				// Any result other than S_OK from QueryInterface is treated as the sample lacking
				// IMediaSample2.
				if( hr != HRESULT.S_OK )
				{
					// Setting cbData to the record's own size marks it as filled, which satisfies
					// the assert in SampleProps.
					_SampleProps.cbData
						= Marshal.SizeOf(
							_SampleProps );
					
					_SampleProps.dwTypeSpecificFlags
						= AMVideoFlag.InterleavedFrame;
					
					_SampleProps.dwStreamId
						= 0;
					
					_SampleProps.dwSampleFlags
						= AMSamplePropertyFlags.Media;
					
					if( sample.IsDiscontinuity() ==
						( int )HRESULT.S_OK )
					{
						_SampleProps.dwSampleFlags
							|= AMSamplePropertyFlags.DataDiscontinuity;
					}
					
					if( sample.IsPreroll() ==
						( int )HRESULT.S_OK )
					{
						_SampleProps.dwSampleFlags
							|= AMSamplePropertyFlags.PreRoll;
					}
					
					if( sample.IsSyncPoint() ==
						( int )HRESULT.S_OK )
					{
						_SampleProps.dwSampleFlags
							|= AMSamplePropertyFlags.SplicePoint;
					}
					
					// Any non-negative GetTime result sets both TimeValid and StopValid together.
					if( sample.GetTime(
						out _SampleProps.tStart,
						out _SampleProps.tStop ) >= 0 )
					{
						_SampleProps.dwSampleFlags
							|= AMSamplePropertyFlags.TimeValid |
								AMSamplePropertyFlags.StopValid;
					}
					
					if( sample.GetMediaType(
						out AMMediaType mediaType ) == ( int )HRESULT.S_OK )
					{
						// pMediaType in the built properties gets fresh memory, and the media
						// type is copied into it.
						_SampleProps.pMediaType
							= Marshal.AllocCoTaskMem(
								Marshal.SizeOf( mediaType ) );
						
						Marshal.StructureToPtr(
							mediaType,
							_SampleProps.pMediaType,
							false );
						
						_SampleProps.dwSampleFlags
							|= AMSamplePropertyFlags.TypeChanged;
					}
					
					sample.GetPointer(
						out _SampleProps.pbBuffer );
					
					_SampleProps.lActual
						= sample.GetActualDataLength();
					
					_SampleProps.cbBuffer
						= sample.GetSize();
				}
				else
				{
					using( IMediaSample2Impl sample2 = new IMediaSample2Impl( pSample2, true ) )
					{
						// The buffer is sized to the record and is freed in the finally block even
						// if GetProperties or the copy throws.
						IntPtr ptrSample2Properties = Marshal.AllocCoTaskMem( Marshal.SizeOf( typeof( AMSample2Properties ) ) );
						try
						{
							result
								= sample2.GetProperties(
									Marshal.SizeOf( typeof( AMSample2Properties ) ),
									ptrSample2Properties );
							
							// The record is copied out before result is checked. The
							// negative-result return after the using block stops before any media
							// type is examined.
							_SampleProps = ( AMSample2Properties )Marshal.PtrToStructure( ptrSample2Properties, typeof( AMSample2Properties ) );
						}
						finally
						{
							Marshal.FreeCoTaskMem( ptrSample2Properties );
						}
					}
					
					if( result < 0 )
					{
						return result;
					}
				}
				
				// With no type change, result is reset to NOERROR, so a non-NOERROR success code
				// from GetProperties does not reach the caller.
				if( ( _SampleProps.dwSampleFlags & AMSamplePropertyFlags.TypeChanged ) == 0 )
				{
					result     = ( int )HRESULT.NOERROR;
				}
				else
				{
					result = CheckMediaType(
								( AMMediaType )Marshal.PtrToStructure( _SampleProps.pMediaType, typeof( AMMediaType ) ) );
					if( result != ( int )HRESULT.NOERROR )
					{
						RunTimeError		= true;
						
						EndOfStream();
						
						Filter.NotifyEvent(
							EventCode.ERRORABORT,
							( IntPtr )( int )HRESULT.VFW_E_TYPE_NOT_ACCEPTED,
							IntPtr.Zero );
						
						result		= ( int )HRESULT.VFW_E_INVALID_MEDIA_TYPE;
					}
				}
			}
			
			return result;
		}
		/// <summary>
		/// When a quality sink pointer is set, the message goes to it with the filter's IUnknown as
		/// the sender. Otherwise, VFW_E_NOT_FOUND is returned.
		/// </summary>
		public virtual int				PassNotify(
			Quality			q )
		{
			if( QualitySinkPtr != IntPtr.Zero )
			{
				return QualitySync.Notify(
					Marshal.GetIUnknownForObject(
						Filter ),
					q );
			}
			else
			{
				try
				{
					int						result
												= ( int )HRESULT.VFW_E_NOT_FOUND;
					
					if( ConnectedPin != IntPtr.Zero )
					{
					}
					
					return result;
				}
				finally
				{
					GC.Collect();
				}
			}
		}
	};
}
