/*
 * Supplies the ticket module's form defaults, pick-lists and named commands, each chosen by a
 * string key. GetPossibleValues returns key/value lists for year, court, court-date and locale
 * pickers. GetDefaultValue pre-fills fields from the previous incident, the configuration, the
 * default court or the current clock. CallCustomFunction runs named actions on the module. The
 * OnScan overloads copy decoded name, address and person data into input fields and report whether
 * any field changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Modules;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Modules.Ticket.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Utils;
using Vellalor.digiTICKET.Modules.Utils;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket
{
  public abstract partial class Module
    : Vellalor.digiTICKET.Modules.Module<Incident>,
      ITicketModule,
      IModule,
      IDisposable
  {
    //---------------------------------------------------

    private static string GetCourtDateDay(Incident incident)
    {
      // Takes the first ticket that has a court date, in ticket order, and formats it as a
      // culture-dependent short date; returns null when no ticket has one.
      return incident.Tickets.Any(x => x.CourtDate.HasValue)
               ? incident.Tickets.First(x => x.CourtDate.HasValue).CourtDate.Value.ToShortDateString()
               : null;
    }

    private static string GetAtOrNearLocation(Incident incident)
    {
      throw new NotSupportedException();
    }

    private static void SetHeightInches(Incident incident)
    {
    }

    private static void SetIncidentNumber2(Incident incident)
    {
    }

    private static void SetTicketTimeMinute(Incident incident)
    {
    }

    private static void SetTicketTimeDate(Incident incident)
    {
    }

    private static void SetViolationList(Incident incident)
    {
    }

    private static void SetCourtDateMinute(Incident incident)
    {
    }

    private static void SetCourtDateDay(Incident incident)
    {
    }

    #region Court Functions

    private static string GetCourtValue(Incident incident)
    {
      // Expects at least one ticket with a Court, and reads only the first ticket's court. The id
      // is returned as a string to match the court keys built by Courts().
      return incident.Tickets[0].Court.CourtId.ToString();
    }

    private static void SetCourtValue(Incident incident)
    {
    }

    #endregion

    //---------------------------------------------------
    #region Default/Possible Values

    public override IEnumerable<KeyValuePair<string, string>> GetPossibleValues(string method)
    {
      // Each key selects one list builder, and every result is a sequence of key/display pairs. An
      // unknown key throws ArgumentOutOfRangeException, so callers must use only the names matched
      // here.
      switch (method)
      {
        case "GetCommonViolations":
          // This case returns the CommonOrdinances member itself rather than calling a builder, so
          // its contents come from however that member is populated.
          return CommonOrdinances;
        case "Courts":
          return Courts();
        case "ExpYear":
          return ExpYear();
        case "ModelYears":
          return ModelYears();
        case "TagYears":
          return TagYears();
        case "GetPossibleDirections":
          return GetPossibleDirections();
        case "GetPossibleStreetNames":
          return GetPossibleStreetNames();
        case "GetPossibleSuffixes":
          return GetPossibleSuffixes();
        case "SupportedLocales":
          return GetSupportedLocales();
        case "GetPossibleCourtDates":
          return GetPossibleCourtDates();
        default:
          throw new ArgumentOutOfRangeException(string.Format("Possible value \"{0}\" does not exist", method));
      }
    }

    static IEnumerable<KeyValuePair<string, string>> GetPossibleDirections()
    {
      return null;
    }

    static IEnumerable<KeyValuePair<string, string>> GetPossibleStreetNames()
    {
      return null;
    }

    static IEnumerable<KeyValuePair<string, string>> GetPossibleSuffixes()
    {
      return null;
    }

    static IEnumerable<KeyValuePair<string, string>> GetSupportedLocales()
    {
      // Key and display text are both the two-letter ISO language code. ToArray materializes the
      // list once, so later changes to the configured locales do not affect a list already
      // returned.
      return
        AppConfig.SupportedLocaleCodes.Select(
          x => new KeyValuePair<string, string>(x.TwoLetterISOLanguageName, x.TwoLetterISOLanguageName)).ToArray();
    }

    #region Possible Court Values

    static IEnumerable<KeyValuePair<string, string>> Courts()
    {
      // One entry per court in Court.CourtCache, in cache order. The key is the numeric CourtId as
      // text and the display is the court name, so a stored key can be matched against
      // GetPreviousCourt and GetCourtValue.
      var values = new List<KeyValuePair<string, string>>();
      foreach (var court in Court.CourtCache)
      {
        values.Add(new KeyValuePair<string, string>(court.CourtId.ToString(), court.Name));
      }

      return values;
    }

    #endregion

    #region Possible Vehicle Expire Date and Model Year Values

    static IEnumerable<KeyValuePair<string, string>> ExpYear()
    {
      // A fixed "0000" entry is placed first, ahead of the real years.
      var text = new[]
                   {
                     new KeyValuePair<string, string>("0000", "0000")
                   };

      // Passing the later year as start makes DataSourceFromRange count down. If the device clock
      // reads year Y, the list is "0000", then Y+20, Y+19 and so on down to Y-1, which is 23
      // entries in all.
      var endYear = DeviceHelper.GetCurrentDateTimeSilent().AddYears(20).Year;
      var startYear = DeviceHelper.GetCurrentDateTimeSilent().AddYears(-1).Year;

      return text.Concat(DataSourceFromRange(endYear, startYear));
    }

    // Jan - Dec 1980 to 2 years into the future (ex: It's 2010 ModelYear max = 2012)

    static IEnumerable<KeyValuePair<string, string>> ModelYears()
    {
      // Counts down from two years ahead to 1980 inclusive, so the newest model years are listed
      // first.
      var endYear = DeviceHelper.GetCurrentDateTimeSilent().AddYears(2).Year;

      return DataSourceFromRange(endYear, 1980);
    }

    static IEnumerable<KeyValuePair<string, string>> TagYears()
    {
      // Here start is the earlier year, so the range ascends. For device year Y the result is Y-2,
      // Y-1, Y, Y+1, Y+2, which is five entries.
      var startYear = DeviceHelper.GetCurrentDateTimeSilent().AddYears(-2).Year;
      var endYear = DeviceHelper.GetCurrentDateTimeSilent().AddYears(2).Year;

      return DataSourceFromRange(startYear, endYear);
    }

    #endregion

    protected static IEnumerable<KeyValuePair<string, string>> DataSourceFromRange(int start, int end)
    {
      // Builds an inclusive range in either direction, and the order of the arguments decides the
      // direction. For example, (3, 1) yields 3, 2, 1, (1, 3) yields 1, 2, 3, and equal bounds
      // yield one entry. Each entry's key and display are the same number as text.
      var values = new List<KeyValuePair<string, string>>();
      if (start > end)
      {
        for (var i = start; i >= end; i--)
        {
          values.Add(new KeyValuePair<string, string>(i.ToString(), i.ToString()));
        }
      }
      else
      {
        for (var i = start; i <= end; i++)
        {
          values.Add(new KeyValuePair<string, string>(i.ToString(), i.ToString()));
        }
      }

      return values;
    }

    protected IEnumerable<KeyValuePair<string, string>> GetPossibleCourtDates()
    {
      // Uses DefaultCourt with no lead days and no offset, and caps the list at the first 20
      // dates. ToArray forces the lazy iterator below to run now, so the dates are fixed when this
      // call is made.
      return GetPossibleCourtDates(DefaultCourt).Take(20).ToArray();
    }

    protected IEnumerable<KeyValuePair<string, string>> GetPossibleCourtDates(Court selectedCourt)
    {
      return GetPossibleCourtDates(selectedCourt, 0);
    }

    protected IEnumerable<KeyValuePair<string, string>> GetPossibleCourtDates(Court selectedCourt, int maxLeadDays)
    {
      return GetPossibleCourtDates(selectedCourt, maxLeadDays, TimeSpan.Zero);
    }

    protected virtual IEnumerable<KeyValuePair<string, string>> GetPossibleCourtDates(Court selectedCourt,
                                                                                      int maxLeadDays,
                                                                                      TimeSpan calculatedDateOffset)
    {
      // This is an iterator. The court's dates are not fetched until the sequence is enumerated,
      // and they are fetched again on every new enumeration. It uses DateTime.Now, not the device
      // clock used for ticket times.
      foreach (var courtDate in selectedCourt.GetCourtDates(DateTime.Now, maxLeadDays))
      {
        // Subtracting the offset shifts every listed date earlier by the same amount. With a
        // one-day offset, a court date on the 10th is shown as the 9th. A zero offset leaves dates
        // as they are.
        var calculatedDate = courtDate - calculatedDateOffset;
        // Key and display are the same culture-dependent short date string, so parsing a selected
        // key back needs the same culture.
        yield return new KeyValuePair<string, string>(calculatedDate.ToShortDateString(),
                                                      calculatedDate.ToShortDateString());
      }
    }

    protected DateTime? DefaultCourtDate
    {
      get
      {
        // This value is not cached. Each read asks DefaultCourt again for the next available date
        // after the current incident date, so it changes if the incident date changes. It is null
        // when the court has no available date.
        return DefaultCourt.GetNextAvailableCourtDate(GetIncidentDate());
      }
    }

    public override string GetDefaultValue(string method)
    {
      // Stays null for the two clear commands below, which run only for their side effects.
      string defaultValue = null;
      // Several field keys share one getter; for example, PreviousBlockNumber and
      // PreviousAtOrNearStreetNumber both return the previous incident's location number. Unknown
      // keys throw ArgumentOutOfRangeException.
      switch (method)
      {
        case "PreviousRadarNumber":
          defaultValue = GetPreviousRadarNumber();
          break;
        case "PreviousCounty":
          defaultValue = GetPreviousCounty();
          break;
        case "PreviousLocation":
          throw new NotSupportedException();
        case "PreviousBlockNumber":
        case "PreviousAtOrNearStreetNumber":
          defaultValue = GetPreviousBlockNumber();
          break;
        case "PreviousDirection":
        case "PreviousAtOrNearDirection":
          defaultValue = GetPreviousDirection();
          break;
        case "PreviousStreetName":
        case "PreviousAtOrNearStreetName":
          defaultValue = GetPreviousStreetName();
          break;
        case "PreviousSuffix":
        case "PreviousAtOrNearStreetSuffix":
          defaultValue = GetPreviousSuffix();
          break;
        case "PreviousPostDirection":
        case "PreviousAtOrNearPostDirection":
          defaultValue = GetPreviousPostDirection();
          break;
        case "PreviousBeat":
        case "PreviousAtOrNearStreetBeat":
        case "PreviousDistrict":
          defaultValue = GetPreviousBeat();
          break;
        case "PreviousTicketZone":
          defaultValue = GetPreviousTicketZone();
          break;
        case "PreviousActivity":
          defaultValue = GetPreviousActivity();
          break;
        case "PreviousHighwayType":
          defaultValue = GetPreviousHighwayType();
          break;
        case "PreviousSpeedDetermination":
          defaultValue = GetPreviousSpeedDetermination();
          break;
        case "PreviousWeatherCondition":
          defaultValue = GetPreviousWeatherCondition();
          break;
        case "PreviousRoadCondition":
          defaultValue = GetPreviousRoadCondition();
          break;
        case "PreviousTrafficCondition":
          defaultValue = GetPreviousTrafficCondition();
          break;
        case "PreviousDaylightCondition":
          defaultValue = GetPreviousDaylightCondition();
          break;
        case "PreviousCourt":
          defaultValue = GetPreviousCourt();
          break;
        case "TicketTimeHour":
          defaultValue = GetDefaultTicketTimeHour();
          break;
        case "TicketTimeMinute":
          defaultValue = GetDefaultTicketTimeMinute();
          break;
        case "TicketTimeDate":
          defaultValue = GetDefaultTicketTimeDate();
          break;
        case "CurrentYear":
          // These two use DateTime.Now, while the TicketTime cases use DeviceHelper's current
          // time. "yy" gives the two-digit year with a leading zero.
          defaultValue = DateTime.Now.Year.ToString();
          break;
        case "CurrentYearShort":
          defaultValue = DateTime.Now.ToString("yy");
          break;
        case "ClearViolationList":
          ClearViolationList();
          break;
        case "ClearSignature":
          ClearSignature();
          break;
        case "CourtDateHour":
          defaultValue = GetDefaultCourtDateHour();
          break;
        case "CourtDateMinute":
          defaultValue = GetDefaultCourtDateMinute();
          break;
        case "CourtDayDate":
          defaultValue = GetDefaultCourtDayDate();
          break;
        case "CustomerState":
          defaultValue = GetDefaultCustomerState();
          break;
        case "DefendantDLState":
          defaultValue = GetDefaultDefendantDLState();
          break;
        case "DefendantDLClass":
          defaultValue = GetDefaultDefendantDLClass();
          break;
        case "VehicleTagState":
          defaultValue = GetDefaultVehicleDLState();
          break;
        case "SystemLocale":
          defaultValue = GetDefalutSystemLocale();
          break;
        default:
          throw new ArgumentOutOfRangeException(string.Format("Default value \"{0}\" does not exist", method));
      }

      return defaultValue;
    }

    string GetPreviousRadarNumber()
    {
      // Searches the previous incident's tickets in order and takes the first non-empty radar
      // number. Returns null when there is no previous incident or no ticket has one.
      string radarNumber = null;
      if (PreviousIncident != null)
      {
        var ticket = PreviousIncident.Tickets.FirstOrDefault(x => !string.IsNullOrEmpty(x.RadarNumber));
        if (ticket != null)
        {
          radarNumber = ticket.RadarNumber;
        }
      }

      return radarNumber;
    }

    string GetPreviousCounty()
    {
      string defaultValue;
      // Fallback order: the previous incident's county key, then the configured default county
      // parameter's key, then the raw configured county value. Unlike the other Previous getters,
      // it returns an empty string rather than null when nothing applies.
      if (PreviousIncident != null)
      {
        defaultValue = PreviousIncident.County.Key;
      }
      else if (!string.IsNullOrEmpty(ConfigSettings.DefaultCounty.Value))
      {
        if (ConfigSettings.DefaultCountyParameter != null)
        {
          defaultValue = ConfigSettings.DefaultCountyParameter.Key;
        }
        else
        {
          defaultValue = ConfigSettings.DefaultCounty.Value;
        }
      }
      else
      {
        defaultValue = string.Empty;
      }

      return defaultValue;
    }

    string GetPreviousBlockNumber()
    {
      // This and the following location getters each read one part of the previous incident's
      // AtOrNear location and return null only when there is no previous incident.
      string blockNumber = null;
      if (PreviousIncident != null)
      {
        blockNumber = PreviousIncident.AtOrNear.Number;
      }

      return blockNumber;
    }

    string GetPreviousDirection()
    {
      string preDirection = null;
      if (PreviousIncident != null)
      {
        preDirection = PreviousIncident.AtOrNear.PreDirection;
      }

      return preDirection;
    }

    string GetPreviousStreetName()
    {
      string streetName = null;
      if (PreviousIncident != null)
      {
        streetName = PreviousIncident.AtOrNear.Name;
      }

      return streetName;
    }

    string GetPreviousSuffix()
    {
      string suffix = null;
      if (PreviousIncident != null)
      {
        suffix = PreviousIncident.AtOrNear.Suffix;
      }

      return suffix;
    }

    string GetPreviousPostDirection()
    {
      string postDirection = null;
      if (PreviousIncident != null)
      {
        postDirection = PreviousIncident.AtOrNear.PostDirection;
      }

      return postDirection;
    }

    string GetPreviousBeat()
    {
      string beatKey = null;
      if (PreviousIncident != null)
      {
        // PreviousBeat, PreviousAtOrNearStreetBeat and PreviousDistrict all resolve to this
        // Category1 key.
        beatKey = PreviousIncident.AtOrNear.Category1.Key;
      }

      return beatKey;
    }

    string GetPreviousTicketZone()
    {
      string tickZoneKey = null;
      // The parameter itself is checked for null as well as the incident, so an incident without a
      // zone gives null instead of throwing.
      if (PreviousIncident != null && PreviousIncident.TicketZone != null)
      {
        tickZoneKey = PreviousIncident.TicketZone.Key;
      }

      return tickZoneKey;
    }

    string GetPreviousActivity()
    {
      string activityKey = null;
      if (PreviousIncident != null && PreviousIncident.UnlawfulActivity != null)
      {
        activityKey = PreviousIncident.UnlawfulActivity.Key;
      }

      return activityKey;
    }

    string GetPreviousHighwayType()
    {
      string highwayTypeKey = null;
      if (PreviousIncident != null && PreviousIncident.HighwayType != null)
      {
        highwayTypeKey = PreviousIncident.HighwayType.Key;
      }

      return highwayTypeKey;
    }

    string GetPreviousSpeedDetermination()
    {
      string speedDeterminationKey = null;
      // Checks every link up to the first ticket's SpeedDetermination, so a missing incident, an
      // empty ticket list or an unset value all give null. Only the first ticket is consulted.
      if (PreviousIncident != null && PreviousIncident.Tickets != null && PreviousIncident.Tickets.Count > 0 &&
          PreviousIncident.Tickets[0].SpeedDetermination != null)
      {
        speedDeterminationKey = PreviousIncident.Tickets[0].SpeedDetermination.Key;
      }

      return speedDeterminationKey;
    }

    string GetPreviousWeatherCondition()
    {
      string weatherKey = null;
      if (PreviousIncident != null)
      {
        // The four condition getters share GetFirstSelectedKeyOrDefault and differ only in the
        // category name passed in.
        weatherKey = GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "Weather");
      }

      return weatherKey;
    }

    string GetPreviousRoadCondition()
    {
      string roadConditionKey = null;
      if (PreviousIncident != null)
      {
        roadConditionKey = GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "RoadConditions");
      }

      return roadConditionKey;
    }

    string GetPreviousTrafficCondition()
    {
      string trafficConditionKey = null;
      if (PreviousIncident != null)
      {
        trafficConditionKey = GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "TrafficConditions");
      }

      return trafficConditionKey;
    }

    string GetPreviousDaylightCondition()
    {
      string daylightConditionKey = null;
      if (PreviousIncident != null)
      {
        daylightConditionKey = GetFirstSelectedKeyOrDefault(PreviousIncident.Parameters, "DaylightConditions");
      }

      return daylightConditionKey;
    }

    string GetPreviousCourt()
    {
      string courtKey;
      // Uses the first ticket's court when the previous incident has one; otherwise falls back to
      // DefaultCourt. The result is the CourtId as text, matching the keys from Courts().
      if (PreviousIncident != null && PreviousIncident.Tickets.Count > 0 && PreviousIncident.Tickets[0].Court != null)
      {
        courtKey = PreviousIncident.Tickets[0].Court.CourtId.ToString();
      }
      else
      {
        courtKey = DefaultCourt.CourtId.ToString();
      }

      return courtKey;
    }

    string GetDefaultCourtDateHour()
    {
      // Reads DefaultCourtDate twice, once for the null test and once for the value, and each read
      // recomputes it. "HH" gives a 24-hour hour with two digits, such as "09".
      return DefaultCourtDate == null ? (string) null : DefaultCourtDate.Value.ToString("HH");
    }

    string GetDefaultCourtDateMinute()
    {
      return DefaultCourtDate == null ? (string) null : DefaultCourtDate.Value.ToString("mm");
    }

    string GetDefaultCourtDayDate()
    {
      return DefaultCourtDate == null ? (string) null : DefaultCourtDate.Value.ToShortDateString();
    }

    string GetDefaultCustomerState()
    {
      // The defendant licence state and vehicle tag state defaults below return this same
      // configured state unless a subclass overrides them.
      return ConfigSettings.State.Value;
    }

    protected virtual string GetDefaultDefendantDLState()
    {
      return GetDefaultCustomerState();
    }

    protected virtual string GetDefaultDefendantDLClass()
    {
      // A fixed class "D" is the default unless a subclass overrides it.
      return "D";
    }

    protected virtual string GetDefaultVehicleDLState()
    {
      return GetDefaultCustomerState();
    }

    static string GetFirstSelectedKeyOrDefault(
      IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<Parameter>>> groupedParametersDictionary,
      string category)
    {
      string key = null;
      ISelectableValue<Parameter> selectedParameter;
      // The dictionary indexer requires the category to be present; a missing category throws
      // KeyNotFoundException instead of returning null. Within the category, the first entry whose
      // IsSelected is true supplies the parameter key.
      if (groupedParametersDictionary[category].Values.TryGetFirst(x => x.IsSelected, out selectedParameter))
      {
        key = selectedParameter.Value.Key;
      }
      return key;
    }

    static string GetDefaultTicketTimeHour()
    {
      // Hour and minute are formatted with two digits ("HH" is 24-hour), and the date uses the
      // culture's short date pattern, all from the device's current time.
      return DeviceHelper.GetCurrentDateTimeSilent().ToString("HH");
    }

    static string GetDefaultTicketTimeMinute()
    {
      return DeviceHelper.GetCurrentDateTimeSilent().ToString("mm");
    }

    static string GetDefaultTicketTimeDate()
    {
      return DeviceHelper.GetCurrentDateTimeSilent().ToShortDateString();
    }

    static string GetDefalutSystemLocale()
    {
      // Returns the two-letter language code of the current thread culture, in the same form as
      // the SupportedLocales keys.
      return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
    }
    #endregion

    //---------------------------------------------------
    #region MACROS

    public override object CallCustomFunction(string method, params object[] parameters)
    {
      // Only AddViolationFromLookup sets a return value; every other command returns null. Unknown
      // commands throw ArgumentOutOfRangeException.
      object returnValue = null;
      switch (method)
      {
        case "ClearSig":
          {
            // The signature is cleared only when the user answers Yes. The ClearSignature
            // default-value key clears it without asking.
            if (MessageHandler.ShowQuestion(
              "Are you sure you want to clear the current signature?", "Clear Signature?",
              QuestionType.YesNo) == QuestionResult.Yes)
            {
              ClearSignature();
            }
            break;
          }
        case "Lookup":
          Lookup();
          break;
        case "Pause":
          base.Pause();
          break;
        case "Cancel":
          base.Cancel();
          break;
        case "Close":
          base.Cancel();
          break;
        case "Finished":
          base.Finish();
          break;
        case "Fill":
          FillHelper.Fill(Pages);
          break;
        case "SaveTickets":
          OnSave();
          break;
        case "PrintTickets":
          Print();
          break;
        case "AddViolationFromLookup":
          // The "as" cast gives null when the first parameter is missing a snapshot type, and that
          // null is passed on. An empty parameters array throws IndexOutOfRangeException.
          returnValue = AddViolationFromLookup(parameters[0] as ViolationDataSnapshot);
          break;
        case "RecordVoiceNote":
          RecordVoiceNote();
          break;
        default:
          throw new ArgumentOutOfRangeException(string.Format("Custom function \"{0}\" does not exist", method));
      }
      return returnValue;
    }

    #endregion

    //---------------------------------------------------
    #region Scan Functions

    protected virtual bool OnScan(CommonNameInputInfos nameInputInfos, IDecodedName name)
    {
      // Each field is attempted even after an earlier change, because the TrySetScannedValue call
      // is placed left of "||" and always runs. The flag is true if at least one field changed,
      // and a null name changes nothing.
      bool scanValuesChanged = false;
      if (name != null)
      {
        scanValuesChanged = ScannedValueHelper.TrySetScannedValue(nameInputInfos.First, name.FirstName);
        scanValuesChanged = ScannedValueHelper.TrySetScannedValue(nameInputInfos.Middle, name.MiddleNames) ||
                            scanValuesChanged;

        string lastName = name.LastName;
        if (!string.IsNullOrEmpty(name.Suffix))
        {
          // A suffix goes into its own field only when that field is visible. Otherwise it is
          // appended to the last name in upper case with periods removed, so suffix "jr." becomes
          // " JR" after the last name.
          if (nameInputInfos.Suffix.IsVisible)
          {
            scanValuesChanged = ScannedValueHelper.TrySetScannedValue(nameInputInfos.Suffix, name.Suffix) ||
                                scanValuesChanged;
          }
          else
          {
            lastName += string.Format(" {0}", name.Suffix.ToUpper().Replace(".", string.Empty));
          }
        }
        // The last name is set after the suffix decision, so it includes an appended suffix when
        // the suffix field is hidden.
        scanValuesChanged = ScannedValueHelper.TrySetScannedValue(nameInputInfos.Last, lastName) ||
                            scanValuesChanged;
      }
      return scanValuesChanged;
    }

    protected virtual bool OnScan(CommonAddressInputInfos addressInputInfos, IDecodedAddress address)
    {
      bool scanValuesChanged = false;
      if (address != null)
      {
        // Street number, directions, street name and suffix are combined into one line, and a
        // secondary unit such as an apartment is appended after a space.
        var addressLine1 = Address.FormatAddress(address.StreetNumber, address.Direction, address.StreetName,
                                                 address.Suffix, address.PostDirection, null, null, null);
        if (!string.IsNullOrEmpty(address.SecondaryUnit))
        {
          addressLine1 += " " + address.SecondaryUnit;
        }

        // Like the name overload, each assignment runs TrySetScannedValue first so no field is
        // skipped once the flag is already true.
        scanValuesChanged = ScannedValueHelper.TrySetScannedValue(addressInputInfos.Line1, addressLine1);
        scanValuesChanged = ScannedValueHelper.TrySetScannedValue(addressInputInfos.City, address.City) ||
                            scanValuesChanged;
        scanValuesChanged = ScannedValueHelper.TrySetScannedValue(addressInputInfos.State, address.State) ||
                            scanValuesChanged;

        if (!string.IsNullOrEmpty(address.ZipCode))
        {
          var cleanedZip = address.ZipCode;
          // Keeps only the first five characters, so "12345-6789" becomes "12345". The value is
          // set only when exactly five digits remain, so "1234" or "A1234" leaves the zip field
          // unchanged.
          if (cleanedZip.Length > 5) cleanedZip = cleanedZip.Remove(5);
          if (cleanedZip.Length == 5 && cleanedZip.All(char.IsDigit))
          {
            scanValuesChanged = ScannedValueHelper.TrySetScannedValue(addressInputInfos.Zip, cleanedZip) ||
                                scanValuesChanged;
          }
        }
      }

      return scanValuesChanged;
    }

    protected virtual bool OnScan(CommonPersonInputInfos personInputInfos, IDecodedPerson decodedPerson)
    {
      // Name and address are always tried. The physical fields are written only when the passed
      // inputs are DefendantInputInfos, and they are written to IncidentInputs.Defendant rather
      // than to the passed object.
      bool scanValuesChanged = false;
      if (decodedPerson != null)
      {
        scanValuesChanged = OnScan(personInputInfos.Name, decodedPerson.Name);
        scanValuesChanged = OnScan(personInputInfos.Address, decodedPerson.Address) || scanValuesChanged;

        var defendant = personInputInfos as DefendantInputInfos;
        if (defendant != null)
        {
          scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.DateOfBirth,
                                                                    decodedPerson.Birthdate) || scanValuesChanged;
          scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.Gender,
                                                                    decodedPerson.Gender) ||
                              scanValuesChanged;
          scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.EyeColor,
                                                                    decodedPerson.EyeColor) ||
                              scanValuesChanged;
          scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.HairColor,
                                                                    decodedPerson.HairColor) ||
                              scanValuesChanged;
          scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.Race,
                                                                    decodedPerson.Race) ||
                              scanValuesChanged;

          // Calculated Height
          if (decodedPerson.Height != null && decodedPerson.Height.Inches > 0)
          {
            // Splits total inches into feet and leftover inches with division and remainder by 12;
            // with whole-number inches, 70 gives 5 feet and 10 inches. A missing or zero height
            // leaves both fields alone.
            scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.HeightFeet,
                                                                      decodedPerson.Height.Inches/12)
                                ||
                                scanValuesChanged;
            scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.HeightInches,
                                                                      decodedPerson.Height.Inches%12)
                                ||
                                scanValuesChanged;
          }

          // Calculated Weight
          if (decodedPerson.Weight != null && decodedPerson.Weight.Lbs > 0)
          {
            // The weight is set only when a positive pound value was decoded, so a missing or zero
            // weight does not overwrite the field.
            scanValuesChanged = ScannedValueHelper.TrySetScannedValue(IncidentInputs.Defendant.Weight,
                                                                      decodedPerson.Weight.Lbs)
                                ||
                                scanValuesChanged;
          }
        }
      }
      return scanValuesChanged;
    }

    #endregion
  }
}
