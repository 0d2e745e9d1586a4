/*
 * Builds a savable incident from the on-screen inputs and the list of violation snapshots, checks
 * whether a violation may be added, decides which inputs are locked for each lock state, and sends
 * scanned objects to the matching handler. UpdateIncident is the central path: Print and
 * CalculateFine clone ImplementedObject, run UpdateIncident on the clone, then print it or total
 * its fines. For each snapshot in Violations, UpdateIncident calls GetTicketFromViolation, which
 * uses UpdateTicketFromViolation and, for new snapshots, GetCitationNumberInfo. IncidentInputs,
 * Violations and the Officer are shared state that these methods read throughout. Lock-state
 * changes parse the status into a TicketLockEvent and lock the elements that GetLockedElements
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Decoding.Tag;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Modules.Ticket.Controls;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.DataTemplates;
using Vellalor.digiTICKET.Modules.Ticket.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket
{
	using Ticket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

	public abstract partial class Module : Module<Incident>, ITicketModule
	{
		#region Public Methods

		/// <summary>
		/// The incident is passed by ref because the method ends by replacing it with the
		/// CloneForSave result, so callers must use the reference they get back. It requires a
		/// non-null incident with at least one ticket, and that first ticket is the base that every
		/// new ticket is cloned from.
		/// </summary>
		protected virtual void UpdateIncident(ref Incident incident)
		{
			if (incident == null)
			{
				throw new ArgumentNullException("incident");
			}

			if (incident.Vehicle == null)
			{
				// A template vehicle gives UpdateObjectFromInputs an object to write the vehicle
				// inputs into. It is set back to null further down when there is no vehicle
				// involved and no insurance violation.
				incident.Vehicle = Vehicle.GetTemplate(DataFrameworkObject.ClientTemplateParts);
			}

			//could occur if incident template is being used.  The template will 
			//have one ticket automatically created.  The ticket data will be created
			//when the ticket is added to the incident the first time it's updated.
			switch (incident.Tickets.Count)
			{
				case 0:
					throw new InvalidOperationException("Incident does not have tickets");
				case 1:
					break;
				default:
					// With more than one ticket, the first snapshot is loaded back into the
					// inputs, so UpdateObjectFromInputs copies the first violation's values rather
					// than whichever one was last shown.
					LoadViolationDataSnapshot(Violations[0]);
					break;
			}

			// Searches are rebuilt with one row per search type before the inputs are copied, so
			// each bound search input has a row to write into. Rows that were not conducted are
			// removed further down.
			SetupRacialProfileSearches(incident);

			UpdateObjectFromInputs(incident);

			// The base ticket must be captured before the list is cleared. The list is then
			// rebuilt in the order of Violations, with one ticket per snapshot.
			var templateTicket = incident.Tickets[0];

			incident.Tickets.Clear();

			foreach (ViolationDataSnapshot violation in Violations)
			{
				Ticket ticket = GetTicketFromViolation(violation, templateTicket);
				incident.Tickets.Add(ticket);
			}			

			incident.Device = Device.CurrentDevice;
			incident.ModifiedBy = incident.Officer.UserId;
			incident.Group = incident.Officer.PrimaryGroup;

			if (string.IsNullOrEmpty(incident.IncidentKey))
			{
				// The key is generated only when none exists, so edits keep the original key. The
				// "N" format gives 32 hex digits with no hyphens.
				incident.IncidentKey = Guid.NewGuid().ToString("N");
			}

			var isVehicleInvolved = IncidentInputs.Vehicle.IsInvolved.Value;
			var anyInsurance = AnyViolationIsInsurance();
			var isJuvenile = IsJuvenile();
			incident.Defendant.IsJuvenile = isJuvenile;
			if (isJuvenile)
			{
				// The parent address is copied from the defendant only for juveniles, and only
				// when the same-address box is checked.
				if (IncidentInputs.Defendant.Parent.Address.IsSame.Value)
				{
					incident.Defendant.Address.CopyTo(incident.Defendant.Parent.Address);
				}
			}

			IncidentInputs.AtOrNear.CopyTo(incident);
			// The admin fee is computed after the tickets are rebuilt and the location is copied,
			// so GetAdminFee receives the incident with its final ticket list.
			incident.AdminFee = GetAdminFee(incident);

			// An insurance violation keeps the vehicle data even when the vehicle-involved box is
			// clear.
			if (!isVehicleInvolved && !anyInsurance)
			{
				incident.Vehicle = null;
			}
			else
			{
				//if the vehicle is involved in the incident then the vehicle owner is the defendant
				if (incident.Vehicle != null && IncidentInputs.Vehicle != null && IncidentInputs.Vehicle.Owner.IsDefendant.Value)
				{
					//this copies the defendant data over top of the registered owner data.  The owner property
					// only copies a subset of the person data.
					incident.Defendant.CopyNameTo(incident.Vehicle.RegisteredOwner);
				}
			}

			if (incident.RacialProfile != null && incident.RacialProfile.Searches != null)
			{
				CleanupRacialProfileSearches(incident);
			}

			// Empty photo, sketch, voice-note and fingerprint entries are removed before the save
			// clone is made, so they are not carried into the saved incident.
			IncidentHelper.RemoveEmptyBinaryObjects(incident.Photos);
			IncidentHelper.RemoveEmptyBinaryObjects(incident.Sketches);
			IncidentHelper.RemoveEmptyBinaryObjects(incident.VoiceNotes);
			IncidentHelper.RemoveEmptyBinaryObjects(incident.Defendant.Fingerprints);
			incident = incident.CloneForSave(Officer.UserId);
		}

		/// <summary>
		/// Clears the searches and adds one row per SearchTypes parameter. Row j is then the one
		/// just added for parameter j, because the list was emptied first. Nothing happens when the
		/// profile or its search list is null.
		/// </summary>
		protected virtual void SetupRacialProfileSearches(Incident incident)
		{
			if (incident.RacialProfile != null && incident.RacialProfile.Searches != null)
			{
				incident.RacialProfile.Searches.Clear();

				for (int j = 0; j < Parameter.Lookup("SearchTypes").Count; j++)
				{
					Parameter paramer = Parameter.Lookup("SearchTypes")[j];
					incident.RacialProfile.Searches.Add(new RacialProfileSearch());
					incident.RacialProfile.Searches[j].SearchType = paramer;
				}
			}
		}

		protected virtual void CleanupRacialProfileSearches(Incident incident)
		{
			// Only searches with IsConducted equal to true are kept. A null value counts as not
			// conducted.
			incident.RacialProfile.Searches.RemoveAll(x => x.IsConducted == null || x.IsConducted == false);
		}

		/// <summary>
		/// Validation failures do not reach the caller as exceptions. They are passed to
		/// ExceptionHandler and the method returns false. A null value still throws, because that
		/// check sits outside the try.
		/// </summary>
		public bool AddViolation(ViolationDataSnapshot value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			bool returnVal;

			try
			{
				// ticketCount is the number of tickets of this type already in the list. Example:
				// with a separate number per ticket, 3 numbers remaining and 3 already listed
				// gives 3 - 3 = 0, so the violation is rejected.
				int ticketCount = GetNumberOfTicketsWritten(value.TicketType, ViolationList._Violations);
				int ticketsRemaining = ((Officer)User.Current).GetRemainingTicketCount(value.TicketType);

				bool ordinanceExists = ViolationList.ContainsOrdinance(value.Ordinance);
				// An ordinance whose CanAddMultiple is null is treated as not allowing duplicates.
				bool ordinanceAllowsDuplicates = value.Ordinance.CanAddMultiple ?? false;
				if (ordinanceExists && !ordinanceAllowsDuplicates)
				{
					throw new System.ComponentModel.DataAnnotations.ValidationException(
						"This ticket is already in the list of tickets.");
				}

				// The limit is checked against the list view's item count. Example: with a maximum
				// of 5 and 5 items shown, the violation is rejected.
				if (!(ViolationList.ViolationListView.Items.Count < ViolationList.MaxTicketsPerIncident))
				{
					throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
						"You cannot add this violation. You may only have {0} violations per incident.", ViolationList.MaxTicketsPerIncident));
				}

				// When the whole incident shares one citation number, only the officer's remaining
				// count matters, not how many tickets are already listed.
				if (Incident.IsSingleCitationNumberPerIncident && ticketsRemaining <= 0)
				{
					throw new System.ComponentModel.DataAnnotations.ValidationException(
						"You cannot add this violation. You do not have any more ticket numbers available.");
				}

				if (!Incident.IsSingleCitationNumberPerIncident && (ticketsRemaining - ticketCount) <= 0)
				{
					throw new System.ComponentModel.DataAnnotations.ValidationException(
						"You cannot add this violation. You do not have any more ticket numbers available.");
				}

				// Any subclass changes to the snapshot are applied before the inputs are validated
				// and the snapshot is inserted.
				value = ApplyLogicToSnapshot(value);
				ViolationList.ValidateViolationInputs();
				// With a comparer, the snapshot is inserted at its sorted position. Without one,
				// it is appended at the end.
				int insertIndex = ViolationComparer != null ? ViolationList._Violations.GetInsertIndex(value, ViolationComparer) : ViolationList._Violations.Count;
				ViolationList._Violations.Insert(insertIndex, value);				
				returnVal = true;
			}
			catch (Exception ex)
			{
				returnVal = false;
				ExceptionHandler.Handle(ex);
			}

			return returnVal;
		}

		/// <summary>
		/// Saves any properties on the snapshot that aren't on the inputs.
		/// </summary>	
		protected virtual ViolationDataSnapshot ApplyLogicToSnapshot(ViolationDataSnapshot value)
		{
			return value;
		}

		public ViolationDataSnapshot CreateViolationFromInputs(int ordinanceId, ExternalDataTemplate dataTemplate)
		{
			return ViolationDataSnapshot.Create(this, Ordinance.Lookup(ordinanceId), dataTemplate);
		}

		/// <summary>
		/// Update a clone of Incident from violation
		/// </summary>
		private void UpdateTicketFromViolation(ViolationDataSnapshot violation, Ticket ticket)
		{
			ticket.Ordinance = violation.Ordinance;

			// The ticket is made the only ticket of a throwaway incident, so that input bindings,
			// which work against an Incident, read and write this ticket.
			var dummyIncident = Incident.GetTemplate(TemplateParts.None);

			dummyIncident.Tickets.Add(ticket);

			//speeding is the only state that is put in the ticket data template
			//state can be left in the data template, override with defendant data.
			if (!(violation.Ordinance.IsSpeeding ?? false))
				foreach (IInputInfo input in SpeedingInputs.Where(x => x.Binding != null))
				{
					input.ClearValueUsingBinding(dummyIncident);
				}

			UpdateIncidentFromDataTemplate(dummyIncident, violation);

			// These are set after the data template is applied, so the snapshot's warning flag,
			// court and ticket type take precedence over anything the template wrote.
			ticket.IsWarning = violation.IsWarning ?? false;
			ticket.Court = violation.Court;
			ticket.TicketType = violation.TicketType;
		}

		/// <summary>
		/// A name missing from the snapshot is treated as null. Visible items are always written,
		/// even as null, which clears them. Hidden items are written only when the snapshot holds a
		/// non-null value.
		/// </summary>
		protected virtual void UpdateIncidentFromDataTemplate(Incident dummyIncident, ViolationDataSnapshot violation)
		{
			foreach (ExternalDataTemplateItem dataTemplateItem in CreateTicketLookupDataTemplate())
			{
				object itemValue;
				if (!violation.TryGetValue(dataTemplateItem.Name, out itemValue))
				{
					itemValue = null;
				}

				if (dataTemplateItem.IsVisible || itemValue != null)
				{
					dataTemplateItem.GetInputInfo().SetValueUsingBinding(dummyIncident, itemValue);
				}
			}
		}

		private Ticket GetTicketFromViolation(ViolationDataSnapshot violation, Ticket baseTicket)
		{
			Ticket ticket = null;

			// New snapshots get a fresh clone of the base ticket with a new citation number.
			// Existing snapshots update their own ticket and keep its number.
			if (violation.IsNew)
			{
				ticket = baseTicket.Clone();

				UpdateTicketFromViolation(violation, ticket);

				var warning = ticket.IsWarning ?? false;
				// Warnings get no court date and no fine. IsWarning was set just above from the
				// snapshot, with null treated as false.
				ticket.CourtDate = warning ? null : GetCourtDate(violation);
				ticket.Fine = warning ? null : GetFine(violation);
				ticket.IsParking = IncidentInputs.IsParking.Value;
				int? rawCitationNumber;
				string citationNumber;
				GetCitationNumberInfo(violation, out rawCitationNumber, out citationNumber);
				// The raw number is stored as text only when one was issued. CitationNumber is
				// assigned either way, even when it is null.
				if (rawCitationNumber.HasValue)
				{
					ticket.RawCitationNumber = rawCitationNumber.Value.ToString();
				}

				ticket.CitationNumber = citationNumber;
			}
			else
			{
				//if updating, then the violation is already a snapshot of the ticket and we can just return it
				ticket = violation.Ticket;
				UpdateTicketFromViolation(violation, ticket);
			}

			return ticket;
		}

		protected virtual void GetCitationNumberInfo(ViolationDataSnapshot violation, out int? rawCitationNumber, out string citationNumber)
		{
			if (!violation.IsNew)
			{
				throw new InvalidOperationException("Violation already has citation number");
			}

			//find the index inside of just the new violations
			var newViolations = Violations.Where(x => x.IsNew).ToList();
			int violationIndex = newViolations.IndexOf(violation);

			rawCitationNumber = Officer.GetRawCitationNumber(violationIndex, violation.IsWarning ?? false, violation.TicketType);
			// A null incident number is passed as an empty string.
			citationNumber = Officer.GetFormattedCitationNumber(rawCitationNumber, IncidentInputs.IncidentNumber.Value ?? string.Empty, violationIndex, violation.Court);
		}

		public virtual void Print()
		{
			try
			{
				// Pages from the first up to the current one are validated before anything is
				// built. Printing works on a clone, so ImplementedObject is left unchanged. Errors
				// are handled and not rethrown.
				ValidatePageRange(0, CurrentPageIndex);

				Incident incident = ImplementedObject.Clone();
				UpdateIncident(ref incident);
				Print(incident);
			}
			catch(Exception e)
			{
				ExceptionHandler.Handle(e);
			}
		}

		private string CalculateFine()
		{
			string returnVal = string.Empty;

			Incident incident = ImplementedObject.Clone();
			UpdateIncident(ref incident);

			// After UpdateIncident there is one ticket per violation, so an empty Violations list
			// gives an empty string.
			if (incident != null && incident.Tickets.Count > 0)
			{
				returnVal = CalculateFine(incident);
			}

			return returnVal;
		}

		protected virtual string CalculateFine(Incident incident)
		{
			string returnVal;

			if (IncidentHelper.GetIsCourt(incident))
			{
				returnVal = "Court";
			}
			else
			{
				// Null fines and a null admin fee count as 0. Example: fines of 50 and null plus
				// an admin fee of 10 give "60". A court incident returns "Court" instead of a
				// total.
				returnVal = (incident.Tickets.Sum(x => x.Fine ?? 0) + (incident.AdminFee ?? 0)).ToString();
			}

			return returnVal;
		}

		/// <summary>
		/// Finds the ordinance for the specified value from the ordinances for the specified state and jurisdiction.  If one can't be found,
		/// the first ordinance with a matching DefaultValue property is found.
		/// </summary>
		/// <param name="value">The violation</param>
		/// <returns>The ordinance for the violation or if one can't be found, null.</returns>
		public Ordinance FindOrdinance(string value)
		{
			var ordinance = OrdinanceList.FirstOrDefault(x => x.Value == value);
			if (ordinance == null)
			{
				ordinance = OrdinanceList.FirstOrDefault(x => x.DefaultValue == value);
			}

			return ordinance;
		}

		#endregion
		protected bool IsParkingChecked()
		{
			return IncidentInputs.IsParking.Value;
		}

		protected bool IsVehicleInvolvedChecked()
		{
			return IncidentInputs.Vehicle.IsInvolved.Value;
		}

		#region Private Methods

		/// <summary>
		/// New locks nothing. Edit locks everything except comments, voice notes, finish and print.
		/// Finished, on the finished page, locks everything except the elements on the current and
		/// later pages and the signature, photo and print buttons. On any other page, Finished
		/// locks nothing.
		/// </summary>
		protected virtual IEnumerable<InputElement> GetLockedElements(TicketLockEvent status)
		{
			IEnumerable<InputElement> returnVal;
			List<InputElement> exceptions;

			switch (status)
			{
				case TicketLockEvent.New:
				{
					returnVal = new List<InputElement>();
					break;
				}
				case TicketLockEvent.Edit:
				{
					exceptions = new List<InputElement>
					{
						IncidentInputs.Comments.Input,
						IncidentInputs.VoiceNotesButton.Input,
						IncidentInputs.FinishButton.Input,
						IncidentInputs.PrintButton.Input,
					};
					returnVal = AllInputElements.Except(exceptions);
					break;
				}
				case TicketLockEvent.Finished:
				{
					//only show signature as enabled
					if (CurrentPage == FinishedPage)
					{
						// The collection initializer adds the signature and photo inputs after the
						// page elements. Any duplicates do not matter, because Except compares by
						// set.
						exceptions = new List<InputElement>(Pages
							.Skip(CurrentPageIndex)
							.SelectMany(x => x))
						{
							IncidentInputs.Signature.Input,
							IncidentInputs.PhotoButton.Input
						};

						exceptions.Add(IncidentInputs.PrintButton.Input);

						returnVal = AllInputElements.Except(exceptions);
					}
					else
					{
						returnVal = new List<InputElement>();
					}

					break;
				}
				default:
				{
					throw new ArgumentOutOfRangeException("status");
				}
			}

			return returnVal;
		}

		protected override void OnCurrentControlChanged(Vellalor.digiTICKET.Controls.MenuedControl.MenuedUserControlBase oldControl, Vellalor.digiTICKET.Controls.MenuedControl.MenuedUserControlBase newControl)
		{
			base.OnCurrentControlChanged(oldControl, newControl);

			var prev = oldControl as Controls.PreviousTicketsControl;
			if (prev != null && !prev.IsDisposed)
			{
				// A previous-tickets control that is being left is disposed on a background
				// thread, unless it is already disposed.
				BackgroundThread.Invoke(DisposePreviousTicketControl, prev);
			}
		}

		protected override void OnCurrentLockStateChanged(object oldStatus, object newStatus)
		{
			// A null status unlocks every element. Any other status only sets IsLocked to true for
			// the returned elements, so elements locked under an earlier state stay locked.
			if (newStatus == null)
			{
				foreach (InputElement inputElement in AllInputElements)
				{
					inputElement.IsLocked = false;
				}
			}
			else
			{
				TicketLockEvent newLockState;
				try
				{
					newLockState = EnumHelper.Parse<TicketLockEvent>(newStatus);
				}
				catch (Exception e)
				{
					// A status that cannot be parsed is wrapped so that the message names the
					// value received.
					throw new InvalidOperationException(
						string.Format("Unrecogized lock state \"{0}\"", newStatus), e);
				}

				foreach (var inputElement in GetLockedElements(newLockState))
				{
					inputElement.IsLocked = true;
				}
			}
		}


		#endregion

		#region scanning

		private string GetCannotScanMessage()
		{
			var message = "Unable to scan.";

			// The in-progress message is shown once printing has happened or the defendant's
			// last-name input is locked.
			if (HasPrinted ||
				IncidentInputs.Defendant.Name.Last.IsLocked)
			{
				message = "Ticket in progress. Please finish or cancel existing ticket before starting a new one.";
			}

			return message;
		}

		protected override bool CanCreateNewFromScan(IEnumerable<IDecodedObject> decodedObject)
		{
			// Scanning into a new incident is allowed exactly when creating a new one is, whatever
			// was decoded.
			return CanCreateNew;
		}

		/// <summary>
		/// The type tests run in a fixed order, so an object that implements several interfaces
		/// goes to the first match. For example, a driver's license is handled before person. A
		/// handler that returns false produces a ValidationException naming the kind of object.
		/// </summary>
		private void OnScan(IDecodedObject decodedObject)
		{
			IDecodedOperator driversLicense = decodedObject as IDecodedOperator;
			if (driversLicense != null)
			{
				if (!OnScan(driversLicense))
				{
					throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
						"Not a valid {0}.  Please try again.", "Driver's License"));
				}
			}
			else
			{
				IDecodedPerson person = decodedObject as IDecodedPerson;
				if (person != null)
				{
					if (!OnScan(IncidentInputs.Defendant, person))
					{
						throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
							"Not a valid {0}.  Please try again.", "Person"));
					}
				}
				else
				{
					IDecodedVehicleRegistration vehicleRegistration = decodedObject as IDecodedVehicleRegistration;
					if (vehicleRegistration != null)
					{
						if (!OnScan(vehicleRegistration))
						{
							throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
								"Not a valid {0}.  Please try again.", "Vehicle Registration"));
						}
					}
					else
					{
						IDecodedVehicle vehicle = decodedObject as IDecodedVehicle;
						if (vehicle != null)
						{
							if (!OnScan(vehicle))
							{
								throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
									"Not a valid {0}.  Please try again.", "Vehicle"));
							}
						}
						else
						{
							IDecodedStateDecal stateDecal = decodedObject as IDecodedStateDecal;
							if (stateDecal != null)
							{
								if (!OnScan(stateDecal))
								{
									throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
										"Not a valid {0}.  Please try again.", "State Decal"));
								}
							}
							else
							{
								IDecodedDecal decal = decodedObject as IDecodedDecal;
								if (decal != null)
								{
									if (!OnScan(decal))
									{
										throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
											"Not a valid {0}.  Please try again.", "Decal"));
									}
								}
								else
								{
									IDecodedName decodedName = decodedObject as IDecodedName;
									if (decodedName != null)
									{
										if (!OnScan(IncidentInputs.Defendant.Name, decodedName))
										{
											throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
												"Not a valid {0}.  Please try again.", "Name"));
										}
									}
									else
									{
										IDecodedAddress decodedAddress = decodedObject as IDecodedAddress;
										if (decodedAddress != null)
										{
											if (!OnScan(IncidentInputs.Defendant.Address, decodedAddress))
											{
												throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
													"Not a valid {0}.  Please try again.", "Address"));
											}
										}
										else
										{
											IDecodedVin vin = decodedObject as IDecodedVin;
											if (vin != null)
											{
												if (!OnScan(vin))
												{
													throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
														"Not a valid {0}.  Please try again.", "VIN"));
												}
											}
											else
											{
												IDecodedTag tag = decodedObject as IDecodedTag;
												if (tag != null)
												{
													if (!OnScan(tag))
													{
														throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
															"Not a valid {0}.  Please try again.", "Tag Number"));
													}
												}
												else
												{
													// A printer configuration is rejected with a
													// validation message. Any other unrecognised type
													// throws NotSupportedException.
													if (decodedObject is Decoding.Configuration.Printer.IDecodedPrinterConfiguration)
													{
														throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format(
															"Not a valid {0}.  Please try again.", "Printer Configuration"));
													}
													else
													{
														throw new NotSupportedException();
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		#endregion //scanning
	}
}
