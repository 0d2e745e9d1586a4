using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Decoding.Tag;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Modules.Ticket.Controls;
using Vellalor.digiTICKET.Modules.Ticket.CustomLookups;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Parsing;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;


namespace Vellalor.digiTICKET.Modules.Ticket
{
    /// <summary>
    /// Defines a base class for a ticket module.
    /// </summary>
    public abstract partial class Module : Module<Incident>, ITicketModule
    {
        #region TicketLockEvent enumeration

        /// <summary>
        /// Describes the event that caused a lock or unlock to be triggered.
        /// </summary>
        protected enum TicketLockEvent
        {
            /// <summary>
            /// New ticket.
            /// </summary>
            New,

            /// <summary>
            /// Edit ticket.
            /// </summary>
            Edit,

            /// <summary>
            /// Finished ticket.
            /// </summary>
            Finished,
        }
        #endregion


        #region Properties
        private IComparer<IDecodedObject> _DecodedObjectPrioritizer = new Utils.DecodedObjectComparer();
        #endregion


        #region Methods

        #region OnScan

        /// <summary>
        /// Passes all decoded objects to the current control for processing.
        /// </summary>
        /// <param name="decodedObjects">The decoded objects to pass to OnScan.</param>
        protected override bool OnScan(IEnumerable<IDecodedObject> decodedObjects)
        {
            // False is also returned when there is no current control or nothing was decoded, and
            // no message is shown in those cases.
            bool success = false;

            if (CurrentControl != null &&
                decodedObjects != null &&
                decodedObjects.Any())
            {
                if (CanScanUpdateTicket)
                {
                    success = true;
                    try
                    {
                        // Higher-priority objects are applied first, as ranked by
                        // DecodedObjectPrioritizer; OrderByDescending is stable, so objects of
                        // equal rank keep their scan order.
                        foreach (IDecodedObject value in decodedObjects.OrderByDescending(x => x, DecodedObjectPrioritizer))
                        {
                            OnScan(value);
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failing object stops the loop, and any objects already applied stay
                        // on the ticket; false is reported even though part of the scan took
                        // effect.
                        success = false;
                        ExceptionHandler.Handle(ex);
                    }
                }
                else
                {
                    // The scan is refused as a whole, so none of the decoded objects reach the
                    // ticket.
                    MessageHandler.ShowInfo(GetCannotScanMessage(), "Unable to scan");
                }
            }
            return success;
        }

        /// <summary>
        /// Maps each decoded kind to the page holding its first input; an ID or decal goes to the
        /// defendant's last-name page.
        /// </summary>
        protected override Page GetScanTargetPage(IDecodedObject decodedObject)
        {
            if (decodedObject is IDecodedPerson || decodedObject is IDecodedDecal)
            {
                return IncidentInputs.Defendant.Name.Last.Page;
            }
            if (decodedObject is IDecodedVin || decodedObject is IDecodedStateDecal)
            {
                return IncidentInputs.Vehicle.VIN.Page;
            }
            if (decodedObject is IDecodedTag)
            {
                return IncidentInputs.Vehicle.Tag.Number.Page;
            }
            if (decodedObject is IDecodedVehicleRegistration)
            {
                return IncidentInputs.Vehicle.Make.Page;
            }
            // Printer configuration scans are recognised but never have a ticket page.
            if (decodedObject is Decoding.Configuration.Printer.IDecodedPrinterConfiguration)
            {
                throw new NotSupportedException();
            }

            // Any other decoded type is unmapped, so a new IDecodedObject kind needs a branch
            // here.
            throw new NotImplementedException();
        }
        #endregion

        #region custom lookup methods

        private Func<Ordinance, bool> GetOrdinanceSelector()
        {
            // Active is compared as a nullable, so an ordinance whose Active is null is excluded
            // in both district and non-district mode.
            return x => IsDistrict
                            ? ((bool?)x.Active == true && IsOrdinanceDistrict(x))
                            : ((bool?)x.Active == true && !IsOrdinanceDistrict(x));
        }

        /// <summary>
        /// Gets a CustomLookup value by its name and casts it to a specific type.
        /// </summary>
        /// <typeparam name="T">The type to cast the lookup value to.</typeparam>
        /// <param name="key">The name or description of the custom lookup.</param>
        /// <returns>The cast CustomLookup value.</returns>
        protected T LoadCustomLookupValue<T>(string key)
            where T : IXmlConvertable
        {
            // The category is read from the parameter metadata on CustomLookup.Type, so the key is
            // resolved in the same category that stored lookups use.
            string category = Parameter.GetParameterCategory((typeof(CustomLookup).GetProperty("Type")));
            return LoadCustomLookupValue<T>(Parameter.Lookup(category, key));
        }

        /// <summary>
        /// Gets a CustomLookup value by its type and casts it to a specific type.
        /// </summary>
        /// <typeparam name="T">The type to cast the lookup value to.</typeparam>
        /// <param name="customLookupType">The type of the custom lookup.</param>
        /// <returns>The cast CustomLookup value.</returns>
        protected T LoadCustomLookupValue<T>(Parameter customLookupType)
            where T : IXmlConvertable
        {
            CustomLookup item = LoadModuleCustomLookup(customLookupType);
            return item.ValueAs<T>();
        }

        /// <summary>
        /// Loads a CustomLookup value by its name and wraps the values in a LookupTable object.
        /// </summary>
        /// <typeparam name="TRow">The type of the rows in the LookupTable.</typeparam>
        /// <typeparam name="TColumn">The type of the columns in the LookupTable.</typeparam>
        /// <typeparam name="TCell">The type of the cells in the LookupTable.</typeparam>
        /// <param name="key">The name or description of the custom lookup.</param>
        /// <returns></returns>
        protected LookupTable<TRow, TColumn, TCell> LoadLookupTable<TRow, TColumn, TCell>(string key)
        {
            string category = Parameter.GetParameterCategory((typeof(CustomLookup).GetProperty("Type")));
            return LoadLookupTable<TRow, TColumn, TCell>(Parameter.Lookup(category, key));
        }

        /// <summary>
        /// Loads a CustomLookup value by its type and wraps the values in a LookupTable object.
        /// </summary>
        /// <typeparam name="TRow">The type of the rows in the LookupTable.</typeparam>
        /// <typeparam name="TColumn">The type of the columns in the LookupTable.</typeparam>
        /// <typeparam name="TCell">The type of the cells in the LookupTable.</typeparam>
        /// <param name="customLookupType">The type of the custom lookup.</param>
        /// <returns></returns>
        protected LookupTable<TRow, TColumn, TCell> LoadLookupTable<TRow, TColumn, TCell>(Parameter customLookupType)
        {
            // The stored value is first read as an untyped LookupTable and then wrapped with the
            // requested row, column and cell types.
            LookupTable value = LoadCustomLookupValue<LookupTable>(customLookupType);
            return new LookupTable<TRow, TColumn, TCell>(value);
        }

        private static CustomLookup LoadModuleCustomLookup(Parameter customLookupType)
        {
            if (customLookupType == null)
            {
                throw new ArgumentNullException("customLookupType");
            }

            CustomLookup searchValue = new CustomLookup
            {
                Type = customLookupType
            };
            // Single throws when no lookup of this type exists for the current user, and also when
            // more than one exists.
            return DataAccessLocal.Select(User.CurrentUserId, searchValue).Single();
        }

        #endregion

        #region DeleteSelectedIfAny

        private static void DeleteSelectedIfAny(ViolationList violationList)
        {
            ViolationDataSnapshot selectedViolation = violationList.SelectedViolation;
            if (selectedViolation == null)
            {
                // Thrown as a validation error, so callers can treat it as a user message rather
                // than a fault.
                throw new System.ComponentModel.DataAnnotations.ValidationException("Please select an item from the list in order to perform this action.");
            }

            if (MessageHandler.ShowQuestion("Are you sure you want to delete this item?", "Delete Ticket", QuestionType.YesNo) == QuestionResult.Yes)
            {
                // The list is changed only after the user answers Yes; any other answer leaves it
                // untouched.
                violationList._Violations.Remove(selectedViolation);
                // Reselecting on an empty list is skipped, so deleting the last violation leaves
                // nothing selected.
                if (violationList._Violations.Count > 0)
                {
                    violationList.SelectLastItem();
                }
            }
        }

        #endregion

        #region GetNumberOfTicketsWritten

        private static int GetNumberOfTicketsWritten(Parameter ticketType, IEnumerable<ViolationDataSnapshot> violations)
        {
            // Matches on Parameter equality, so the count depends on how Parameter compares; an
            // empty sequence gives 0.
            return violations.Count(x => x.TicketType == ticketType);
        }

        #endregion

        #region DisposePreviousTicketControl

        private static void DisposePreviousTicketControl(PreviousTicketsControl value)
        {
            // The dispose is routed through UiThread, so the control is released on the UI thread
            // even when called from another thread.
            UiThread.Invoke(DisposePreviousTicketControlUiThread, value);
        }

        private static void DisposePreviousTicketControlUiThread(PreviousTicketsControl value)
        {
            value.Dispose();
        }

        #endregion

        #region GetAvailableDates
        public override int GetNextIndex(int pageIndex)
        {
            // For parking tickets, the page right after the "ID" page is skipped; for example,
            // index 3 named "ID" goes to 5. The name match ignores case.
            if (IncidentInputs.IsParking.Value && Pages[pageIndex].PageDesc.Equals("ID", StringComparison.CurrentCultureIgnoreCase))
            {
                return pageIndex + 2;
            }
            else
            {
                return pageIndex + 1;
            }
        }

        public override int GetBackIndex(int pageIndex)
        {
            // Back always steps one page, so from a skipped parking page's successor it lands on
            // the skipped page.
            return pageIndex - 1;
        }
        #endregion

        #region special methods

        #region ParseTwoValues

        protected static Tuple<T1, T2> PipeParse<T1, T2>(string value)
        {
            // Extra segments are ignored, so "1|2|3" parsed as two values gives (1, 2); a null
            // value throws before the format check.
            string[] parts = value.Split('|');

            T1 v1;
            T2 v2;
            // Each segment must parse as its target type; any failure, or fewer than two segments,
            // is reported as one FormatException naming the whole input.
            if (parts.Length < 2 || !Parse.TryParse(parts[0], out v1) || !Parse.TryParse(parts[1], out v2))
            {
                throw new FormatException($"Unable to parse \"{value}\"");
            }

            return new Tuple<T1, T2>(v1, v2);
        }
        #endregion

        #region ParseThreeValues

        protected static Tuple<T1, T2, T3> PipeParse<T1, T2, T3>(string value)
        {
            // Segments beyond the third are ignored; "a|b" fails the length check.
            string[] parts = value.Split('|');

            T1 v1;
            T2 v2;
            T3 v3;
            if (parts.Length < 3 || !Parse.TryParse(parts[0], out v1) || !Parse.TryParse(parts[1], out v2) || !Parse.TryParse(parts[2], out v3))
            {
                throw new FormatException($"Unable to parse \"{value}\"");
            }

            return new Tuple<T1, T2, T3>(v1, v2, v3);
        }
        #endregion

        #region ParseFourValues

        protected static Tuple<T1, T2, T3, T4> PipeParse<T1, T2, T3, T4>(string value)
        {
            // Segments beyond the fourth are ignored; each of the first four must parse as its
            // type.
            string[] parts = value.Split('|');

            T1 v1;
            T2 v2;
            T3 v3;
            T4 v4;
            if (parts.Length < 4 || !Parse.TryParse(parts[0], out v1) || !Parse.TryParse(parts[1], out v2) || !Parse.TryParse(parts[2], out v3) || !Parse.TryParse(parts[3], out v4))
            {
                throw new FormatException($"Unable to parse \"{value}\"");
            }

            return new Tuple<T1, T2, T3, T4>(v1, v2, v3, v4);
        }
        #endregion

        #endregion

        #endregion
    }
}
