/*
 * Base for hardware devices whose presence can be checked on demand; the Configured and
 * CanAllocate flags are derived from DeviceExists.
 */
namespace Vellalor.digiTICKET.Controls.Hardware
{
    public abstract class HardwareDeviceWithExistsBase : HardwareDeviceBase
    {
        #region Protected Properties

        protected abstract bool DeviceExists { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only the Configured and CanAllocate bits are recomputed; any other bits of DeviceState
        /// stay as they were. A missing device loses both bits. A present one gains Configured, and
        /// gains CanAllocate only while allocations remain, e.g. 1 used of a maximum of 2.
        /// </summary>
        public override void RefreshDeviceState()
        {
            var state = DeviceState;
            if (DeviceExists)
            {
                state |= HardwareStates.Configured;
                if (AllocationCount < MaxAllocationCount)
                    state |= HardwareStates.CanAllocate;
            }
            else
            {
                state &= ~HardwareStates.Configured;
                state &= ~HardwareStates.CanAllocate;
            }

            DeviceState = state;
        }

        #endregion

        #region Constructors and Destructors

        protected HardwareDeviceWithExistsBase(HardwareStates initialState)
            : base(initialState) { }

        #endregion
    }
}
