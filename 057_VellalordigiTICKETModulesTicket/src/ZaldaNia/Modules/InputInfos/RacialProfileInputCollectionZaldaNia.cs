/*
 * Binds four extra named input elements to the controller and exposes them together with the
 * inputs of the base collection. The short constructor creates one InputInfo for each control-name
 * constant and hands them to the full constructor, which rejects nulls and stores them. AllInputs
 * then appends them after base.AllInputs, so code that walks the collection sees all of them.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.InputInfos
{
  public class RacialProfileInputCollectionZaldaNia : RacialProfileInputCollection
  {
    public const string RESULT_OF_STOP_INPUT_NAME = "ddlResultOfStop";
    public const string STOP_DURATION_INPUT_NAME = "txtStopDuration";
    public const string STOP_REASON_TYPE_OF_VIOLATION_INPUT_NAME = "ddlRPStopReasonTypeOfViolation";
    public const string COLLECT_INPUT_NAME = "ddlTicketCategory1";
    private IInputInfo<bool> _collect;
    private IInputInfo<IParameter> _resultOfStop;
    private IInputInfo<int> _stopDuration;
    private IInputInfo<String> _stopReasonTypeOfViolation;

    /// <summary>
    /// The base inputs come first, followed by Collect, ResultOfStop, StopDuration and
    /// StopReasonTypeOfViolation. A new array is built on every read, so it always holds the
    /// current property values.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs
    {
      get { return base.AllInputs.Concat( new IInputInfo[] { Collect, ResultOfStop, StopDuration, StopReasonTypeOfViolation } ); }
    }

    public IInputInfo<bool> Collect
    {
      get => _collect;
      // The setters are private, so the four inputs cannot change once the constructor has run.
      private set => _collect = value;
    }

    public IInputInfo<IParameter> ResultOfStop
    {
      get => _resultOfStop;
      private set => _resultOfStop = value;
    }

    public IInputInfo<int> StopDuration
    {
      get => _stopDuration;
      private set => _stopDuration = value;
    }

    public IInputInfo<string> StopReasonTypeOfViolation
    {
      get => _stopReasonTypeOfViolation;
      private set => _stopReasonTypeOfViolation = value;
    }

    /// <summary>
    /// The chained arguments follow the full constructor's parameter order, which differs from the
    /// order of the constants and of AllInputs.
    /// </summary>
    public RacialProfileInputCollectionZaldaNia( [NotNull] IInputElementsController controller )
      : this( controller,
        new InputInfo<bool>( controller, COLLECT_INPUT_NAME ),
        new InputInfo<string>( controller, STOP_REASON_TYPE_OF_VIOLATION_INPUT_NAME ),
        new InputInfo<int>( controller, STOP_DURATION_INPUT_NAME ),
        new InputInfo<IParameter>( controller, RESULT_OF_STOP_INPUT_NAME ) )
    {}

    public RacialProfileInputCollectionZaldaNia( [NotNull] IInputElementsController controller, [NotNull] IInputInfo<bool> collect, [NotNull] IInputInfo<string> stopReasonTypeOfViolation, [NotNull] IInputInfo<int> stopDuration
      , [NotNull] IInputInfo<IParameter> resultOfStop )
    :base( controller )
    {
      // The [NotNull] attributes do not block nulls at run time, so these checks do. They run only
      // after base(controller) has already executed, and they stop at the first null argument.
      if( stopReasonTypeOfViolation == null ) throw new ArgumentNullException( "stopReasonTypeOfViolation" );
      if( collect == null ) throw new ArgumentNullException( "collect" );
      if( stopDuration == null ) throw new ArgumentNullException( "stopDuration" );
      if( resultOfStop == null ) throw new ArgumentNullException( "resultOfStop" );

      Collect = collect;
      StopReasonTypeOfViolation = stopReasonTypeOfViolation;
      StopDuration = stopDuration;
      ResultOfStop = resultOfStop;
    }
  }
}
