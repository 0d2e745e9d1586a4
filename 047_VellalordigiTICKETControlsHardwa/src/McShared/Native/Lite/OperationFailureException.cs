/*
 * Exception that carries an integer result code with its message; one constructor stores a Result
 * enum value as its integer, the other stores an int as given.
 */
using System;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native;
using Results = Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Result; // the SCNAPI32 result codes, named Result in this part

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite {

	internal class OperationFailureException : Exception {
		public int Result { get; private set; }

		internal OperationFailureException(string sMessage, Results resResults)
			: base(sMessage) {
			this.Result = (int)resResults;
		}
		internal OperationFailureException(string sMessage, int nResults)
			: base(sMessage) {
			this.Result = nResults;
		}

	}


}
