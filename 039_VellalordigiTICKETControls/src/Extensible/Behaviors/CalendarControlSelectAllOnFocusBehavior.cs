/*
 * Attaches, detects and removes a select-all-on-focus behavior on an ExtensibleCalendarControl by
 * keeping an extension object in the control's Extensions collection. The generic class supplies
 * only the SelectAll step, which calls the calendar control's own SelectAll; everything else comes
 * from SelectAllOnFocusBehaviorBase.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public static class CalendarControlSelectAllOnFocusBehavior
	{
		public static void AddSelectAllOnFocusBehavior(this ExtensibleCalendarControl source)
		{
			if (null == source) throw new ArgumentNullException("source");
			source.Extensions.Add(new CalendarControlSelectAllOnFocusBehavior<ExtensibleCalendarControl>());
		}

		public static bool ContainsSelectAllOnFocusBehavior(this ExtensibleCalendarControl source)
		{
			if (null == source) throw new ArgumentNullException("source");
			return source.Extensions.Contains<ExtensibleCalendarControl, CalendarControlSelectAllOnFocusBehavior<ExtensibleCalendarControl>>();
		}

		public static bool RemoveSelectAllOnFocusBehavior(this ExtensibleCalendarControl source)
		{
			if (null == source) throw new ArgumentNullException("source");
			// Removes every attached instance of the behavior, then reports true when at least one
			// was removed and false when none was attached.
			return source.Extensions.RemoveAll(x => x is CalendarControlSelectAllOnFocusBehavior<ExtensibleCalendarControl>) > 0;
		}
	}

	/// <summary>
	/// The type argument must be a CalendarControl that is also its own extensible object;
	/// ExtensibleCalendarControl is the one used by the methods above.
	/// </summary>
	internal class CalendarControlSelectAllOnFocusBehavior<TComponent>
		: SelectAllOnFocusBehaviorBase<TComponent>
		where TComponent : CalendarControl, IExtensibleObject<TComponent>
	{
		protected override void SelectAll(TComponent control)
		{
			control.SelectAll();
		}
	}
}
