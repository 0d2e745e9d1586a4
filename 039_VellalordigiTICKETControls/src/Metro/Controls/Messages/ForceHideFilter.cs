/*
 * Forces windows to stay hidden by intercepting WM_WINDOWPOSCHANGING. It rewrites the WINDOWPOS
 * flags to clear show and set hide, then reports the message as filtered. The constructors always
 * add that message to any given IDs.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Native;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
	internal class ForceHideFilter : MessageFilterBase
	{
		public ForceHideFilter()
			: this(null)
		{

		}
		public ForceHideFilter(IEnumerable<int> messageIds)
			: base(MessageHandlerBase.ConcatMessageIds(messageIds, (int)WM.WINDOWPOSCHANGING))
		{

		}

		protected override bool PreFilterMessage(ref Message m)
		{
			return TryFilter(ref m);
		}

		public static bool TryFilter(ref Message m)
		{
			var filter = m.Msg == (int)WM.WINDOWPOSCHANGING;
			if (filter)
			{
				WmWindowPosChanging(ref m);
			}
			return filter;
		}
		private static void WmWindowPosChanging(ref Message m)
		{
			// WINDOWPOS is copied out of LParam, so StructureToPtr must write the edited flags
			// back.
			var windowPos = (WINDOWPOS)m.GetLParam(typeof(WINDOWPOS));
			windowPos.flags &= ~SWP.SHOWWINDOW;
			windowPos.flags |= SWP.HIDEWINDOW;
			Marshal.StructureToPtr(windowPos, m.LParam, false);
		}
	}
}
