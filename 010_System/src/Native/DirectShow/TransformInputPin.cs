/*
 * Implements the input pin of a transform filter by pairing each base-pin step with the matching
 * TransformFilter call. Connection checks, media types, flushing, end of stream, new segments and
 * received samples all reach the filter this way. Sample handling and end of stream are serialized
 * under the filter's ReceiveLock, while flush changes take the filter's SyncRoot. Streaming is
 * refused until the filter's output pin is connected.
 */
namespace System.Native.DirectShow
{
	using System.Diagnostics;
	using System.Security.Permissions;
	using System.Runtime.InteropServices;
	
	[ ClassInterface( ClassInterfaceType.None )]
	[ ComVisible( false ) ]
	[ SecurityPermissionAttribute( SecurityAction.InheritanceDemand, UnmanagedCode = true ) ]
	[ SecurityPermissionAttribute( SecurityAction.Demand, UnmanagedCode = true ) ]
	public class TransformInputPin : BaseInputPin
	{
		protected new TransformFilter	Filter
		{
			get
			{
				return ( TransformFilter )base.Filter;
			}
		}
		
		public			TransformInputPin(
			string					name,
			TransformFilter			filter )
		:
			base( name, filter )
		{
		}
		
		/// <summary>
		/// The pin's flushing flag is set before the filter is told. EndFlush reverses that order.
		/// Both return VFW_E_NOT_CONNECTED unless this pin and the output pin are connected.
		/// </summary>
		public override int				BeginFlush()
		{
			lock( Filter.SyncRoot )
			{
				TransformOutputPin				output
					= Filter.Output;
				
				Debug.Assert( output != null );
				
				if( IsConnected &&
					output.IsConnected )
				{
					int						hr
						= base.BeginFlush();
					
					if( hr >= 0 )
					{
						hr	= Filter.BeginFlush();
					}
					
					return hr;
				}
				else
				{
					return ( int )HRESULT.VFW_E_NOT_CONNECTED;
				}
			}
		}
		/// <summary>
		/// The filter drops its input-side state first, then the base decommits and releases the
		/// allocator.
		/// </summary>
		public override int				BreakConnect()
		{
			Debug.Assert( IsStopped );
			
			Filter.BreakConnect(
				PIN_DIRECTION.Input );
			
			return base.BreakConnect();
		}
		public override int				CheckConnect(
			ref IPinImpl		pin )
		{
			int						hr
				= Filter.CheckConnect(
					PIN_DIRECTION.Input,
					ref pin );
			
			if( hr < 0 )
			{
				return hr;
			}
			
			return base.CheckConnect(
				ref pin );
		}
		/// <summary>
		/// When the output pin is unconnected, only the input type is checked. The transform check
		/// waits until the output connects.
		/// </summary>
		public override int				CheckMediaType(
			AMMediaType			mt )
		{
			int						hr
				= Filter.CheckInputType(
					mt );
			
			if( hr
				==
				( int )HRESULT.S_OK )
			{
				/* if the output pin is still connected, then we have
					still to check the transform. If the output pin is
					not connected, then we have to wait that it connects
					and to check then*/
				
				TransformOutputPin				output
					= Filter.Output;
				
				if( output != null &&
					output.IsConnected )
				{
					hr	= Filter.CheckTransform(
						mt,
						output.CurrentMediaType );
				}
			}
			
			return hr;
		}
		/// <summary>
		/// Replaces the base order: an unconnected output comes first, and flushing is tested
		/// before stopped, so a stopped and flushing pin gets S_FALSE. RunTimeError is not
		/// consulted here.
		/// </summary>
		public override int				CheckStreaming()
		{
			TransformOutputPin				output
				= Filter.Output;
			
			Debug.Assert( output != null );
			
			int						result;
			
			if( output.IsConnected )
			{
				Debug.Assert( IsConnected );
				
				if( IsFlushing )
				{
					result			= ( int )HRESULT.S_FALSE;
				}
				else
				{
					result			= ( int )( IsStopped ?
												HRESULT.VFW_E_WRONG_STATE :
												HRESULT.S_OK );
				}
			}
			else
			{
				result				= ( int )HRESULT.VFW_E_NOT_CONNECTED;
			}
			
			return result;
		}
		public override int				CompleteConnect(
			ref IPinImpl	pReceivePin )
		{
			int						hr
				= Filter.CompleteConnect(
					PIN_DIRECTION.Input,
					ref pReceivePin );
			
			if( hr < 0 )
			{
				return hr;
			}
			
			return base.CompleteConnect(
				ref pReceivePin);
		}
		public override int				EndFlush()
		{
			lock( Filter.SyncRoot )
			{
				TransformOutputPin				output
					= Filter.Output;
				
				Debug.Assert( output != null );
				
				if( !IsConnected ||
					!output.IsConnected )
				{
					return ( int )HRESULT.VFW_E_NOT_CONNECTED;
				}
				else
				{
					int						hr
						= Filter.EndFlush();
					
					if( hr >= 0 )
					{
						hr	= base.EndFlush();
					}
					
					return hr;
				}
			}
		}
		/// <summary>
		/// Holding ReceiveLock keeps end of stream from interleaving with a sample that OnReceive
		/// is still processing.
		/// </summary>
		public override int				EndOfStream()
		{
			lock( Filter.ReceiveLock )
			{
				int						hr
					= CheckStreaming();
				
				if( hr
					==
					( int )HRESULT.S_OK )
				{
					hr	= Filter.EndOfStream();
				}
				
				return hr;
			}
		}
		/// <summary>
		/// The base result is discarded, and only the filter's result is returned.
		/// </summary>
		public override int				NewSegment(
			long		tStart,
			long				tStop,
			double				dRate )
		{
			base.NewSegment(
				tStart,
				tStop,
				dRate );
			
			/* notify the filter (and not a particular output pin, because
			here we don't know to which pin we should notify) */
			
			return Filter.NewSegment(
				tStart,
				tStop,
				dRate );
		}
		/// <summary>
		/// The base checks streaming and any media type change, and the filter processes the sample
		/// only after an S_OK. Both steps run under ReceiveLock.
		/// </summary>
		public override int				OnReceive(
			ref IMediaSampleImpl sample )
		{
			lock( Filter.ReceiveLock )
			{
				int				hr
					= base.OnReceive(
						ref sample );
				
				if( hr
					==
					( int )HRESULT.S_OK )
				{
					hr	= Filter.OnReceive(
						ref sample );
				}
				
				return hr;
			}
		}
		/// <summary>
		/// The filter is told about the type only after the base pin accepts it.
		/// </summary>
		public override int				SetMediaType(
			AMMediaType			mt )
		{
			int						hr
				= base.SetMediaType(
					mt );
			
			if( hr >= 0 )
			{
				Debug.Assert(
					Filter.CheckInputType(
						mt ) >= 0 );
				
				hr		= Filter.SetMediaType(
					PIN_DIRECTION.Input,
					mt );
			}
			
			return hr;
		}
	};
}
