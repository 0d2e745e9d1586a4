/*
 * Moves ticket data between an Incident and its on-screen inputs, and sets the court, court date
 * and fine for new violations. GetBindingValue and SetBindingValue take a binding method name and
 * dispatch to a private getter that fills inputs from the Incident, or a setter that writes inputs
 * back into it. Most of these read or write the input infos exposed by IncidentInputs, so the same
 * input state is shared by the court-date logic, the incident-number formatting and the violation
 * list. Incident numbers are stored as one formatted string built from two padded inputs, and
 * split back into the two inputs when loaded. Height is stored in inches and shown as feet plus
 * inches.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Controls.digiToolStrip;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Modules.Ticket.Controls;
using Vellalor.digiTICKET.Modules.Ticket.DataFactories;
using Vellalor.digiTICKET.Modules.Ticket.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations;

namespace Vellalor.digiTICKET.Modules.Ticket
{
  public abstract partial class Module : Modules.Module<Incident>, ITicketModule
  {
    #region Fields

    protected const string ADDRESS_CUSTOMLOOKUP_KEY = "ADD";

    protected const string INTERSECTIONS_CUSTOMLOOKUP_KEY = "INT";

    protected const string RAMPS_CUSTOMLOOKUP_KEY = "RMP";

    private const string DISTRICT_COURT_TYPE_KEY = "DISTRICT";

    private const string DISTRICT_ORDINANCES = "DistrictOrdinances";

    private const string HAS_DISTRICT_CHECK_BOX = "HasDistrictCheckBox";

    private const string JUVENILE_COURT_TYPE_KEY = "JUVENILE";

    private const string MUNICIPAL_COURT_TYPE_KEY = "MUNICIPAL";

    private const string NON_DISTRICT_ORDINANCES = "NonDistrictOrdinances";

    private const string ORDINANCE_SELECTOR = "OrdinanceSelector";

    private const string VALID_ORDINANCES = "ValidOrdinances";

    private OnDemand<TicketLookup> _TicketLookup;

    private OnDemand<AudioCaptureControl> _AudioCaptureControl;

    private OnDemand<PhotoCaptureControl> _PhotoCaptureControl;

    private DataEntryControlBase _DataEntryControl;

    private digiToolStripButton _CancelButton;

    private ViolationList _ViolationList;

    private Controls.Signature _Signature;

    private ViolationList _ViolationList2;

    private Incident _Incident;

    private ObservableCollection<ViolationDataSnapshot> _Violations;

    private AtOrNearEvaluationCollection _AtOrNearEvaluations;

    private IncidentInputInfos _IncidentInputs;

    /// <summary>
    /// Static, so one value is shared by every module instance rather than held per module.
    /// </summary>
    private static ITicketModule _CurrentModule;

    #endregion

    /// <summary>
    /// Derived modules supply the default court, the location evaluations and the custom lookup
    /// type keys this base class relies on.
    /// </summary>
    protected abstract Court DefaultCourt { get; }

    /// <summary>
    /// Derived modules add their own evaluations to the collection passed in.
    /// </summary>
    protected abstract void AddAtOrNearEvaluations(AtOrNearEvaluationCollection collection);

    protected abstract IEnumerable<string> RequiredCustomLookupTypeKeys { get; }

    /// <summary>
    /// Gets the Court based on the violation's ordinance.
    /// </summary>
    /// <param name="violation"></param>
    /// <returns></returns>
    public virtual Court GetCourt(ViolationDataSnapshot violation)
    {
      // Only a new violation may be given a court; an existing one keeps the court it already has.
      if (!violation.IsNew)
        throw new InvalidOperationException("Violation has already assigned court");

      // Takes the first court returned for the ordinance's court type, so the order of the lookup
      // result decides which court is chosen when several match.
      return Court.Lookup(violation.Ordinance.CourtType)[0];
    }

    /// <summary>
    /// Gets the Court date based upon the given violation.
    /// </summary>
    /// <param name="violation"></param>
    /// <returns></returns>
    protected virtual DateTime? GetCourtDate(ViolationDataSnapshot violation)
    {
      // Like the other per-violation defaults, this applies only to new violations, and it also
      // needs the incident date set first.
      if (!violation.IsNew)
        throw new InvalidOperationException("Violation has already assigned court date");

      if (!IncidentInputs.IncidentDateTime.Value.HasValue)
        throw new InvalidOperationException("Cannot determine court date until incident date has been set");

      DateTime? courtDate;
      // Sources are tried in order. First comes an explicit date entry whose hour part is visible
      // and filled. Next is the court date dropdown, preferring a value stored on the violation
      // under the dropdown's name over the dropdown's current value. Last is the court's next
      // available date after the incident date.
      if (IncidentInputs.CourtDate.Hour.IsVisible && IncidentInputs.CourtDate.Value.HasValue)
      {
        courtDate = IncidentInputs.CourtDate.Value;
      }
      else if (IncidentInputs.CurrentTicket.CourtDateDropDown.IsVisible)
      {
        string key = IncidentInputs.CurrentTicket.CourtDateDropDown.Name;
        object value;
        // DateTime.Parse throws on text it cannot read as a date, so the stored or selected
        // dropdown value must be a parseable date string.
        if (violation.TryGetValue(key, out value))
          courtDate = DateTime.Parse((string)value);
        else
          courtDate = DateTime.Parse(IncidentInputs.CurrentTicket.CourtDateDropDown.Value);
      }
      else
      {
        courtDate = violation.Court.GetNextAvailableCourtDate(GetIncidentDate());
      }
      return courtDate;
    }

    /// <summary>
    /// Gets the total fine value based on the given violation
    /// </summary>
    /// <param name="violation"></param>
    /// <returns></returns>
    protected virtual decimal? GetFine(ViolationDataSnapshot violation)
    { 
      if (!violation.IsNew)
        throw new InvalidOperationException("Violation has already assigned fine");

      // The fine defaults to the ordinance's Fine1 amount.
      return violation.Ordinance.Fine1;
    }

    /// <summary>
    /// Gets the admin fee value based on the given incident
    /// </summary>
    /// <param name="incident"></param>
    /// <returns></returns>
    protected virtual decimal? GetAdminFee(Incident incident)
    {
      // No admin fee unless a derived module overrides this.
      return null;
    }

    protected virtual Localized<string> GetSignatureTextNormal()
    {
      // Overridable notice text shown with the defendant's signature; derived modules can replace
      // the wording.
      return new Localized<string>("NOTICE: Release upon personal recognizance based upon a signed written promise to appear for arraignment is conditional and failure to timely appear for arraignment shall result in suspension of the arrested person's defendant license in Oklahoma, or in the nonresident's home state pursuant to the Nonresident Violator Compact.");
    }

    protected virtual Localized<string> GetSignatureTextBold()
    {
      return new Localized<string>("WITHOUT ADMITTING GUILT, I promise to appear in said court at said time and place.");
    }

    /// <summary>
    /// Empty hooks for the capture and voice-note steps; they do nothing here.
    /// </summary>
    private void LoadFingerprintCapture() { }

    private void UnloadFingerprintCapture() { }

    private void OnBeforeShowPhotoCapture() { }

    private void OnAfterHidePhotoCapture() { }

    private void OnBeforeShowFingerprintCapture() { }

    private void OnBeforeShowVoiceNotes() { }

    public virtual string IncidentNumberFormat
    {
      // Joins the two incident-number parts with a hyphen. For example, parts "000042" and "07"
      // give "000042-07". GetIncidentNumbers uses the same format to split a stored number back
      // apart.
      get { return "{0}-{1}"; }
    }

    #region Bind/Unbind

    /// <summary>
    /// "ViolationList" and "Signature" work by side effect, filling Violations or the signature
    /// control, and return null. Any name not listed throws ArgumentOutOfRangeException.
    /// </summary>
    public override string GetBindingValue(Incident incident, string method)
    {
      string result = null;
      switch (method)
      {
        case "HeightFeet":
          result = GetHeightFeet(incident);
          break;
        case "HeightInches":
          result = GetHeightInches(incident);
          break;
        case "TicketTimeHour":
          result = GetTicketTimeHour(incident);
          break;
        case "TicketTimeMinute":
          result = GetTicketTimeMinute(incident);
          break;
        case "TicketTimeDate":
          result = GetTicketTimeDate(incident);
          break;
        case "DefendantPhone":
          result = GetDefendantPhone(incident);
          break;
        case "IncidentNumber1":
          result = GetIncidentNumber1(incident);
          break;
        case "IncidentNumber2":
          result = GetIncidentNumber2(incident);
          break;
        case "ViolationList":
          LoadViolationList(incident);
          break;
        case "Signature":
          result = GetSignature(incident);
          break;
        case "CourtDateDropDown":
          result = GetCourtDateDropdown(incident);
          break;
        case "CourtDateHour":
          result = GetCourtDateHour(incident);
          break;
        case "CourtDateMinute":
          result = GetCourtDateMinute(incident);
          break;
        case "CourtDayDate":
          result = GetCourtDateDay(incident);
          break;
        case "AtOrNearLocation":
          result = GetAtOrNearLocation(incident);
          break;
        case "CourtValue":
          result = GetCourtValue(incident);
          break;
        default:
          throw new ArgumentOutOfRangeException(string.Format("bound object method \"{0}\" does not exist", method));
      }
      return result;
    }

    /// <summary>
    /// Names match GetBindingValue except "AtOrNearLocation", which has no setter and falls to the
    /// default branch. That branch throws NotImplementedException.
    /// </summary>
    public override void SetBindingValue(Incident incident, string method)
    {
      switch (method)
      {
        case "HeightFeet":
          SetHeightFeet(incident);
          break;
        case "HeightInches":
          SetHeightInches(incident);
          break;
        case "TicketTimeHour":
          SetTicketTimeHour(incident);
          break;
        case "TicketTimeMinute":
          SetTicketTimeMinute(incident);
          break;
        case "TicketTimeDate":
          SetTicketTimeDate(incident);
          break;
        case "DefendantPhone":
          SetDefendantPhone(incident);
          break;
        case "IncidentNumber1":
          SetIncidentNumber1(incident);
          break;
        case "IncidentNumber2":
          SetIncidentNumber2(incident);
          break;
        case "ViolationList":
          SetViolationList(incident);
          break;
        case "Signature":
          SetSignature(incident);
          break;
        case "CourtDateDropDown":
          SetCourtDateDropDown(incident);
          break;
        case "CourtDateHour":
          SetCourtDateHour(incident);
          break;
        case "CourtDateMinute":
          SetCourtDateMinute(incident);
          break;
        case "CourtDayDate":
          SetCourtDateDay(incident);
          break;
        case "CourtValue":
          SetCourtValue(incident);
          break;
        default:
          throw new NotImplementedException();
      }
    }

    /// <summary>
    /// Stores height as total inches and needs both parts. For example, 5 feet and 10 inches give 5
    /// * 12 + 10 = 70. If either part is missing, the height is cleared.
    /// </summary>
    private void SetHeightFeet(Incident incident)
    {
      int? feet = IncidentInputs.Defendant.HeightFeet.Value;
      if (feet.HasValue)
      {
        int? inches = IncidentInputs.Defendant.HeightInches.Value;
        if (inches.HasValue)
        {
          incident.Defendant.Height = feet * 12 + inches;
        }
        else
        {
          incident.Defendant.Height = null;
        }
      }
      else
      {
        incident.Defendant.Height = null;
      }
    }

    /// <summary>
    /// Copies the whole incident date and time at once. If the input is empty, the existing
    /// incident date is left unchanged rather than cleared.
    /// </summary>
    private void SetTicketTimeHour(Incident incident)
    {
      if (IncidentInputs.IncidentDateTime.Value.HasValue)
      {
        incident.IncidentDate = IncidentInputs.IncidentDateTime.Value.Value;
      }
    }

    private void SetDefendantPhone(Incident incident)
    {
      incident.Defendant.PrimaryPhoneNumber = IncidentInputs.Defendant.Phone.Value;
    }

    /// <summary>
    /// Creates a signature record first when the defendant has none, so the data can be assigned to
    /// it.
    /// </summary>
    private void SetSignature(Incident incident)
    {
      Controls.Signature control = Signature;
      if (incident.Defendant.Signature == null)
      {
        incident.Defendant.Signature = Data.DataFramework.Signature.GetTemplate();
      }
      incident.Defendant.Signature.Value = control.SignatureData;
    }

    /// <summary>
    /// Pushes any stored signature into the control and always returns null; the value is shown by
    /// the control, not by a bound text.
    /// </summary>
    private string GetSignature(Incident incident)
    {
      string result = null;

      Controls.Signature control = Signature;
      if (incident.Defendant.HasSignature)
        control.SignatureData = incident.Defendant.Signature.Value;
      
      return result;
    }

    private void SetIncidentNumber1(Incident incident)
    {
      IInputInfo<string> input1 = IncidentInputs.IncidentNumber;
      IInputInfo<string> input2 = IncidentInputs.IncidentNumber2;

      // Each part counts only if its input exists, is visible and is non-empty.
      string value1 = input1.Exists && input1.IsVisible && !string.IsNullOrEmpty(input1.Value) ? input1.Value : null;
      string value2 = input2.Exists && input2.IsVisible && !string.IsNullOrEmpty(input2.Value) ? input2.Value : null;

      // Both parts are required; if either is missing, the incident number is cleared rather than
      // saved half-filled.
      incident.IncidentNumber = value1 != null && value2 != null ? FormatIncidentNumbers(value1, value2) : null;
    }

    protected virtual string FormatIncidentNumbers(string value1, string value2)
    {
      return FormatIncidentNumbers(true, value1, true, value2);
    }

    /// <summary>
    /// Each part can be left-padded with '0' to its input's MaxDataLength. For example, "42" with a
    /// max of 6 becomes "000042", and "7" with a max of 2 becomes "07". PadLeft never shortens a
    /// longer value. Padding a part whose input is missing or has no max length throws
    /// InvalidOperationException.
    /// </summary>
    protected virtual string FormatIncidentNumbers(bool pad1, string value1, bool pad2, string value2)
    {
      string formatted1;
      if (pad1)
      {
        IInputInfo<string> static1 = this.IncidentInputs.IncidentNumber;
        if (static1.Exists)
        {
          if (static1.Input.MaxDataLength.HasValue)
          {
            formatted1 = (value1 ?? string.Empty).PadLeft(static1.Input.MaxDataLength.Value, '0');
          }
          else
            throw new InvalidOperationException("IncidentNumber1 control does not have a max length.");
        }
        else
          throw new InvalidOperationException("IncidentNumber1 control does not exist.");
      }
      else
        formatted1 = value1;

      string formatted2;
      if (pad2)
      {
        IInputInfo<string> static2 = this.IncidentInputs.IncidentNumber2;
        if (static2.Exists)
        {
          if (static2.Input.MaxDataLength.HasValue)
          {
            formatted2 = (value2 ?? string.Empty).PadLeft(static2.Input.MaxDataLength.Value, '0');
          }
          else
            throw new InvalidOperationException("IncidentNumber2 control does not have a max length.");
        }
        else
          throw new InvalidOperationException("IncidentNumber2 control does not exist.");
      }
      else
        formatted2 = value2;

      return string.Format(this.IncidentNumberFormat, formatted1, formatted2);
    }

    /// <summary>
    /// Splits the stored incident number into the two input parts; a null number gives two empty
    /// strings.
    /// </summary>
    private KeyValuePair<string, string> GetIncidentNumbers(Incident incident)
    {
      string value1 = string.Empty;
      string value2 = string.Empty;

      if (incident.IncidentNumber != null)
      {
        IInputInfo<string> input1 = IncidentInputs.IncidentNumber;
        IInputInfo<string> input2 = IncidentInputs.IncidentNumber2;

        // When the stored number matches IncidentNumberFormat, the two parts are also written
        // straight into both inputs as a side effect.
        if (incident.IncidentNumber.TryUnformat(IncidentNumberFormat, out value1, out value2))
        {
          input1.Value = value1;
          input2.Value = value2;
        }
        else
        {
          // Otherwise the number is cut at the first input's max length. For example, "ABCDEF12"
          // with a max of 6 gives "ABCDEF" and "12". If the first input is hidden or has no usable
          // length, the whole number goes to the first part.
          if (input1.Input != null && input1.Input.IsVisible &&
              input1.Input.MaxDataLength.HasValue && input1.Input.MaxDataLength.Value > 0)
          {
            value1 = incident.IncidentNumber.Substring(0, input1.Input.MaxDataLength.Value);
            value2 = incident.IncidentNumber.Substring(input1.Input.MaxDataLength.Value);
          }
          else
          {
            value1 = incident.IncidentNumber;
          }
        }
      }

      return new KeyValuePair<string, string>(value1, value2);
    }

    /// <summary>
    /// Each part getter re-runs the split, so binding both parts parses the number twice.
    /// </summary>
    private string GetIncidentNumber1(Incident incident)
    {
      KeyValuePair<string, string> incidentNumbers = GetIncidentNumbers(incident);
      return incidentNumbers.Key;
    }

    private string GetIncidentNumber2(Incident incident)
    {
      KeyValuePair<string, string> incidentNumbers = GetIncidentNumbers(incident);
      return incidentNumbers.Value;
    }

    private void LoadViolationList(Incident incident)
    {
      try
      {
        // The all-district flag follows the first ticket's court type, compared to the district
        // key without regard to case.
        if (IncidentInputs.Violation.IsAllDistrict.Exists && incident.Tickets.Count > 0)
          IncidentInputs.Violation.IsAllDistrict.Value = incident.Tickets[0].Court.CourtType.Key.Equals(DistrictCourtTypeKey, StringComparison.CurrentCultureIgnoreCase);

        // Violations is cleared and rebuilt with one snapshot per ticket. ToArray copies the
        // ticket list first, so the loop works over a fixed set.
        Violations.Clear();
        foreach (Data.DataFramework.Ticket ticket in incident.Tickets.ToArray())
        {
          Violations.Add(ViolationDataSnapshot.Create(this, ticket));
        }
      }
      catch (Exception e)
      {
        ExceptionHandler.Handle(e);
      }
    }

    private void SetCourtDateDropDown(Incident incident)
    {
      DateTime? date = null;
      // A null dropdown value leaves date null, which clears the court date on the matching
      // tickets.
      if (IncidentInputs.CurrentTicket.CourtDateDropDown.Value != null)
      {
        date = DateTime.Parse(IncidentInputs.CurrentTicket.CourtDateDropDown.Value);
      }
      foreach (Data.DataFramework.Ticket ticket in incident.Tickets)
      {
        // Only tickets whose IsWarning is null or true take the dropdown date; tickets with
        // IsWarning false keep their current court date.
        if (!ticket.IsWarning.HasValue || ticket.IsWarning.Value)
        {
          ticket.CourtDate = date;
        }
      }
    }

    /// <summary>
    /// This is the reverse of the dropdown rule: tickets with IsWarning false get the entered date,
    /// and tickets whose IsWarning is null or true are cleared.
    /// </summary>
    private void SetCourtDateHour(Incident incident)
    {
      DateTime? date = IncidentInputs.CourtDate.Value;
      foreach (Data.DataFramework.Ticket ticket in incident.Tickets)
      {
        if (!ticket.IsWarning.HasValue || ticket.IsWarning.Value)
        {
          ticket.CourtDate = null;
        }
        else
        {
          ticket.CourtDate = date;
        }
      }
    }

    /// <summary>
    /// Integer division turns inches back into whole feet. For example, 70 / 12 = 5. A null height
    /// stays null, and its ToString gives an empty string.
    /// </summary>
    private static string GetHeightFeet(Incident incident)
    {
      int? height = incident.Defendant.Height;
      int? feet = height / 12;
      return feet.ToString();
    }

    /// <summary>
    /// The remainder gives the inches left over. For example, 70 % 12 = 10.
    /// </summary>
    private static string GetHeightInches(Incident incident)
    {
      int? height = incident.Defendant.Height;
      int? inches = height % 12;
      return inches.ToString();
    }

    private static string GetTicketTimeHour(Incident incident)
    {
      // The incident date must be set before any ticket-time binding. A missing date throws
      // ArgumentNullException naming the incident argument.
      if (!incident.IncidentDate.HasValue)
      {
        throw new ArgumentNullException("incident");
      }

      // "HH" is the 24-hour hour. For example, 2:05 PM gives "14".
      return incident.IncidentDate.Value.ToString("HH");
    }

    private static string GetTicketTimeMinute(Incident incident)
    {
      if (!incident.IncidentDate.HasValue)
      {
        throw new ArgumentNullException("incident");
      }

      return incident.IncidentDate.Value.ToString("mm");
    }

    private static string GetTicketTimeDate(Incident incident)
    {
      if (!incident.IncidentDate.HasValue)
      {
        throw new ArgumentNullException("incident");
      }

      // Uses the current culture's short date pattern.
      return incident.IncidentDate.Value.ToShortDateString();
    }

    private static string GetDefendantPhone(Incident incident)
    {
      return incident.Defendant.PrimaryPhoneNumber;
    }

    private static string GetCourtDateDropdown(Incident incident)
    {
      // Takes the first ticket that has a court date, or null if none has one. The text is later
      // parsed back by SetCourtDateDropDown with DateTime.Parse.
      return incident.Tickets.Any(x => x.CourtDate.HasValue)
               ? incident.Tickets.First(x => x.CourtDate.HasValue).CourtDate.Value.ToString("MM/dd/yyyy HH:mm")
               : null;
    }

    private static string GetCourtDateHour(Incident incident)
    {
      // Reads the same first dated ticket as the dropdown getter, so the hour and minute always
      // come from one ticket.
      return incident.Tickets.Any(x => x.CourtDate.HasValue)
               ? incident.Tickets.First(x => x.CourtDate.HasValue).CourtDate.Value.ToString("HH")
               : null;
    }

    private static string GetCourtDateMinute(Incident incident)
    {
      return incident.Tickets.Any(x => x.CourtDate.HasValue)
               ? incident.Tickets.First(x => x.CourtDate.HasValue).CourtDate.Value.ToString("mm")
               : null;
    }
    #endregion
  }
}
