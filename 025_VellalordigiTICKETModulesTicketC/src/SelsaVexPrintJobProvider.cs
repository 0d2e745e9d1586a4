/*
 * Builds the print job for one incident ticket. GetPrintJob picks a copy count, adds a front page
 * for each copy and, depending on paper format and ticket facts, a second page, then attaches
 * parameters for the template. The paper format comes from the incident's Category3 key, which the
 * two format checks compare with "8.5x11 Paper" and "4x12 Paper", with or without double quotes.
 * Page 2 is either added as a section on the front page, printed as a separate page after each
 * front page, or left out. Both page-2 decisions read the same format checks and the
 * pre-printed-back flag, so they must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
	[IsValidForCustomers(new string[] { "SelsaVex" })]
	public class SelsaVexPrintJobProvider : TicketPrintJobProvider
	{
		#region Constructor
		public SelsaVexPrintJobProvider() : base() { }
		#endregion Constructor
		
		#region Constants
		
		// --- Page Sections ---
		private const string PRINT_PAGE_SECTION_NAME_STANDARD = @"STANDARD";
		private const string PRINT_PAGE_SECTION_NAME_PAGE2 = @"PAGE2";
		private const string PRINT_PAGE_SECTION_NAME_WEBSITE_BACK = @"BACK";
		// While this is true, page 2 is rendered from the BACK section instead of PAGE2.
		private bool PrintLogic_Page2_UseWebsiteBack = true;
		// While this is true, 4x12 paper gets no page 2 at all, because both page-2 decisions
		// return false for that format.
		private bool PrintLogic_Page2_CustomerHasPrePrintedBack_For_4x12_Paper = true;
		
		// --- PrintLogic Parameters ---
		private const string PRINT_PARAMETER_CATEGORY = "PrintLogic";
		
		// Number of Copies
		private const string PRINT_PARAMETER_KEY_SERVER = "SERVERPRINTCOPIES";
		private const string PRINT_PARAMETER_KEY_LAPTOP = "LAPTOPPRINTCOPIES";
		private const string PRINT_PARAMETER_KEY_TABLET = "TABLETPRINTCOPIES";
		// Fallback used when the copy-count parameter is missing or its text cannot be parsed.
		private const int PRINT_PARAMETER_DEFAULT_NUMBER_OF_COPIES = 1;

		// --- IncidentCategories3 Parameters ---
		private const string INCIDENT_CATEGORY_3_PARAMETER_CATEGORY = "IncidentCategories3";
		
		// Example: '8.5x11 Paper' and '4x12 Paper'
		private const string INCIDENT_CATEGORY_3_PARAMETER_8POINT5INCH_X_11INCH_PAPER = @"8.5x11 Paper";
		private const string INCIDENT_CATEGORY_3_PARAMETER_4INCH_X_12INCH_PAPER = @"4x12 Paper";
		
		// --- TicketResolution Parameters ---
		private const string TICKET_RESOLUTION_PARAMETER_CATEGORY = "TicketResolutions";
		
		// Example: '%key=ARRESTED%'
		private const string TICKET_RESOLUTION_PARAMETER_KEY_ARRESTED = @"ARRESTED";
		#endregion Constants
		
		#region Public Methods
		public override Vellalor.digiTICKET.Printing.PrintJobs.IPrintJob<Incident> GetPrintJob(Vellalor.digiTICKET.Printing.PrintContext<Incident> value)
		{
			var result = new PrintJob<Incident>();
			
			// Determine if there is more than one copy of the front page
			int numberOfCopies = (this.IsSingleCopyCondition(value))
				? 1
				: this.GetPrintJobNumberOfCopies(value);
			
			// Warnings-only, parking and arrested incidents force one copy; otherwise the
			// configured count applies. Each copy appends its own front page, followed by its own
			// page 2 when that page is separate, so two copies give Front, Page2, Front, Page2. A
			// parsed count of 0 or less adds no pages.
			for (int i = 0; i < numberOfCopies; i++)
			{
				result.Add(this.GetFrontPage(value));
				
				// Page 2 is added here only when it is printed and separate; the in-page case is
				// handled in GetFrontPage, so exactly one of the two places adds it.
				if (this.IsPrintPage2WithThisPrintJob(value)
					&& this.IsPrintPage2OnSeparatePage(value))
				{
					result.Add(this.GetSecondPage(value));
				}
			}
			
			// Additional parameters for the template
			result.Parameters["IncidentGroupName"] = this.GetIncidentGroupName(value).ToUpperInvariant();
			// Booleans go to the template as lowercase "true"/"false" strings. The day of week is
			// the DayOfWeek enum name, such as "Monday". The paper format is empty when neither
			// known format matched.
			result.Parameters["TabletMode"] = this.GetTabletMode().ToString().ToLower();
			result.Parameters["IncidentDayOfWeek"] = this.GetIncidentDateDayOfWeek(value);
			result.Parameters["PrinterTest"] = this.GetIsPrinterTest(value).ToString().ToLower();
			result.Parameters["PrintPaperFormat"] = this.GetPrintPaperFormatNameWithoutQuotes(value);

			return result;
		}
		#endregion Public Methods

		#region Print Definition Airship Page and Section Helpers
		private string GetPageSectionNameStandard()
		{
			return PRINT_PAGE_SECTION_NAME_STANDARD;
		}

		private string GetPageSectionNamePage2()
		{
			if (this.PrintLogic_Page2_UseWebsiteBack)
			{
				return PRINT_PAGE_SECTION_NAME_WEBSITE_BACK;
			}
			else
			{
				return PRINT_PAGE_SECTION_NAME_PAGE2;
			}
		}
		#endregion Print Definition Airship Page and Section Helpers

		#region Printing
		// The front page always holds the STANDARD section. Page 2 is added as a second section on
		// this same page when it is printed but not separate, for example on 8.5x11 paper.
		private Page GetFrontPage(PrintContext<Incident> value)
		{
			var result = new Page
			{
				HorizontalAlignment = StringAlignment.Center,
				VerticalAlignment = StringAlignment.Near
			};
			result.Add(new Section(this.GetPageSectionNameStandard()));
			
			if (this.IsPrintPage2WithThisPrintJob(value)
				&& !this.IsPrintPage2OnSeparatePage(value))
			{
				result.Add(new Section(this.GetPageSectionNamePage2()));
			}

			return result;
		}

		private Page GetSecondPage(PrintContext<Incident> value)
		{
			var result = new Page
			{
				HorizontalAlignment = StringAlignment.Center,
				VerticalAlignment = StringAlignment.Near
			};
			result.Add(new Section(this.GetPageSectionNamePage2()));
			
			return result;
		}

		// Reads PrintLogic/LAPTOPPRINTCOPIES, or TABLETPRINTCOPIES when AppConfig reports tablet
		// mode, and parses the parameter text. A missing parameter or unparseable text yields 1;
		// for example, tablet mode with text "3" gives 3 copies.
		private int GetPrintJobNumberOfCopies(PrintContext<Incident> value)
		{
			string printParamCategory = String.Empty;
			string printParamKey = String.Empty;
			printParamCategory = SelsaVexPrintJobProvider.PRINT_PARAMETER_CATEGORY;
			printParamKey = SelsaVexPrintJobProvider.PRINT_PARAMETER_KEY_LAPTOP;
			if (this.GetTabletMode())
			{
				printParamKey = SelsaVexPrintJobProvider.PRINT_PARAMETER_KEY_TABLET;
			}

			IParameter parameter;
			int numberOfCopies;
			if (ParameterCache.Default.TryLookup(printParamCategory, printParamKey, out parameter))
			{
				if (!Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(parameter.Text, out numberOfCopies))
				{
					numberOfCopies = SelsaVexPrintJobProvider.PRINT_PARAMETER_DEFAULT_NUMBER_OF_COPIES;
				}
			}
			else
			{
				numberOfCopies = SelsaVexPrintJobProvider.PRINT_PARAMETER_DEFAULT_NUMBER_OF_COPIES;
			}
			return numberOfCopies;
		}
		#endregion Printing
		
		#region Decision Helpers
		// Only the first ticket's court is checked: a court type key of DISTRICT, in any letter
		// case, makes this true and suppresses page 2. It is false when tickets, court or court
		// type are absent.
		private bool IsTicketDistrictCourtTicket(PrintContext<Incident> value)
		{
			bool result = false;
			if (value != null && value.DataObject != null && value.DataObject.Tickets != null
				&& value.DataObject.Tickets.Count > 0)
			{
				if (value.DataObject.Tickets[0].Court != null && value.DataObject.Tickets[0].Court.CourtType != null)
				{
					if (value.DataObject.Tickets[0].Court.CourtType.Key.Equals(@"DISTRICT", StringComparison.CurrentCultureIgnoreCase))
					{
						result = true;
					}
				}
			}

			return result;
		}
		
		// Only the first ticket's IsParking flag decides; a null flag counts as not parking.
		private bool IsTicketParkingTicket(PrintContext<Incident> value)
		{
			return (value != null && value.DataObject != null
				&& value.DataObject.Tickets.Count > 0)
				? value.DataObject.Tickets[0].IsParking ?? false
				: false;
		}
		
		// An incident without tickets yields false, because All would return true on an empty
		// list. A null IsWarning counts as not a warning.
		private bool AreAllTicketsWarnings(PrintContext<Incident> value)
		{
			bool result = false;
			
			if (value != null)
			{
				var incident = value.DataObject;
				if (incident != null && incident.Tickets.Any())
				{
					result = incident.Tickets.All(x => x.IsWarning ?? false);
				}
			}
			
			return result;
		}
		
		// True as soon as the incident holds at least one photo; false for a null context or a
		// null incident.
		private bool AnyPhotosExist(PrintContext<Incident> value)
		{
			bool result = false;

			if (value != null)
			{
				Incident incident = value.DataObject;
				if (incident != null && incident.Photos.Count > 0)
				{
					result = true;
				}
			}

			return result;
		}
		
		/// <summary>
		/// Only one copy of the ticket should be printed
		/// </summary>
		protected bool IsSingleCopyCondition(PrintContext<Incident> value)
		{
			// Any one of these three conditions reduces the job to a single copy, whatever count
			// is configured.
			return this.AreAllTicketsWarnings(value)
				|| this.IsTicketParkingTicket(value)
				|| this.IsTicketResolutionArrested(value);
		}
		
		// Compares the incident's resolution key with the key of the TicketResolutions/ARRESTED
		// parameter, ignoring case. If that parameter is not in the cache, or the incident has no
		// resolution, the result is false.
		private bool IsTicketResolutionArrested(PrintContext<Incident> value)
		{
			bool result = false;
			
			if (value != null)
			{
				IParameter ticketResolutionParam;
				if (ParameterCache.Default.TryLookup(SelsaVexPrintJobProvider.TICKET_RESOLUTION_PARAMETER_CATEGORY,
					SelsaVexPrintJobProvider.TICKET_RESOLUTION_PARAMETER_KEY_ARRESTED,
					out ticketResolutionParam))
				{
					if (value.DataObject != null && value.DataObject.Resolution != null
						&& value.DataObject.Resolution.Key.Equals(ticketResolutionParam.Key,
							StringComparison.CurrentCultureIgnoreCase))
					{
						result = true;
					}
				}
			}
			
			return result;
		}
		
		// True whenever AdditionalData holds a non-empty exporter entry.
		protected bool IsPrintJobForExporter(PrintContext<Incident> value)
		{
			bool result = false;

			string exporterName = this.GetExporterName(value);
			if (!String.IsNullOrEmpty(exporterName))
			{
				result = true;
			}

			return result;
		}

		// Matches the exporter entry against the given name, ignoring case; an empty or absent
		// entry never matches.
		protected bool IsPrintJobForExporter(PrintContext<Incident> value, string exporterName)
		{
			bool result = false;

			string checkExporterName = this.GetExporterName(value);
			if (!String.IsNullOrEmpty(checkExporterName) && 0 == String.Compare(checkExporterName, exporterName, true))
			{
				result = true;
			}

			return result;
		}
		#endregion Decision Helpers
		
		#region Print Element Value Helpers
		// Takes the first key equal to "exporter" in any case that has a non-empty value; a match
		// with an empty value lets a later match fill in. Any exception while enumerating is
		// swallowed, and whatever was found so far is returned.
		protected string GetExporterName(PrintContext<Incident> value)
		{
			string result = String.Empty;

			try
			{
				if (value != null && value.AdditionalData != null)
				{
					foreach (KeyValuePair<string, string> kvp in value.AdditionalData)
					{
						if (String.IsNullOrEmpty(result) && 0 == String.Compare(kvp.Key, "exporter", true))
						{
							result = kvp.Value;
						}
					}
				}
			}
			catch
			{ }

			return result;
		}

		// Empty when the incident or its group is missing or the group name is empty.
		protected string GetIncidentGroupName(PrintContext<Incident> value)
		{
			string result = String.Empty;
			if (value != null && value.DataObject != null && value.DataObject.Group != null
				&& !String.IsNullOrEmpty(value.DataObject.Group.Name))
			{
				result = value.DataObject.Group.Name;
			}
			
			return result.ToUpper();
		}

		protected string GetIncidentDateDayOfWeek(PrintContext<Incident> value)
		{
			string result = String.Empty;

			if (value != null)
			{
				var incident = value.DataObject;
				if (incident != null && incident.IncidentDate != null && incident.IncidentDate.HasValue)
				{
					result = incident.IncidentDate.Value.DayOfWeek.ToString();
				}
			}

			return result;
		}

		// Checks run in order. A printer test or a district-court ticket drops page 2; 8.5x11
		// paper keeps it; 4x12 paper keeps it only when there is no pre-printed back. Any other
		// format falls through with the initial true, so page 2 is printed. Example: Category3 key
		// "4x12 Paper" with the pre-printed-back flag set gives false.
		private bool IsPrintPage2WithThisPrintJob(PrintContext<Incident> value)
		{
			bool isPrintPaperFormat8Point5Inchx11InchPaper = this.IsPrintPaperFormat8Point5Inchx11InchPaper(value);
			bool isPrintPaperFormat4Inchx12InchPaper = this.IsPrintPaperFormat4Inchx12InchPaper(value);
			
			bool result = true;
			if (this.GetIsPrinterTest(value))
			{
				result = false;
			}
			else if (this.IsTicketDistrictCourtTicket(value))
			{
				result = false;
			}
			else if (isPrintPaperFormat8Point5Inchx11InchPaper)
			{
				result = true;
			}
			else if (isPrintPaperFormat4Inchx12InchPaper)
			{
				if (this.PrintLogic_Page2_CustomerHasPrePrintedBack_For_4x12_Paper)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			
			return result;
		}

		// Page 2 is separate only for 4x12 paper without a pre-printed back; 8.5x11 and
		// unrecognised formats put it on the front page.
		private bool IsPrintPage2OnSeparatePage(PrintContext<Incident> value)
		{
			bool isPrintPaperFormat8Point5Inchx11InchPaper = this.IsPrintPaperFormat8Point5Inchx11InchPaper(value);
			bool isPrintPaperFormat4Inchx12InchPaper = this.IsPrintPaperFormat4Inchx12InchPaper(value);
			
			bool result = false;
			if (isPrintPaperFormat8Point5Inchx11InchPaper)
			{
				result = false;
			}
			else if (isPrintPaperFormat4Inchx12InchPaper)
			{
				if (this.PrintLogic_Page2_CustomerHasPrePrintedBack_For_4x12_Paper)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			
			return result;
		}

		// Starts at true, so a missing context, incident or Category3 counts as 8.5x11. Only a
		// Category3 key that matches neither directly nor after removing double quotes returns
		// false; a key written with surrounding quotes matches once they are removed.
		protected bool IsPrintPaperFormat8Point5Inchx11InchPaper(PrintContext<Incident> value)
		{
			bool result = true;
			
			if (value != null)
			{
				Incident incident = value.DataObject;
				if (incident != null)
				{
					if (incident.Category3 != null)
					{
						if (incident.Category3.Key.Equals(SelsaVexPrintJobProvider.INCIDENT_CATEGORY_3_PARAMETER_8POINT5INCH_X_11INCH_PAPER, StringComparison.CurrentCultureIgnoreCase))
						{
							result = true;
						}
						else if (incident.Category3.Key.Replace("\"","").Equals(SelsaVexPrintJobProvider.INCIDENT_CATEGORY_3_PARAMETER_8POINT5INCH_X_11INCH_PAPER.Replace("\"",""), StringComparison.CurrentCultureIgnoreCase))
						{
							result = true;
						}
						else
						{
							result = false;
						}
					}
				}
			}
			
			return result;
		}

		// Unlike the 8.5x11 check, this one defaults to false, so an incident without a Category3
		// key counts as 8.5x11 and not 4x12.
		protected bool IsPrintPaperFormat4Inchx12InchPaper(PrintContext<Incident> value)
		{
			bool result = false;
			
			if (value != null)
			{
				Incident incident = value.DataObject;
				if (incident != null)
				{
					if (incident.Category3 != null)
					{
						if (incident.Category3.Key.Equals(SelsaVexPrintJobProvider.INCIDENT_CATEGORY_3_PARAMETER_4INCH_X_12INCH_PAPER, StringComparison.CurrentCultureIgnoreCase))
						{
							result = true;
						}
						else if (incident.Category3.Key.Replace("\"","").Equals(SelsaVexPrintJobProvider.INCIDENT_CATEGORY_3_PARAMETER_4INCH_X_12INCH_PAPER.Replace("\"",""), StringComparison.CurrentCultureIgnoreCase))
						{
							result = true;
						}
					}
				}
			}
			
			return result;
		}
		
		// The 8.5x11 check runs first, so it also wins when Category3 is missing; an unrecognised
		// key gives an empty string.
		protected string GetPrintPaperFormatNameWithoutQuotes(PrintContext<Incident> value)
		{
			string result = string.Empty;

			if (this.IsPrintPaperFormat8Point5Inchx11InchPaper(value))
			{
				result = SelsaVexPrintJobProvider.INCIDENT_CATEGORY_3_PARAMETER_8POINT5INCH_X_11INCH_PAPER.Replace("\"","");
			}
			else if (this.IsPrintPaperFormat4Inchx12InchPaper(value))
			{
				result = SelsaVexPrintJobProvider.INCIDENT_CATEGORY_3_PARAMETER_4INCH_X_12INCH_PAPER.Replace("\"","");
			}
			
			return result;
		}

		protected bool GetTabletMode()
		{
			return AppConfig.IsTablet;
		}

		// A printer test is any context without an incident or without tickets. It suppresses page
		// 2 and is passed to the template as PrinterTest.
		protected bool GetIsPrinterTest(PrintContext<Incident> value)
		{
			bool result = false;
			// if there are no tickets => it's a printer test
			if (value == null || value.DataObject == null || !value.DataObject.Tickets.Any())
			{
				result = true;
			}
			
			return result;
		}
		#endregion Print Element Value Helpers
	}
}
