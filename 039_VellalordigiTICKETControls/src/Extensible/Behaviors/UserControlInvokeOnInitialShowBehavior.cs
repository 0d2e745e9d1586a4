/*
 * Extension methods that attach a ControlInvokeOnInitialShowBehavior<UserControl> to a
 * UserControl, with an action that either takes no argument or takes the control itself. Both Add
 * overloads hand the behavior the same window message, MESSSAGE. Contains and Remove find the
 * behavior by its type alone.
 */
using System;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public static class UserControlInvokeOnInitialShowBehavior
	{
		#region Methods (5)

	    public static void AddInvokeOnInitialShowBehavior
	    ([NotNull] this UserControl source, Action action)
		{
			if (source == null)
			    throw new ArgumentNullException("source");
		    source.Add(new
		                   ControlInvokeOnInitialShowBehavior<UserControl>
		                   (action, MESSSAGE));
		}

	    public static void AddInvokeOnInitialShowBehavior
	    ([NotNull] this UserControl source,
	     Action<UserControl> action)
		{
			if (source == null)
			    throw new ArgumentNullException("source");
		    source.Add(new
		                   ControlInvokeOnInitialShowBehavior<UserControl>
		                   (action, MESSSAGE));
		}

		public static bool ContainsInvokeOnInitialShowBehavior
		([NotNull] this UserControl source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

            return source.Contains<ControlInvokeOnInitialShowBehavior<UserControl>>
                   ();
		}

		public static bool RemoveInvokeOnInitialShowBehavior
		([NotNull] this UserControl source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

            return source.Remove<ControlInvokeOnInitialShowBehavior<UserControl>>
                   ();
		}

		#endregion

		#region Fields (1)

		/// <summary>
		/// Shared by both Add overloads and internal, so other code in the assembly can refer to
		/// the same message. It is set to the non-client paint message.
		/// </summary>
		internal const WM MESSSAGE = WM.NCPAINT;

		#endregion
	}
}
