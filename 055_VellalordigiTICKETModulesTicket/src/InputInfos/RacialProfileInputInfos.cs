/*
 * Builds the string inputs for a racial profile record, each tied to the owning module by a string
 * identifier. It then registers them with a nested set of search inputs in one input collection.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;


namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class RacialProfileInputInfos : InputInfoCollection
    {
        #region Properties
        public IInputInfo<string> NumberOfOccupants { get; set; }
        public IInputInfo<string> IsOccupantFrisked { get; set; }
        public IInputInfo<string> StopResolution { get; set; }
        public IInputInfo<string> StopReason { get; set; }
        public IInputInfo<string> Category3 { get; set; }
        public RacialProfileSearchInputInfos Searches { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The same module is handed to the base collection and to every input created here.
        /// </summary>
        public RacialProfileInputInfos(IModuleInternal module) : base(module)
        {
            NumberOfOccupants = new InputInfo<string>("ddlNumberofOccupants", module);
            IsOccupantFrisked = new InputInfo<string>("ddlOccupantsFrisked", module);
            StopReason = new InputInfo<string>("ddlRPStopReason", module);
            StopResolution = new InputInfo<string>("ddlStopReasonResolution", module);
            Category3 = new InputInfo<string>("ddlCategory3", module);

            AddRange(new[] {NumberOfOccupants, IsOccupantFrisked, StopResolution, StopReason});
            // Searches is added after the string inputs, so it joins the collection as one nested
            // entry that follows them.
            Searches = new RacialProfileSearchInputInfos(module);
            Add(Searches);
        }

        #endregion
    }
}
