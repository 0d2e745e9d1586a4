/*
 * Supplies default strings for ticket inputs. GetDefaultValue maps a requested name to a cached
 * ticket time value, the culture's language code, a remembered "Previous…" value, or an exception.
 * The speeding helper prefers a value read from the first matching violation and falls back to a
 * caller-supplied default. TryGetFirstViolationValue walks Violations and sets each one as the
 * input converter's AdditionalContext before reading the value, and its generic overload casts
 * that result.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers
{
    public abstract partial class TicketModule : Module<Incident>, ITicketModule
    {
        #region Others

        /// <summary>
        /// Returns a violation-derived value only when an ordinance is selected, no specific
        /// violation is, and IsSpeeding accepts the ordinance. Otherwise it returns the formatted
        /// defaultValue, or null when that is null too. Both arguments are checked for null up
        /// front because each is dereferenced later.
        /// </summary>
        protected string GetDefaultSpeedingValue<T>(
            [NotNull] IInputInfo<T> input,
            T defaultValue,
            [NotNull] Func<T, string> toStringMethod)
        {
            if(input == null)
            {
                throw new ArgumentNullException("input");
            }
            if(toStringMethod == null)
            {
                throw new ArgumentNullException("toStringMethod");
            }
            T value;
            // The conditions short-circuit in order, so violations are only searched, and
            // converter contexts only changed, once the ordinance checks pass. A found value that
            // is null also falls through to the default.
            if (ViolationsController.SelectedViolation == null
                && ViolationsController.SelectedOrdinance != null && IsSpeeding(ViolationsController.SelectedOrdinance)
                && TryGetFirstViolationValue(input, out value) && !Equals(value, null))
            {
                return toStringMethod(value);
            }
            else if (!Equals(defaultValue, null))
            {
                // Reached either when the speeding conditions fail or when no violation yielded a
                // value, so the caller's default covers both cases.
                return toStringMethod(defaultValue);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves a default by name. Several names alias one source: "PreviousBeat",
        /// "PreviousDistrict" and "PreviousAtOrNearStreetBeat" all return PreviousBeat, and the
        /// AtOrNear variants of number, direction, post direction, street name and suffix share
        /// their plain counterparts.
        /// </summary>
        protected override string GetDefaultValue(string method)
        {
            switch (method)
            {
                case "CourtDateHour":
                    return DefaultCourtDateHour;
                case "CourtDateMinute":
                    return DefaultCourtDateMinute;
                case "CourtDayDate":
                    return DefaultCourtDayDate;
                case "CustomerState":
                    return DefaultState;
                // These two names are recognised but rejected with NotSupportedException, so
                // callers can tell them apart from unknown names.
                case "DefendantDLClass":
                    throw new NotSupportedException(
                        "DefendantDLClass not supported in this version. Just use a normal default class value.");
                case "DefendantDLState":
                    throw new NotSupportedException(
                        "DefendantDLState not supported in this version. Just use a normal default state value.");
                case "PreviousActivity":
                    return PreviousActivity;
                case "PreviousBeat":
                case "PreviousDistrict":
                case "PreviousAtOrNearStreetBeat":
                    return PreviousBeat;
                case "PreviousBlockNumber":
                case "PreviousAtOrNearStreetNumber":
                    return PreviousBlockNumber;
                case "PreviousCounty":
                    return PreviousCounty;
                case "PreviousCourt":
                    return PreviousCourt;
                case "PreviousDaylightCondition":
                    return PreviousDaylightCondition;
                case "PreviousDirection":
                case "PreviousAtOrNearDirection":
                    return PreviousDirection;
                case "PreviousHighwayType":
                    return PreviousHighwayType;
                case "PreviousPostDirection":
                case "PreviousAtOrNearPostDirection":
                    return PreviousPostDirection;
                case "PreviousRadarNumber":
                    return PreviousRadarNumber;
                case "PreviousRoadCondition":
                    return PreviousRoadCondition;
                case "PreviousSpeedDetermination":
                    return PreviousSpeedDetermination;
                case "PreviousStreetName":
                case "PreviousAtOrNearStreetName":
                    return PreviousStreetName;
                case "PreviousSuffix":
                case "PreviousAtOrNearStreetSuffix":
                    return PreviousSuffix;
                case "PreviousTicketZone":
                    return PreviousTicketZone;
                case "PreviousTrafficCondition":
                    return PreviousTrafficCondition;
                case "PreviousWeatherCondition":
                    return PreviousWeatherCondition;
                case "SystemLocale":
                    return DefaultSystemLocale;
                case "TicketTimeHour":
                    return DefaultTicketTimeHour;
                case "TicketTimeMinute":
                    return DefaultTicketTimeMinute;
                case "TicketTimeDate":
                    return DefaultTicketTimeDate;
                case "VehicleTagState":
                    return DefaultVehicleTagState;
                // Any name not listed above ends here, so adding a new default needs a matching
                // case.
                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Default value '{0}' does not exist",
                            method));
            }
        }

        /// <summary>
        /// inputInfo is dereferenced without a check, so it must not be null. When the input does
        /// not exist, no violation is consulted and the result is null with false.
        /// </summary>
        protected bool TryGetFirstViolationValue(IInputInfo inputInfo, out object result)
        {
            if (inputInfo.Exists)
            {
                Violation vio;
                object value = null;
                
                // After this call the converter's AdditionalContext is left pointing at the last
                // violation tried.
                if (Violations.TryGetFirst(
                    violation =>
                        {
                            ((IAdditionalContext<Violation>)(inputInfo.Input.TypeConverter)).AdditionalContext = violation;
                            // The predicate points the converter's AdditionalContext at each
                            // violation in turn, so that Value is evaluated against that
                            // violation, and it keeps the result in the captured local. The first
                            // violation that gives a non-null value stops the search, and that
                            // value is what gets returned. The converter must implement
                            // IAdditionalContext<Violation>, or the cast throws.
                            return !Equals(value = inputInfo.Value, null);
                        }, out vio))
                {
                    result = value;
                    return true;
                }
            }
            result = null;
            return false;
        }
        
        /// <summary>
        /// Because the untyped overload only succeeds with a non-null value, the cast here either
        /// unboxes or converts by reference. If the stored object is not a T, for example a boxed
        /// int cast to long, it throws InvalidCastException.
        /// </summary>
        protected bool TryGetFirstViolationValue<T>(IInputInfo<T> inputInfo, out T result)
        {
            object value;
            if (TryGetFirstViolationValue(
                    inputInfo,
                    out value))
            {
                result = (T)value;
                return true;
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Gives the current culture's two-letter language code, for example "en" under en-US, and
        /// is read fresh on every call.
        /// </summary>
        private static string DefaultSystemLocale
        {
            get { return CultureInfo.CurrentCulture.TwoLetterISOLanguageName; }
        }

        /// <summary>
        /// Caches the current date in DEFAULT_DATE_FORMAT on its first read while the backing field
        /// is null or empty. Later reads return that same moment, so the ticket time does not drift
        /// while the form is open.
        /// </summary>
        private string DefaultTicketTimeDate
        {
            get
            {
                return String.IsNullOrEmpty(_DefaultTicketTimeDate) ? _DefaultTicketTimeDate = DateTime.Now.ToString(DEFAULT_DATE_FORMAT) : _DefaultTicketTimeDate;
            }
        }

        private string DefaultTicketTimeHour
        {
            // "HH" is the 24-hour hour, so 2:05 PM gives "14". Hour, minute and date each cache on
            // their own first read.
            get { return String.IsNullOrEmpty(_DefaultTicketTimeHour) ? _DefaultTicketTimeHour = DateTime.Now.ToString("HH") : _DefaultTicketTimeHour; }
        }

        private string DefaultTicketTimeMinute
        {
            // "mm" is the zero-padded minute, so 2:05 PM gives "05".
            get { return String.IsNullOrEmpty(_DefaultTicketTimeMinute) ? _DefaultTicketTimeMinute = DateTime.Now.ToString("mm") : _DefaultTicketTimeMinute; }
        }

        /// <summary>
        /// The IReadOnlyDictionary indexer throws KeyNotFoundException when the category is absent.
        /// A present category with no selected parameter yields null. "First" follows the inner
        /// dictionary's enumeration order.
        /// </summary>
        private static string GetFirstSelectedKeyOrDefault(
            IReadOnlyDictionary<string, IReadOnlyDictionary<string, ISelectableValue<IParameter>>> groupedParametersDictionary, string category)
        {
            string result = null;
            ISelectableValue<IParameter> selectedParameter;

            if (groupedParametersDictionary[category].Values
                .TryGetFirst(x => x.IsSelected, out selectedParameter))
            {
                result = selectedParameter.Value.Key;
            }

            return result;
        }

        /// <summary>
        /// Turns a missing parameter into a null key instead of a NullReferenceException.
        /// </summary>
        private static string GetParameterKeyOrDefault(IParameter value)
        {
            return value == null ? null : value.Key;
        }

        #endregion
    }
}
