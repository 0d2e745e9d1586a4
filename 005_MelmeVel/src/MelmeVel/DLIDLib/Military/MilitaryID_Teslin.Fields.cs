namespace MelmeVel.DLIDLib.Military
{
    public abstract partial class MilitaryID_Teslin
    {
        public string IdNumber => pdiValue;

        /// <summary>
        /// Reads the fields every Teslin card shares, then the subtype's (ReadSubtypeFields).
        /// Neither copy of the library holds the layout of the shared fields, so such cards are
        /// reported as not parsable.
        /// </summary>
        private void ReadCommonFields()
        {
            throw new InvalidFormatException("The common Teslin card fields cannot be read by this build.");
        }
    }
}
