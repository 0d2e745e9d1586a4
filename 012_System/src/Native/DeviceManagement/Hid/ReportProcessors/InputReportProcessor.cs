/*
 * Base for processors of input reports: it fixes ReportType to Input, which
 * ReportProcessor.CanProcess compares against.
 */
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.ReportProcessors
{
    public abstract class InputReportProcessor : ReportProcessor
    {
        #region Properties

        internal override HIDP_REPORT_TYPE ReportType
        {
            get 
            {
                return HIDP_REPORT_TYPE.Input;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Internal, so subclasses can only be declared in this assembly.
        /// </summary>
        internal InputReportProcessor()
        {

            // Nothing to do here.
        }

        #endregion
    }
}
