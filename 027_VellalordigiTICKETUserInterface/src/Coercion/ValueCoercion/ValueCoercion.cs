/*
 * Links a source value to a target value, so that source changes are written to the target,
 * optionally through an IValueConverter; in TwoWay mode, target changes are written back.
 * Properties are set first, then Connect seals the configuration and starts listening to both
 * values' owners. The link goes live only once both owners are non-null. If an owner is lost, the
 * link drops back to Connecting until the owner returns, while Disconnect or disposal removes the
 * handlers. A reentrancy flag stops the two directions from echoing each other.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Data;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
using Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion
{
	/// <summary>
	/// Coerces two-way databinding between <see cref="ICoercibleValue{T}.Value"/>s on <see cref="ICoercibleValue{T}.AssociatedObject"/>s
	/// </summary>
	/// <typeparam name="TSource"><see cref="Type"/> of the <see cref="AssociatedObject"/> on <see cref="Source"/></typeparam>
	/// <typeparam name="TTarget"><see cref="Type"/> of the <see cref="AssociatedObject"/> on <see cref="Target"/></typeparam>
	internal sealed class ValueCoercion<TSource, TTarget> : Disposable, IValueCoercion<TSource, TTarget>
		where TSource : IExtensibleObject<TSource>
		where TTarget : IExtensibleObject<TTarget>
	{
		internal const ValueCoercionMode DEFAULT_MODE = ValueCoercionMode.OneWay;

		private ConnectionState _ConnectionState;
		private IValueConverter _Converter;
		private object _ConverterParameter;
		/// <summary>
		/// Set while a value is pushed in either direction, so the change event raised by that
		/// write on the other side is ignored instead of being written back.
		/// </summary>
		private bool _InValueChanged;
		private ValueCoercionMode _Mode;
		/// <summary>
		/// Source and target are each held as a readable and a writable view; the two extra views
		/// are filled in by OnConnect, and only in TwoWay mode.
		/// </summary>
		private IReadableCoercibleValue<TSource> _ReadOnlySource;
		private IReadableCoercibleValue<TTarget> _ReadOnlyTarget;
		private IWritableCoercibleValue<TSource> _WriteOnlySource;
		private IWritableCoercibleValue<TTarget> _WriteOnlyTarget;

		public ICoercibleValue<TSource> Source
		{
			get { return _ReadOnlySource; }
			set
			{
				EnsureNotSealed();

				if(value == null)
					throw new ArgumentNullException("value");

				// The cast throws InvalidCastException for a source that is not readable; the
				// Source getter returns this same reference.
				_ReadOnlySource = (IReadableCoercibleValue<TSource>)value;
			}
		}

		public IValueConverter Converter
		{
			get { return _Converter; }
			set
			{
				EnsureNotSealed();
				_Converter = value;
			}
		}

		public object ConverterParameter
		{
			get { return _ConverterParameter; }
			set
			{
				EnsureNotSealed();
				_ConverterParameter = value;
			}
		}

		public bool IsSealed { get; private set; }

		public ValueCoercionMode Mode
		{
			get { return _Mode; }
			set
			{
				EnsureNotSealed();
				_Mode = value;
			}
		}

		public ICoercibleValue<TTarget> Target
		{
			get { return _WriteOnlyTarget; }
			set
			{
				EnsureNotSealed();

				if(value == null)
					throw new ArgumentNullException("value");

				// The target must be writable; its readable view is cast only when connecting in
				// TwoWay mode.
				_WriteOnlyTarget = (IWritableCoercibleValue<TTarget>)value;
			}
		}

		void IValueCoercion<TTarget>.Connect()
		{
			EnsureNotDisposed();
			// Sealing happens before the null checks, so even a failed Connect locks the
			// configuration.
			IsSealed = true;

			if(_ReadOnlySource == null)
				throw new InvalidOperationException("Source is null");

			if(_WriteOnlyTarget == null)
				throw new InvalidOperationException("Target is null");

			// Only a fresh or disconnected coercion may connect. Owner-changed handlers are hooked
			// before any owner may exist, so a later owner assignment can complete the connection.
			EnsureConnectionState("Connect", ConnectionState.None,ConnectionState.Disconnected);

			_ReadOnlySource.AssociatedObjectChanged += OnSourceOwnerChanged;
			_WriteOnlyTarget.AssociatedObjectChanged += OnTargetOwnerChanged;

			_ConnectionState=ConnectionState.Connecting;
			// Connects at once if both owners are already set; otherwise it waits for
			// owner-changed events.
			OnConnecting();
		}

		void IValueCoercion<TTarget>.Disconnect()
		{
			EnsureNotDisposed();
			EnsureConnectionState("Disconnect",ConnectionState.Connected);
			OnForceDisconnect();
		}

		#region Disposable

		protected override void Dispose(bool disposing)
		{
			// Ensures handlers are removed even when the coercion is disposed while connected or
			// still connecting.
			if(_ConnectionState != ConnectionState.Disconnected)
				OnForceDisconnect();

			base.Dispose(disposing);
		}

		#endregion

		private object Convert(object value)
		{
			if(Converter != null)
				return Converter.Convert(value,Target.Type,ConverterParameter,CultureInfo.CurrentCulture);

			return value;
		}

		private object ConvertBack(object value)
		{
			if(Converter != null)
				return Converter.ConvertBack(value,Source.Type,ConverterParameter,CultureInfo.CurrentCulture);

			return value;
		}

		private void EnsureConnectionState(string method,params ConnectionState[] validConnectionStates)
		{
			// An empty list skips the check. After it, every defined state is moved to Connecting,
			// so callers that need another state set it afterwards; an undefined enum value
			// throws.
			if(validConnectionStates!=null && validConnectionStates.Length>0 && !validConnectionStates.Contains(_ConnectionState))
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture,"Invalid ConnectionState '{0}' in '{1}'",_ConnectionState,method));

			switch(_ConnectionState)
			{
				case ConnectionState.None:
				case ConnectionState.Connecting:
				case ConnectionState.Connected:
				case ConnectionState.Disconnected:
					_ConnectionState = ConnectionState.Connecting;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void EnsureNotSealed()
		{
			EnsureNotDisposed();

			if(IsSealed)
				throw new InvalidOperationException(
					string.Format(CultureInfo.InvariantCulture,"{0} is sealed",GetType().FriendlyName()));
		}

		private void OnConnect()
		{
			EnsureConnectionState("OnConnect",ConnectionState.Connecting);
			_ConnectionState = ConnectionState.Connected;
			_ReadOnlySource.ValueChanged += OnValueChanged;
			// The current source value is pushed once on connect; a null source value is not
			// pushed.
			object value = _ReadOnlySource.Value;

			if(value!=null)
				OnSourceValueChanged(value);

			switch(_Mode)
			{
				case ValueCoercionMode.OneWay:
				case ValueCoercionMode.OneTime:
					break;
				// In TwoWay mode, a null source lets the target's current value seed the source
				// instead: for a null source and a target value of 5, the source receives
				// ConvertBack(5).
				case ValueCoercionMode.TwoWay:
					_ReadOnlyTarget = (IReadableCoercibleValue<TTarget>)Target;
					_WriteOnlySource = (IWritableCoercibleValue<TSource>)Source;
					_ReadOnlyTarget.ValueChanged += OnTargetValueChanged;

					if(value == null)
					{
						value = _ReadOnlyTarget.Value;

						if(value != null)
							OnTargetValueChanged(value);
					}

					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void OnConnecting()
		{
			// Called from Connect and whenever an owner becomes non-null; it connects only when
			// both owners are present and the state is still Connecting.
			if(Source.AssociatedObject != null && Target.AssociatedObject != null && _ConnectionState == ConnectionState.Connecting)
				OnConnect();
		}

		private void OnDisconnect()
		{
			// Owner-change handlers are left to the caller: OnForceDisconnect removes them, while
			// OnInterruptConnection keeps them.
			_ReadOnlySource.ValueChanged -= OnValueChanged;

			switch(_Mode)
			{
				case ValueCoercionMode.OneWay:
				case ValueCoercionMode.OneTime:
					break;
				case ValueCoercionMode.TwoWay:
					// The readable target view stays null if OnConnect never ran in TwoWay mode.
					if(_ReadOnlyTarget != null)
						_ReadOnlyTarget.ValueChanged -= OnTargetValueChanged;

					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void OnForceDisconnect()
		{
			// Handlers can only exist if both ends were set. The state becomes Disconnected either
			// way, which lets Connect run again.
			if(_ReadOnlySource!=null && _WriteOnlyTarget!=null)
			{
				_ReadOnlySource.AssociatedObjectChanged -= OnSourceOwnerChanged;
				_WriteOnlyTarget.AssociatedObjectChanged -= OnTargetOwnerChanged;
				OnDisconnect();
			}

			_ConnectionState = ConnectionState.Disconnected;
		}

		private void OnInterruptConnection()
		{
			// An owner became null while connected: value handlers are removed but the state
			// returns to Connecting, so the owner handlers reconnect once it comes back.
			EnsureConnectionState("OnInterruptConnection",ConnectionState.Connected);
			OnDisconnect();
			_ConnectionState = ConnectionState.Connecting;
		}

		private void OnSourceOwnerChanged(object sender,ValueChangedEventArgs<TSource> e)
		{
			// Owner events reach here only while the handlers are attached, between Connect and
			// disconnection.
			switch(_ConnectionState)
			{
				case ConnectionState.Connecting:
					if(e.Value!=null)
						OnConnecting();
					break;
				case ConnectionState.Connected:
					if(e.Value==null)
						OnInterruptConnection();
					break;
				case ConnectionState.None:
				case ConnectionState.Disconnected:
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,"Invalid ConnectionState '{0}'",_ConnectionState));
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void OnSourceValueChanged(object value)
		{
			if(!_InValueChanged)
			{
				_InValueChanged = true;

				try
				{
					SetTargetValue(value);
				}
				finally
				{
					_InValueChanged = false;

					// OneTime coercions dispose themselves after the first transfer, even when
					// writing the target threw.
					if(Mode == ValueCoercionMode.OneTime)
						Dispose();
				}
			}
		}

		private void OnTargetOwnerChanged(object sender,ValueChangedEventArgs<TTarget> e)
		{
			switch(_ConnectionState)
			{
				case ConnectionState.Connecting:
					if(e.Value!=null)
						OnConnecting();
					break;
				case ConnectionState.Connected:
					if(e.Value==null)
						OnInterruptConnection();
					break;
				case ConnectionState.None:
				case ConnectionState.Disconnected:
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,"Invalid ConnectionState '{0}'",_ConnectionState));
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void OnTargetValueChanged(object sender,ValueChangedEventArgs e)
		{
			OnTargetValueChanged(e.Value);
		}

		private void OnTargetValueChanged(object value)
		{
			if(!_InValueChanged)
			{
				_InValueChanged=true;

				try
				{
					SetSourceValue(value);
				}
				finally
				{
					_InValueChanged=false;
				}
			}
		}

		private void OnValueChanged(object sender,ValueChangedEventArgs e)
		{
			OnSourceValueChanged(e.Value);
		}

		private void SetSourceValue(object value)
		{
			// _WriteOnlySource is set only in TwoWay mode, which is also the only mode that
			// subscribes to target changes.
			_WriteOnlySource.Value = ConvertBack(value);
		}

		private void SetTargetValue(object value)
		{
			_WriteOnlyTarget.Value = Convert(value);
		}

		private enum ConnectionState
		{
			None,
			Connecting,
			Connected,
			Disconnected
		}
	}
}
