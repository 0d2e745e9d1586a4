/*
 * Groups the inputs that describe the current ticket's status into one InputInfoCollection. There
 * are five bool flags and two string entries. The constructor builds all seven against one module
 * and registers them with the collection.
 */
#region Using
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.InputInfos;
#endregion

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class CurrentTicketInputInfos : InputInfoCollection
    {
        #region Properties
        /// <summary>
        /// The Warning
        /// </summary>
        public IInputInfo<bool> IsWarning { get; set; }

        /// <summary>
        /// The Grant status.
        /// </summary>
        public IInputInfo<bool> IsGrant { get; set; }

        /// <summary>
        /// The County Court Status
        /// </summary>
        public IInputInfo<bool> IsCounty { get; set; }

        /// <summary>
        /// The District Court Status
        /// </summary>
        public IInputInfo<bool> IsDistrict { get; set; }

        /// <summary>
        /// The attempt flag has no doc comment of its own. In the constructor's registration array
        /// it comes last, not in the order the properties are declared.
        /// </summary>
        public IInputInfo<bool> IsAttempt { get; set; }

        /// <summary>
        /// The Type of Grant
        /// </summary>
        public IInputInfo<string> GrantType { get; set; }
            
        /// <summary>
        /// The date of the court hearing.
        /// </summary>
        public IInputInfo<string> CourtDateDropDown { get; set; }
        #endregion

        #region Constructory
        /// <summary>
        /// The module is handed to the base collection first. Each entry is then built from its
        /// name string and that same module, so all seven entries share it.
        /// </summary>
        public CurrentTicketInputInfos(IModuleInternal module)
            : base(module)
        {
            this.IsWarning = new InputInfo<bool>("chkWarning", module);
            this.IsGrant = new InputInfo<bool>("chkGrant", module);
            this.IsCounty = new InputInfo<bool>("chkCounty", module);
            this.IsDistrict = new InputInfo<bool>("chkDistrict", module);
            this.IsAttempt = new InputInfo<bool>("chkIsAttempt", module);
            this.GrantType = new InputInfo<string>("ddlGrantType", module);
            this.CourtDateDropDown = new InputInfo<string>("ddlCourtDate", module);

            // Only the entries listed in this array are passed to AddRange. A property assigned
            // above but left out of this array would still be set on the object but would not be
            // part of the collection.
            this.AddRange<IInputInfo, IInputInfo>(
                new IInputInfo[] 
                { 
                    this.IsWarning, this.IsGrant, this.IsCounty, this.IsDistrict, this.GrantType, this.CourtDateDropDown, this.IsAttempt 
                });
        }
        #endregion
    }
}
