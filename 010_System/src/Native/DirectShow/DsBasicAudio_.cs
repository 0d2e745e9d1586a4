/*
 * Caches the balance and volume of an audio interface reached through the wrapped graph builder.
 * Reads go to the device only until one succeeds, and writes happen only when the value differs or
 * is not yet known. Mute is held locally: muting writes -10000 to the device but keeps the chosen
 * level in _Volume, and unmuting writes it back. The Try helpers report E_INVALIDARG when no
 * interface is allocated and otherwise pass on the call's HRESULT.
 */
namespace System.Native.DirectShow
{
  using System.Runtime.InteropServices;
  using System.Threading;

  /// <summary>
  /// Provides a strongly-typed wrapper for the <see cref="T:IBasicAudio_"/> interface.
  /// </summary>
  [ComVisible(false)]
  public class DsBasicAudio_ : DsWrapperBase_<IBasicAudio_>
  {
    private EventHandler _BalanceChanged;

    /// <summary>
    /// Raised when the value of the <see cref="Balance"/> property has changed.
    /// </summary>
    /// <seealso cref="OnBalanceChanged"/>
    public event System.EventHandler BalanceChanged
    {
      add
      {
        // Lock-free subscribe: the loop repeats when another thread swapped the delegate between
        // the read and the CompareExchange, so no concurrent add or remove is lost.
        EventHandler h = this._BalanceChanged;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this._BalanceChanged, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this._BalanceChanged;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this._BalanceChanged, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private EventHandler _VolumeChanged;

    /// <summary>
    /// Raised when the value of the <see cref="Volume"/> property has changed.
    /// </summary>
    /// <seealso cref="OnVolumeChanged"/>
    public event System.EventHandler VolumeChanged
    {
      add
      {
        EventHandler h = this._VolumeChanged;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this._VolumeChanged, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this._VolumeChanged;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this._VolumeChanged, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private int _Balance = 0;
    private bool _BalanceKnown = false;
    private bool _Mute = false;
    private int _Volume = 0;
    private bool _VolumeKnown = false;

    /// <summary>
    /// Gets or sets the position between the left and right speaker volumes.
    /// </summary>
    public int Balance
    {
      get
      {
        int result;

        // Once a read has succeeded, the cached value is returned. A failed read returns 0 without
        // caching, so the next get tries the device again.
        if (_BalanceKnown)
          result = _Balance;
        else
        {
          HRESULT hResult;
          int balance;
          if (TryGetBalance(out balance, out hResult))
          {
            _BalanceKnown = true;
            result = _Balance = balance;
          }
          else
            result = 0;
        }

        return result;
      }
      set
      {
        if (!_BalanceKnown || _Balance != value)
        {
          HRESULT hResult;
          // The known flag follows the write's success. The value is stored and the event raised
          // even on failure, and a later set of the same value retries because the flag is then
          // false.
          _BalanceKnown = TrySetBalance(value, out hResult);
          _Balance = value;
          OnBalanceChanged();
        }
      }
    }

    /// <summary>
    /// Indicates whether this instance is muted.
    /// </summary>
    public bool Mute
    {
      get { return _Mute; }
      // Only a real change reaches OnMuteChanged, so repeated sets do not rewrite the device
      // volume.
      set { if (_Mute != value) { _Mute = value; OnMuteChanged(value); } }
    }

    /// <summary>
    /// Gets or sets the current volume of all combined audio.
    /// </summary>
    public int Volume
    {
      get
      {
        int output;

        // While muted, this returns the level to restore on unmute, not the device's current
        // -10000.
        if (_VolumeKnown || _Mute)
          output = _Volume;
        else
        {
          HRESULT hResult;

          int result;
          if (TryGetVolume(out result, out hResult))
          {
            _VolumeKnown = true;
            output = _Volume = result;
          }
          else
            output = 0;
        }

        return output;
      }
      set
      {
        if (!_VolumeKnown || _Volume != value)
        {
          // While muted, the device is not written. The new level is only stored and is applied by
          // OnMuteChanged on unmute, and _VolumeKnown keeps its old value.
          if (!_Mute)
          {
            HRESULT hResult;
            _VolumeKnown = TrySetVolume(value, out hResult);
          }

          _Volume = value;
          OnVolumeChanged();
        }
      }
    }

    /// <summary>
    /// Called when the value of the <see cref="Balance"/> property has changed.
    /// </summary>
    /// <seealso cref="BalanceChanged"/>
    protected virtual void OnBalanceChanged()
    {
      var eventHandler = _BalanceChanged;
      if (eventHandler != null)
        eventHandler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Before muting an unread volume, this reads it so unmute can restore it. For example, if the
    /// device is at -500: mute reads -500, writes -10000, and unmute writes -500 back. _VolumeKnown
    /// afterwards reflects only whether the last write succeeded.
    /// </summary>
    private void OnMuteChanged(bool value)
    {
      HRESULT hResult;
      int current;
      if (value && !_VolumeKnown && TryGetVolume(out current, out hResult))
        _Volume = current;
      _VolumeKnown = value ? TrySetVolume(-10000, out hResult) : TrySetVolume(_Volume, out hResult);
    }

    /// <summary>
    /// Called when the value of the <see cref="Volume"/> property has changed.
    /// </summary>
    /// <seealso cref="VolumeChanged"/>
    protected virtual void OnVolumeChanged()
    {
      var eventHandler = _VolumeChanged;
      if (eventHandler != null)
        eventHandler(this, EventArgs.Empty);
    }

    private bool TryGetBalance(out int result, out HRESULT hResult)
    {
      result = 0;
      hResult = HRESULT.E_INVALIDARG;

      // When Value is null, the && short-circuits, leaving result 0 and hResult E_INVALIDARG.
      // Otherwise hResult carries the device call's own code.
      return Value != null && (hResult = (HRESULT)Value.get_Balance(out result)).Succeeded;
    }

    private bool TryGetVolume(out int result, out HRESULT hResult)
    {
      result = 0;
      hResult = HRESULT.E_INVALIDARG;

      return Value != null && (hResult = (HRESULT)Value.get_Volume(out result)).Succeeded;
    }

    private bool TrySetBalance(int value, out HRESULT hResult)
    {
      hResult = HRESULT.E_INVALIDARG;

      return Value != null && (hResult = (HRESULT)Value.put_Balance(value)).Succeeded;
    }

    private bool TrySetVolume(int value, out HRESULT hResult)
    {
      hResult = HRESULT.E_INVALIDARG;

      return Value != null && (hResult = (HRESULT)Value.put_Volume(value)).Succeeded;
    }
  }
}
