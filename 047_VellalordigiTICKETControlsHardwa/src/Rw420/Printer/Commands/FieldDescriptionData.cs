using System.Linq;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
    /// <summary>
    /// Stores field number and name from the form
    /// </summary>
    class FieldDescriptionData
    {
        #region Constructors

        /// <summary>
        /// Saving field number and name
        /// </summary>
        /// <param name="fieldNumber">Field Number</param>
        /// <param name="fieldName">Field Name</param>
        public FieldDescriptionData(int fieldNumber, string fieldName)
        {
            // Values are stored as given without checks, so a null name or negative number passes
            // through; private setters keep both fixed afterwards.
            Number = fieldNumber;
            Name = fieldName;
        }

        #endregion

        #region Properties

        public string Name { get; private set; }
        public int Number { get; private set; }

        #endregion
    }
}
