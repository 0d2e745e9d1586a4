/*
 * Maps a boolean onto one of two fixed strings and writes that string into an input's Value. The
 * input is held through a WeakValue wrapper that is set once in the constructor.
 */
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules
{
  public class TrueFalseInputValueSetter
  {
    #region Fields
    private string _FalseValue;

    private string _TrueValue;

    private WeakValue<IInputInfo> _WeakInput;
    #endregion Fields

    #region Constructors
    public TrueFalseInputValueSetter(IInputInfo input, string trueValue, string falseValue)
    {
      _TrueValue = trueValue;
      _FalseValue = falseValue;
      _WeakInput = new WeakValue<IInputInfo>(input);
    }
    #endregion Constructors

    #region Methods
    #region Public Methods
    public void SetValue(bool value)
    {
      // For example, SetValue(true) stores trueValue. Either string is stored exactly as it was
      // passed in, null included.
      _WeakInput.Value.Value = value ? _TrueValue : _FalseValue;
    }
    #endregion Public Methods
    #endregion Methods
  }
}
