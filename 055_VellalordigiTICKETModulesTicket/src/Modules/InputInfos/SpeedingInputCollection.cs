using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
  /// <summary>
  /// A class that gives easy access to commonly used <see cref="IInputInfo"/>s in speeding ticket modules.
  /// </summary>
  public class SpeedingInputCollection : InputInfo
  {
    #region Constant Fields
    /// <summary>
    /// The name of the actual speed input.
    /// </summary>
    public const String ACTUAL_SPEED_INPUT_NAME = "spnActualSpeed";

    /// <summary>
    /// The name of the radar tested input.
    /// </summary>
    public const String IS_RADAR_TESTED_INTPUT_NAME = "chkRadarTested";

    /// <summary>
    /// The name of the is speeding input.
    /// </summary>
    public const String IS_SPEEDING_INPUT_NAME = "chkSpeeding";

    /// <summary>
    /// The name of the speed determination method input.
    /// </summary>
    public const String METHOD_INPUT_NAME = "ddlMethod";

    /// <summary>
    /// The name of the posted speed input.
    /// </summary>
    public const String POSTED_SPEED_INPUT_NAME = "spnPostedSpeed";

    /// <summary>
    /// The name of the radar number input.
    /// </summary>
    public const String RADAR_NUMBER_INPUT_NAME = "txtRadarNumber";

    /// <summary>
    /// The name of the safe speed input.
    /// </summary>
    public const String SAFE_SPEED_INPUT_NAME = "spnSafeSpeed";

    /// <summary>
    /// The name of the speed determination distance input.
    /// </summary>
    public const String SPEED_DETERMINATION_DISTANCE_INPUT_NAME = "txtSpeedDeterminationDistance";

    /// <summary>
    /// The name of the speeding container.
    /// </summary>
    public const String SPEEDING_CONTAINER_INPUT_NAME = "cntSpeeding";

    /// <summary>
    /// The name of the vehicle speed input.
    /// </summary>
    public const String VEHICLE_SPEED_INPUT_NAME = "spnVehicleSpeed";
    #endregion Constant Fields

    #region Properties
    #region Protected Properties
    /// <summary>
    /// Adds the speeding inputs to those of the base class, so anything that walks AllInputs also
    /// reaches the radar, speed determination and speed fields.
    /// </summary>
    protected override IEnumerable<IInputInfo> AllInputs
    {
      // Speed is itself a collection of posted, vehicle, actual and safe speed inputs, so they are
      // added here as one entry.
      get { return base.AllInputs.Concat(IsRadarTested, SpeedDetermination, RadarNumber, Speed, SpeedDeterminationDistance); }
    }
    #endregion Protected Properties

    #region Public Properties
    /// <summary>
    /// Gets the radar tested input info.
    /// </summary>
    public IInputInfo<Boolean?> IsRadarTested { get; private set; }

    /// <summary>
    /// Gets the radar number input info.
    /// </summary>
    public IInputInfo<String> RadarNumber { get; private set; }

    /// <summary>
    /// Gets the speed input info.
    /// </summary>
    public AllowedChargedActualSafeInputCollection Speed { get; private set; }

    /// <summary>
    /// Gets the speed determination method input info.
    /// </summary>
    public IInputInfo<IParameter> SpeedDetermination { get; private set; }

    /// <summary>
    /// Gets the speed determination distance input info.
    /// </summary>
    public IInputInfo<Int32?> SpeedDeterminationDistance { get; private set; }
    #endregion Public Properties
    #endregion Properties

    #region Constructors
    #region Public Constructors
    /// <summary>
    /// Constructor - calls the base consturctor.
    /// </summary>
    /// <param name="controller">Controller with <see cref="IInputElement"/>s.</param>
    public SpeedingInputCollection([NotNull] IInputElementsController controller)
      : this(controller, SPEEDING_CONTAINER_INPUT_NAME, new InputInfo<Boolean?>(controller, IS_RADAR_TESTED_INTPUT_NAME), new InputInfo<IParameter>(controller, METHOD_INPUT_NAME), new InputInfo<String>(controller, RADAR_NUMBER_INPUT_NAME), new AllowedChargedActualSafeInputCollection(controller, null, POSTED_SPEED_INPUT_NAME, VEHICLE_SPEED_INPUT_NAME, ACTUAL_SPEED_INPUT_NAME, SAFE_SPEED_INPUT_NAME), new InputInfo<Int32?>(controller, SPEED_DETERMINATION_DISTANCE_INPUT_NAME))
    {
    }

    /// <summary>
    /// Constructor - calls the base consturctor.
    /// </summary>
    /// <param name="controller">Controller with <see cref="IInputElement"/>s.</param>
    /// <param name="container">The name of the container with the inputs.</param>
    /// <param name="isRadarTested">The radar tested input info.</param>
    /// <param name="speedDetermination">The speed determination method input info.</param>
    /// <param name="radarNumber">The radar number input info.</param>
    /// <param name="speed">The speed input info.</param>
    /// <param name="speedDeterminationDistance">The speed determination distance input info.</param>
    public SpeedingInputCollection([NotNull] IInputElementsController controller, String container, [NotNull] IInputInfo<Boolean?> isRadarTested, [NotNull] IInputInfo<IParameter> speedDetermination, [NotNull] IInputInfo<String> radarNumber, [NotNull] AllowedChargedActualSafeInputCollection speed, [NotNull] IInputInfo<Int32?> speedDeterminationDistance)
      : base(controller, container)
    {
      // Each input is checked before any of them is assigned, so a null argument stops
      // construction with nothing half set. Container is the only argument that may be null, and
      // it goes straight to the base class.
      if (null == isRadarTested)
      {
        throw new ArgumentNullException("isRadarTested");
      }
      if (null == speedDetermination)
      {
        throw new ArgumentNullException("speedDetermination");
      }
      if (null == radarNumber)
      {
        throw new ArgumentNullException("radarNumber");
      }
      if (null == speed)
      {
        throw new ArgumentNullException("speed");
      }
      if (null == speedDeterminationDistance)
      {
        throw new ArgumentNullException("speedDeterminationDistance");
      }

      IsRadarTested = isRadarTested;
      SpeedDetermination = speedDetermination;
      RadarNumber = radarNumber;
      Speed = speed;
      SpeedDeterminationDistance = speedDeterminationDistance;
    }
    #endregion Public Constructors
    #endregion Constructors
  }
}
