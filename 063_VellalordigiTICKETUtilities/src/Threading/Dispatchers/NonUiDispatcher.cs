/*
 * A background dispatcher whose InvokeRequired is the negation of UiThread.InvokeRequired. It
 * reports that invocation is required exactly when UiThread reports that it is not.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Threading.Dispatchers
{
	internal class NonUiDispatcher: BackgroundDispatcher
	{
		//////////////////////////////////////////////////////
		//	Properties
		//////////////////////////////////////////////////////
		#region Properties
		public override Boolean InvokeRequired
		{
			get { return !UiThread.InvokeRequired; }
		}
		#endregion

		//////////////////////////////////////////////////////
		//	Constructors
		//////////////////////////////////////////////////////
		#region Constructors
		public NonUiDispatcher()
		{
			
		}
		#endregion
	}
}
