/*
 * Groups a form's driver-license inputs (number, state, class, expiration, restrictions,
 * endorsements) into one collection and fills them from a decoded license. The short constructor
 * binds each part to its named control, and the long one accepts ready-made parts and rejects any
 * null. TrySetValue pushes each decoded field into its part and reports whether any part took a
 * value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace  Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
	public class DriverLicenseInputCollection : InputInfo
	{
		/// <summary>
		/// Control names the short constructor binds each part to.
		/// </summary>
		public const string DL_CLASS_INPUT_NAME = "cboDLClass";
		public const string DL_NUMBER_INPUT_NAME = "txtDLNumber";
		public const string DL_STATE_INPUT_NAME = "ddlDLState";
		public const string ENDORSEMENT_INPUT_NAME = "txtEndorsement";
		public const string EXP_MONTH_INPUT_NAME = "ddlExpMonth";
		public const string EXP_YEAR_INPUT_NAME = "cboExpYear";
		public const string RESTRICTIONS_INPUT_NAME = "txtRestrictions";

		/// <summary>
		/// Adds the six license parts to whatever the base collection enumerates.
		/// </summary>
		protected override IEnumerable<IInputInfo> AllInputs
		{
			get
			{
				return base.AllInputs.Concat(new IInputInfo[]
				{
					Class,
					Endorsement,
					Expiration,
					Number,
					Restriction,
					State
				});
			}
		}

		public IInputInfo<string> Class
		{
			get;
			private set;
		}

		public IInputInfo<string> Endorsement
		{
			get;
			private set;
		}

		public MonthYearInputCollection Expiration
		{
			get;
			private set;
		}

		public IInputInfo<string> Number
		{
			get;
			private set;
		}

		public IInputInfo<string> Restriction
		{
			get;
			private set;
		}

		public IInputInfo<IParameter> State
		{
			get;
			private set;
		}

		/// <summary>
		/// Uses no container, and for expiration builds a MonthYearEndInputCollection from the
		/// month and year controls.
		/// </summary>
		public DriverLicenseInputCollection([NotNull] IInputElementsController controller)
			: this(controller, null,
				new InputInfo<string>(controller, DL_NUMBER_INPUT_NAME),
				new InputInfo<IParameter>(controller, DL_STATE_INPUT_NAME),
				new InputInfo<string>(controller, DL_CLASS_INPUT_NAME),
				new MonthYearEndInputCollection(controller, null, EXP_MONTH_INPUT_NAME, EXP_YEAR_INPUT_NAME),
				new InputInfo<string>(controller, RESTRICTIONS_INPUT_NAME),
				new InputInfo<string>(controller, ENDORSEMENT_INPUT_NAME))
		{
		}

		/// <summary>
		/// container may be null; every part must be non-null, or ArgumentNullException is thrown
		/// before any property is set.
		/// </summary>
		public DriverLicenseInputCollection([NotNull] IInputElementsController controller,
											string container,
											[NotNull] IInputInfo<string> number,
											[NotNull] IInputInfo<IParameter> state,
											[NotNull] IInputInfo<string> dlClass,
											[NotNull] MonthYearInputCollection expiration,
											[NotNull] IInputInfo<string> restriction,
											[NotNull] IInputInfo<string> endorsement)
			: base(controller, container)
		{
			if (number == null)
			{
				throw new ArgumentNullException("number");
			}

			if (state == null)
			{
				throw new ArgumentNullException("state");
			}

			if (dlClass == null)
			{
				throw new ArgumentNullException("dlClass");
			}

			if (expiration == null)
			{
				throw new ArgumentNullException("expiration");
			}

			if (restriction == null)
			{
				throw new ArgumentNullException("restriction");
			}

			if (endorsement == null)
			{
				throw new ArgumentNullException("endorsement");
			}

			this.Number = number;
			this.State = state;
			this.Class = dlClass;
			this.Expiration = expiration;
			this.Restriction = restriction;
			this.Endorsement = endorsement;
		}

		public bool TrySetValue(ITypeDescriptorContext context, [NotNull] IDecodedOperator value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// Becomes true once any part accepts a value; it stays false only if every attempted
			// part refuses.
			bool result = false;

			if (value.ExpirationDate != null)
			{
				result = this.Expiration.TrySetValue(context, value.ExpirationDate.Value);
			}

			// The call sits before "|| result" so it always runs; written the other way round, a
			// true result would short-circuit and skip setting this field and the later ones.
			result = this.Number.TrySetValue(context, value.IdNumber) || result;
			// State is set through the untyped IInputInfo interface, which hands Issuer over as an
			// object.
			result = ((IInputInfo)this.State).TrySetValue(context, (object)value.Issuer) || result;

			// Endorsements, restrictions and class are skipped when absent, while IdNumber and
			// Issuer are passed even if null.
			if (value.Endorsements != null)
			{
				result = this.Endorsement.TrySetValue(context, value.Endorsements.Codes) || result;
			}

			if (value.Restrictions != null)
			{
				result = this.Restriction.TrySetValue(context, value.Restrictions.Codes) || result;
			}

			if (value.Class != null)
			{
				result = this.Class.TrySetValue(context, value.Class.Codes) || result;
			}

			return result;
		}
	}
}
