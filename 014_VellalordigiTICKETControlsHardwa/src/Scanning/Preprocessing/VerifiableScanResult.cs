namespace Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing
{
    /// <summary>
    /// A result that the next scan has to confirm; Key names the command it belongs to.
    /// </summary>
    public class VerifiableScanResult : ScanResult
    {
        public VerifiableScanResult(bool isCommand, byte[] result, string key)
            : base(isCommand, result)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}
