/*
 * Groups the three inputs that describe a vehicle tag into one InputInfo: the tag number, the
 * issuing state and a month/year expiration. The base class sees them through AllInputs, and a
 * Vehicle's tag fields can be copied into them in one call. The short constructor builds each part
 * from the element names below; the long one takes parts from the caller and rejects any null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos {                                                                    
  public class VehicleTagInputCollection : InputInfo {
    /// <summary>
    /// Element names the short constructor binds the month, number, state and year inputs to.
    /// </summary>
    public const string TAG_MONTH_INPUT_NAME = "ddlTagMonth";
    public const string TAG_NUMBER_INPUT_NAME = "txtTagNumber";
    public const string TAG_STATE_INPUT_NAME = "ddlTagState";
    public const string TAG_YEAR_INPUT_NAME = "cboTagYear";
    private MonthYearInputCollection _Expiration;
    private IInputInfo<string> _Number;
    private IInputInfo<IParameter> _State;

    /// <summary>
    /// Appends the tag parts after whatever the base class already yields.
    /// </summary>
    protected override IEnumerable<IInputInfo> AllInputs { get { return base.AllInputs.Concat(Number, State, Expiration); } }
    public MonthYearInputCollection Expiration { get { return _Expiration; } private set { _Expiration = value; } }

    public IInputInfo<string> Number { get { return _Number; } private set { _Number = value; } }

    public IInputInfo<IParameter> State { get { return _State; } private set { _State = value; } }

    public VehicleTagInputCollection([NotNull] IInputElementsController controller)
      : this(controller,
        new MonthYearEndInputCollection(controller, null, TAG_MONTH_INPUT_NAME, TAG_YEAR_INPUT_NAME),
        new InputInfo<string>(controller, TAG_NUMBER_INPUT_NAME),
        new InputInfo<IParameter>(controller, TAG_STATE_INPUT_NAME)) {
    }

    /// <summary>
    /// All three parts are required because TrySetValue dereferences them without further checks.
    /// </summary>
    public VehicleTagInputCollection([NotNull] IInputElementsController controller, [NotNull] MonthYearInputCollection expiration, [NotNull] IInputInfo<string> number, [NotNull] IInputInfo<IParameter> state) : base(controller, null) {
      if (expiration == null)
        throw new ArgumentNullException("expiration");

      if (number == null)
        throw new ArgumentNullException("number");

      if (state == null)
        throw new ArgumentNullException("state");

      Expiration = expiration;
      Number = number;
      State = state;
    }

    /// <summary>
    /// Copies tag month, year, number and state from value into the matching inputs and reports
    /// whether any of them changed. A null value touches nothing and returns false.
    /// </summary>
    public bool TrySetValue(ITypeDescriptorContext context, Vehicle value) {
      bool changed = false;

      if (value != null) {
        changed = Expiration.Month.TrySetValue(context, value.TagMonth);
        // Each call sits before "|| changed" so that it always runs. With changed first, a change
        // to the month would short-circuit the expression and skip setting the year, number and
        // state.
        changed = Expiration.Year.TrySetValue(context, value.TagYear) || changed;
        changed = Number.TrySetValue(context, value.TagData) || changed;
        changed = State.TrySetValue(context, value.TagState) || changed;
      }

      return changed;
    }
  }
}
