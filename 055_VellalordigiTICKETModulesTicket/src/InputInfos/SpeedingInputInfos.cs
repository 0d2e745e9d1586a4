/*
 * Groups the speeding inputs: a checkbox flag, four nullable speed spinners and a determination
 * dropdown, all added to the collection in the constructor. ChargedOverPosted and ActualOverPosted
 * read the current spinner values and return how far each one is above the posted speed.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class SpeedingInputInfos : InputInfoCollection
    {
        public IInputInfo<bool> IsSpeeding { get; set; }
        public IInputInfo<int?> PostedSpeed { get; set; }
        public IInputInfo<int?> ChargedSpeed { get; set; }
        public IInputInfo<int?> ActualSpeed { get; set; }
        public IInputInfo<int?> SafeSpeed { get; set; }
        public IInputInfo<string> SpeedDetermination { get; set; }

        public int? ChargedOverPosted
        {
            get { return GetValueOverPosted(ChargedSpeed.Value, PostedSpeed.Value); }
        }

        public int? ActualOverPosted
        {
            get { return GetValueOverPosted(ActualSpeed.Value, PostedSpeed.Value); }
        }

        public SpeedingInputInfos(IModuleInternal module) : base(module)
        {
            IsSpeeding = new InputInfo<bool>("chkSpeeding", module);
            PostedSpeed = new InputInfo<int?>("spnPostedSpeed", module);
            ChargedSpeed = new InputInfo<int?>("spnVehicleSpeed", module);
            ActualSpeed = new InputInfo<int?>("spnActualSpeed", module);
            SafeSpeed = new InputInfo<int?>("spnSafeSpeed", module);
            SpeedDetermination = new InputInfo<string>("ddlMethod", module);

            this.AddRange(new IInputInfo[]
            {
                IsSpeeding,
                PostedSpeed, ChargedSpeed, ActualSpeed, SafeSpeed,
                SpeedDetermination
            });
        }

        /// <summary>
        /// Returns null when either value is missing, otherwise the plain difference. Charged 65
        /// with posted 55 gives 10, and 50 with posted 55 gives -5, so a speed under the limit
        /// comes out negative.
        /// </summary>
        private static int? GetValueOverPosted(int? value, int? posted)
        {
            return (value.HasValue && posted.HasValue) ? value.Value - posted.Value : (int?)null;
        }
    }
}
