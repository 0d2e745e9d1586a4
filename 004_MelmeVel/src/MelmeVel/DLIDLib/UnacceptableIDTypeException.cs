using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib
{
	/// <summary>Occurs if the user tries to open a type of ID that isn't accepted as a valid ID</summary>
	public class UnacceptableIDTypeException : DLIDLibException
	{

		/// <summary>Local version of ID</summary>
		private IIdentification localID;

		/// <summary>Constructor called when the ID is not permitted</summary>
		/// <param name="tid">ID of the document that causes the exception</param>
        internal UnacceptableIDTypeException(IIdentification tid) : this(StringTable.iv(13034), tid)
		{
		}

		/// <summary>Constructor called when the ID is not permitted, but with a specific error message</summary>
		/// <param name="pMessage">Alternate error message</param>
		/// <param name="pID">ID of the document causing the exception</param>
        internal UnacceptableIDTypeException(string pMessage, IIdentification pID) : base(pMessage)
		{
            // The ID is kept so a caller catching this exception can inspect which document was
            // refused.
            localID = pID;
		}

		/// <summary>Returns the ID object that's not allowed</summary>
		public IIdentification ID {
			get { return localID; }
		}
	}
}
