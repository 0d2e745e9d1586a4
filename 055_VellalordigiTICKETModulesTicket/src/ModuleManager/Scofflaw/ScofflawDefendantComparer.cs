using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw
{
	/// <summary>
	/// Two records are the same defendant when name, date of birth and licence number and state
	/// all agree (text ignoring case), so the defendant's tickets are condensed under one row.
	/// </summary>
	internal sealed class ScofflawDefendantComparer : IEqualityComparer<ScofflawDefendant>
	{
		public static readonly ScofflawDefendantComparer Default = new ScofflawDefendantComparer();

		public bool Equals(ScofflawDefendant x, ScofflawDefendant y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			StringComparer text = StringComparer.OrdinalIgnoreCase;
			return text.Equals(x.FirstName, y.FirstName) && text.Equals(x.LastName, y.LastName) && x.DOB == y.DOB &&
				text.Equals(x.DLNumber, y.DLNumber) && text.Equals(x.DLState, y.DLState);
		}

		public int GetHashCode(ScofflawDefendant obj)
		{
			StringComparer text = StringComparer.OrdinalIgnoreCase;
			return obj == null ? 0 : text.GetHashCode(obj.LastName ?? "") ^ text.GetHashCode(obj.DLNumber ?? "") ^ obj.DOB.GetHashCode();
		}
	}
}
