/*
 * Read-only view of a court record: addresses, fees, contact details, docket and lead-day
 * settings, and its list of date rules. County, CourtType and TicketType are parameter objects
 * tagged with the category they draw from, and each is paired with an id property.
 * CountyParameterId alone is nullable.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public interface ICourt : IDataFrameworkServerLookup, IDataFrameworkClientLookup, IExternalMapping {
		Address Address {
			get;
		}

		Nullable<Decimal> AdminFee {
			get;
		}

		String Area {
			get;
		}

		[Supporting.Attributes.ParameterCategory( "Counties" )]
		IParameter County {
			get;
		}

		Nullable<Int32> CountyParameterId {
			get;
		}

		IList<ICourtDateRule> CourtDateRules {
			get;
		}

		Int32 CourtId {
			get;
		}

		[Supporting.Attributes.ParameterCategory( "CourtTypes" )]
		IParameter CourtType {
			get;
		}

		Int32 CourtTypeParameterId {
			get;
		}

		Nullable<Int32> Docket {
			get;
		}

		String EmailAddress {
			get;
		}

		/// <summary>
		/// The new modifier hides any same-named member inherited from the base interfaces, so
		/// access through ICourt sees this nullable declaration.
		/// </summary>
		new Nullable<Boolean> Is5DayWeek {
			get;
		}

		new Nullable<Boolean> IsCustomerEditable {
			get;
		}

		new Nullable<Boolean> IsCustomerVisible {
			get;
		}

		new Nullable<Boolean> IsLead5DayWeek {
			get;
		}

		Nullable<Int32> LeadDays {
			get;
		}

		Address MailingAddress {
			get;
		}

		String Name {
			get;
		}

		new String PrimaryPhoneNumber {
			get;
		}

		new String SecondaryPhoneNumber {
			get;
		}

		[Supporting.Attributes.ParameterCategory( "TicketTypes" )]
		IParameter TicketType {
			get;
		}

		Int32 TicketTypeParameterId {
			get;
		}

		String Url {
			get;
		}
	}
}
