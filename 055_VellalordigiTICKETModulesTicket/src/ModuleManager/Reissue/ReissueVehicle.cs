/*
 * Copies an incident's vehicle details onto another incident as a reissue category labelled
 * "Vehicle". Reissue copies a clone of the vehicle and the towed flag, and IncludeItem decides
 * whether the source has a vehicle to offer.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
  /// <summary>
  /// Reissue category for the vehicle entity.
  /// </summary>
  public class ReissueVehicle : Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.ReissueItemBase<Incident>
  {
    #region Properties
    #region Protected Properties
    protected override string Text
    {
      get { return "Vehicle"; }
    }
    #endregion Protected Properties
    #endregion Properties

    #region Constructors
    #region Public Constructors
    /// <summary>
    /// Constructor - calls the base constructor.
    /// </summary>
    public ReissueVehicle()
      : base()
    {
    }

    /// <summary>
    /// Constructor - calls the base constructor.
    /// </summary>
    /// <param name="defaultSelected">Passed to base constructor.</param>
    public ReissueVehicle(bool defaultSelected)
      : base(defaultSelected)
    {
    }
    #endregion Public Constructors
    #endregion Constructors

    #region Methods
    #region Protected Methods
    /// <summary>
    /// Assigns source.Vehicle.Clone() rather than source.Vehicle itself, and needs a non-null
    /// source vehicle because Clone is called on it.
    /// </summary>
    protected override void Reissue(Incident source, Incident target)
    {
      target.Vehicle = source.Vehicle.Clone();
      target.IsTowed = source.IsTowed;
    }
    #endregion Protected Methods

    #region Public Methods
    public static bool IncludeItem(Incident value)
    {
      // True when the incident's vehicle differs from default(Vehicle); for a reference type that
      // default is null, meaning no vehicle was recorded.
      return default(Vehicle) != value.Vehicle;
    }
    #endregion Public Methods
    #endregion Methods
  }
}
