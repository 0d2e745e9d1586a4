namespace Vellalor.digiTICKET.Printing.SvgRendering.Cpcl
{
    internal partial class SetGetDoCommands
    {
        /// <summary>
        /// Read and write of one variable.
        /// </summary>
        public interface IGetVarSetVarCommand<TValue> : IGetVarCommand<TValue>, ISetVarCommand<TValue>
        {
        }
    }
}
