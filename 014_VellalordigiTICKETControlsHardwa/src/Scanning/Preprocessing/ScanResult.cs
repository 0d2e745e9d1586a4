/*
 * A mutable pair of a command flag and the produced bytes; callers treat a result as usable only
 * when ResultBytes is not null.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing
{
    public class ScanResult : IScanResult
    {
        #region Constructors and Destructors

        public ScanResult(bool isCommand, byte[] result)
        {
            IsCommand = isCommand;
            ResultBytes = result;
        }

        #endregion

        #region IScanResult

        public bool IsCommand { get; set; }

        public byte[] ResultBytes { get; set; }

        #endregion
    }
}
